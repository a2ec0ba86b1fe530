/*
 * Labels a button with the name of the active camera target, and on click advances
 * LevelCamaraManager to the next target and relabels the button; OnEnable refreshes the label so
 * it stays correct after the button is hidden and shown again.
 */
using CoinRush.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    public class CameraToggle : MonoBehaviour
    {
        public RunManager Run { get { return RunManager.Instance; } }

        public void OnEnable()
        {
            this.GetComponentInChildren<Text>().text = this.Run.GetComponent<LevelCamaraManager>().GetActiveTarget().name;
        }

        public void Awake()
        {
            this.GetComponent<Button>().onClick.AddListener(this.HandleClick);
        }

        void HandleClick()
        {
            this.Run.GetComponent<LevelCamaraManager>().ChangeCamera();
            this.GetComponentInChildren<Text>().text = this.Run.GetComponent<LevelCamaraManager>().GetActiveTarget().name;
        }
    }
}
