/*
 * Flips the level debug view's visibility and relabels the sender to offer the opposite action:
 * Hide while the view is shown, Show while it is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using HyperCasual.Extensions;
using CoinRush.Logging;
using CoinRush.Utilities;

namespace CoinRush.Components
{
    public class ToggleDebugView : MonoBehaviour
    {
        public Text SenderText;

        public void PerformToggle()
        {
            LevelDebugManager debug_manager = RunManager.Instance.GetComponent<LevelDebugManager>();
            debug_manager.DebugView.SetActiveState(!debug_manager.DebugView.activeSelf);
            this.SenderText.text = string.Format("{0}\nDebug View", debug_manager.DebugView.activeSelf ? "Hide" : "Show");
        }
    }
}
