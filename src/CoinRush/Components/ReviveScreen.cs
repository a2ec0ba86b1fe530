/*
 * Drives a six-second revive countdown while the screen is enabled. Update lowers the timer, shows
 * whole seconds and a fill fraction, and reveals the retry button once under four seconds. When
 * time runs out it declares the run failed, once. Revive, paid revive, retry and back each stop
 * the countdown by setting a click flag; only a successful currency purchase starts a revive run
 * directly.
 */
using CoinRush.Components.GameComponents;
using CoinRush.Currency;
using CoinRush.Logging;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    public class ReviveScreen : MonoBehaviour
    {
        public TextMeshProUGUI counter;
        public GameObject reviveButton;
        public GameObject retryButton;
        public GameObject reviveWithCurrencyButton;
        public Image fill;
        float t = 6.0f;
        bool timeout = false;

        /// <summary>
        /// True between OnEnable and OnDisable, and readable from anywhere.
        /// </summary>
        public static bool IsActivePopup;

        bool reviveClicked;
        bool retryClicked;

        protected void OnEnable()
        {
            // Subscribing to the static event here and removing it in OnDisable means a disabled
            // screen does not react; each attempt restarts the countdown.
            RVConsumableButton.RVConsumableAttempted += OnRVConsumableAttempted;
            IsActivePopup = true;
            reviveClicked = false;
            retryClicked = false;

            CheckForReviveOption();
        }

        private void CheckForReviveOption()
        {
            t = 6;
            timeout = false;
            counter.gameObject.SetActive(true);
            reviveButton.gameObject.SetActive(true);
            retryButton.gameObject.SetActive(false);
        }

        private void OnDisable()
        {
            RVConsumableButton.RVConsumableAttempted -= OnRVConsumableAttempted;
            IsActivePopup = false;
        }

        private void OnRVConsumableAttempted()
        {
            CheckForReviveOption();
        }

        void Update()
        {
            if (!retryClicked && !reviveClicked)
            {
                t -= Time.deltaTime;

                if (t > 0)
                {
                    // Example: t = 5.3 shows 5, with the fill at about 0.88.
                    counter.text = ((int)t).ToString();
                    fill.fillAmount = t / 6;

                    retryButton.SetActive(t < 4);
                }

                //Time has run out
                else if (t < 0 && !timeout && !reviveClicked)
                {
                    Timeout();
                    timeout = true;
                }
            }
        }

        void Timeout()
        {
            RunManager.Instance.SendRunFailed();
        }

        public void ClickedRevive( )
        {
           
             // Ignored once the countdown has ended or a revive has already been chosen.
             if (t <= 0 || reviveClicked)
                return;

            reviveClicked = true;
                SDK.instance.WatchVideo = 2;
                SDK.instance.ShowVideo();
        }

        public void ClickedRetry()
        {
            // Matches the 4-second limit at which the retry button appears; ignored once timed out.
            if (t >= 4 || retryClicked || reviveClicked || timeout)
                return;

            retryClicked = true;
            Timeout();
        }

        public void ClickedReviveWithCurrency()
        {
            Int32 cached_balance = GameCurrencyManager.Instance.CurrentAmount;

            // On a failed purchase nothing changes and the countdown keeps running.
            if (GameCurrencyManager.Instance.AttemptPurchase(Constants.REVIVE_COST))
            {
                SendDeltaEvent.LogGameTransaction("coin", Constants.REVIVE_COST, "revive", 1, 0, "revive");

                reviveClicked = true;
                RunManager.Instance.InitializeReviveRun();
            }
        }

        public void BackClicked()
        {
            // Unlike ClickedRetry, this has no timing guard and fails the run whenever it is
            // pressed.
            retryClicked = true;
            Timeout();
        }
    }
}
