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

        public void RequestRateUs()
        {
            Debug.Log("RateUsService::Requesting Rate Us");
            RunManager.Instance.ShowRateUs();
        }
    }
}
