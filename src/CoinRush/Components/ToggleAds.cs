/*
 * Debug control that flips the static PSDKWrapper.DebugDisableAds flag and labels its button with
 * the action a press would take.
 */
using HyperCasual.PsdkSupport;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    public class ToggleAds : MonoBehaviour
    {
        public Button Button;

        public void Toggle()
        {
            PSDKWrapper.DebugDisableAds = !PSDKWrapper.DebugDisableAds;
            // The label names the opposite of the current state: with ads enabled it reads "Ads
            // Off". OnEnable repeats this so the label is right when the button is shown.
            Button.GetComponentInChildren<Text>().text = !PSDKWrapper.DebugDisableAds ? "Ads Off" : "Ads On";
        }

        public void OnEnable()
        {
            Button.GetComponentInChildren<Text>().text = !PSDKWrapper.DebugDisableAds ? "Ads Off" : "Ads On";
        }
    }
}
