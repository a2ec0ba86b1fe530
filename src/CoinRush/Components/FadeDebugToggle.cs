/*
 * Debug button handler that flips ToggleText's active state and relabels SenderText with the
 * action the next press will perform.
 */
using HyperCasual.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    public class FadeDebugToggle : MonoBehaviour
    {
        public Text ToggleText;
        public Text SenderText;

        public void PerformFadeToggle()
        {
            ToggleText.gameObject.SetActiveState(!ToggleText.gameObject.activeSelf);
            // activeSelf is read after the flip, so hidden text gives "Show" and visible text
            // gives "Fade".
            SenderText.text = string.Format("{0}\nDebug Toggle", !ToggleText.gameObject.activeSelf ? "Show" : "Fade");
        }
    }
}
