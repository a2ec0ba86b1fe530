/*
 * When a run fails, converts the run's progress fraction to a whole percentage, shows it as text
 * and keeps it for GetLevelPercentage.
 */
using HyperCasual.Data;
using System;
using TMPro;
using UnityEngine;

namespace CoinRush.Components
{
    public class PercentageCompletedDisplay : MonoBehaviour, IInitializable
    {
        public GameObject Display;
        private int levelPercentage;
        public RunManager Run { get { return RunManager.Instance; } }

        public void Initialize()
        {
            this.Run.RunFailed += this.HandleRunFailed;
        }

        private void HandleRunFailed(object sender, EventArgs args)
        {
            // The cast truncates: progress 0.427 gives 42. The stored value is 0 until the first
            // failure.
            this.levelPercentage = (int) (RunManager.Instance.currentLevelProgress * 100);
            this.Display.GetComponent<TextMeshProUGUI>().text = string.Format("{0}%", this.levelPercentage);
        }

        public int GetLevelPercentage()
        {
            return this.levelPercentage;
        }
    }
}
