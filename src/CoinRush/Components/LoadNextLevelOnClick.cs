/*
 * On click, pops the current interface screen, disables the button and asks the run to start the
 * next level; enabling the object makes it clickable again.
 */
using UnityEngine;
using UnityEngine.UI;

using CoinRush.Extensions;

namespace CoinRush.Components
{
    public class LoadNextLevelOnClick : MonoBehaviour
    {
        public static RunManager Run { get { return RunManager.Instance; } }

        public void Awake()
        {
            this.GetComponent<Button>()
                .onClick.AddListener(this.HandleClick);
        }

        public void OnEnable()
        {
            this.GetComponent<Button>().interactable = true;
        }

        private void HandleClick()
        {
            LevelInterfaceManager.Instance.PopScreen();
            Debug.LogFormat("Loading Next Level");
            // This blocks repeat clicks until OnEnable runs again.
            this.GetComponent<Button>().interactable = false;

            Run.StartNextLevel();
        }
    }
}
