/*
 * Registers its click handler once in Awake and makes the button interactable on every enable. On
 * click, it disables the button and starts a retry of the current run.
 */
using UnityEngine;
using UnityEngine.UI;

using CoinRush.Extensions;
using CoinRush.Utilities.GameUtilities;


namespace CoinRush.Components
{
    public class RetryCurrentLevelOnClick : MonoBehaviour
    {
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
            Debug.LogFormat("Retrying Current Level");
            this.GetComponent<Button>().interactable = false;

          
            RunManager.Instance.InitializeRetryRun();
        }
    }
}
