// Stand-in for the HyperCasual framework's Rate Us service.
using CoinRush.Components;
using UnityEngine;

namespace HyperCasual.RateUs
{
    /// <summary>
    /// Decides when to ask for a rating: at the FirstAsk-th check, then every AskInterval checks;
    /// the count is kept in PlayerPrefs.
    /// </summary>
    public class RateUsService
    {
        private const string ChecksKey = "rate_us_checks";

        private static RateUsService instance;

        public static RateUsService Instance
        {
            get { return instance ?? (instance = new RateUsService()); }
        }

        public static bool ShouldShowRateusPopup;

        public int FirstAsk = 3;
        public int AskInterval = 10;

        /// <summary>
        /// Counts one more occasion (a completed level) and tells whether it asks for a rating.
        /// </summary>
        public bool WillShowRateUsPopup()
        {
            int checks = PlayerPrefs.GetInt(ChecksKey, 0) + 1;
            PlayerPrefs.SetInt(ChecksKey, checks);

            bool show = checks >= FirstAsk && (checks - FirstAsk) % Mathf.Max(AskInterval, 1) == 0;
            Debug.LogFormat("RateUsService::Will Show::{0}::{1}", checks, show);

            return show;
        }

        /// <summary>
        /// On iPhone the store's own review prompt asks (only logged here); elsewhere the game's
        /// Rate Us popup opens.
        /// </summary>
        public void RequestRateUs()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Debug.Log("RateUsService::Requesting Store Review");
                return;
            }

            Debug.Log("RateUsService::Requesting Rate Us");
            RunManager.Instance.ShowRateUs();
        }
    }
}
