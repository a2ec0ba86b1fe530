/*
 * On each run start, writes a fixed prefix and the one-based level number into the display's
 * TextMeshPro text, so stored level 0 shows as 1; Initialize must be called to subscribe.
 */
using HyperCasual.Data;
using System;
using TMPro;
using UnityEngine;

namespace CoinRush.Components
{
    public class LevelNameDisplay : MonoBehaviour, IInitializable
    {
        public GameObject Display;

        public RunManager Run { get { return RunManager.Instance; } }

        public void Initialize()
        {
            this.Run.RunStarting += this.ShowLevelName;
        }

        private void ShowLevelName(object sender, EventArgs args)
        {
            Int32 level_number = this.Run.GetComponent<LevelFunnelManager>().LevelList.CurrentLevel;
            this.Display.GetComponent<TextMeshProUGUI>().text = "关卡 " + (level_number + 1);
        }
    }
}
