// Stand-in for the HyperCasual framework's wrapper around the PSDK ads and billing.
using System;
using System.Collections.Generic;
using TabTale.Plugins.PSDK;
using UnityEngine;

namespace HyperCasual.PsdkSupport
{
    /// <summary>
    /// Ads and purchases for the game. An interstitial finishes at once and calls back; none is
    /// shown while ads are disabled or "noads" is owned. Nothing counts as purchased until
    /// SetPurchased says so.
    /// </summary>
    public class PSDKWrapper : MonoBehaviour
    {
        public static bool DebugDisableAds;

        /// <summary>
        /// True while an ad covers the game, false when it is gone.
        /// </summary>
        public static event Action<bool> PauseGameMusicEvent = delegate { };

        private readonly HashSet<string> purchased = new HashSet<string>();

        public AdRequest ShowInterstitialRetry()
        {
            return ShowInterstitial("retry");
        }

        public AdRequest ShowInterstitialPostLevel()
        {
            return ShowInterstitial("postLevel");
        }

        public bool IsPurchased(string itemId)
        {
            return purchased.Contains(itemId);
        }

        /// <summary>
        /// Records a purchase (or its refund); the billing itself never buys anything.
        /// </summary>
        public void SetPurchased(string itemId, bool value)
        {
            Debug.LogFormat("PSDKWrapper::Setting Purchased::{0}::{1}", itemId, value);

            if (value)
                purchased.Add(itemId);
            else
                purchased.Remove(itemId);
        }

        public void HideBanner()
        {
            Debug.Log("PSDKWrapper::Hiding Banner");

            IPsdkBanners banners = PSDKMgr.Instance.GetBannersService();

            if (banners != null)
                banners.Hide();
        }

        private AdRequest ShowInterstitial(string location)
        {
            bool shown = !DebugDisableAds && !IsPurchased("noads");

            Debug.LogFormat("PSDKWrapper::Interstitial::{0}::{1}", location, shown ? "Shown" : "Skipped");

            if (shown)
            {
                PauseGameMusicEvent(true);
                PauseGameMusicEvent(false);
            }

            return new AdRequest(shown);
        }
    }

    /// <summary>
    /// The outcome of an ad request; Then calls back at once with whether the ad was shown.
    /// </summary>
    public class AdRequest
    {
        private readonly bool shown;

        public AdRequest(bool shown)
        {
            this.shown = shown;
        }

        public void Then(Action<bool> callback)
        {
            callback(shown);
        }
    }
}
