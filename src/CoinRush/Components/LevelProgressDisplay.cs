/*
 * Drives the level progress slider and the level-number labels. While the run hasn't failed, each
 * frame computes progress as the coin's z plus an offset, divided by the level size, and writes it
 * to Slider and ReportCurrentProgress. On death the offset becomes the z of the last segment start
 * that RunManager recorded. A revive lowers that offset by 20, and a new or retry run resets it to
 * zero. Start reads RunManager.Instance and Coin.Instance, so both must already exist.
 */
using System;
using CoinRush.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    public class LevelProgressDisplay : MonoBehaviour
    {
        /// <summary>
        /// The empty delegate default lets Update invoke the event with no subscribers; RunManager
        /// stores each value in currentLevelProgress.
        /// </summary>
        public static event Action<float> ReportCurrentProgress = delegate { };
        
        public GameObject CurrentDisplay;
        public GameObject NextDisplay;
        public Slider Slider;

        public LevelLayoutManager LayoutManager;

        public RunManager Run => RunManager.Instance;
        
        private float levelSize;
        private float lastCoinPos;
        private bool levelFailed;

        public void Start()
        {
            levelFailed = false;
            // Replaces any Inspector-assigned LayoutManager with the one on RunManager's object.
            LayoutManager = RunManager.Instance.GetComponent<LevelLayoutManager>();
            RunManager.CoinRevived += HandleCoinRevival;
            Run.RunStarting += InitializeForRun;

            Coin.Instance.Died += (a, b) => { HandleRunFailed(); };
            // This handler and InitializeForRun both run on RunStarting, so every run start clears
            // levelFailed.
            RunManager.Instance.RunStarting += (a, b) => { HandleRunStarting(); };

            levelSize = LayoutManager.LevelSize;
        }

        private void HandleCoinRevival()
        {
            // Example: offset 80 from a death becomes 60 after a revive.
            lastCoinPos -= 20f;
        }

        private void HandleRunFailed()
        {
            levelFailed = true;
            // This is the start of the last segment the coin entered, not where it died.
            Vector3 lastCoinPosition = RunManager.Instance.GetLastCoinPosition();
            lastCoinPos = lastCoinPosition.z;
        }

        private void HandleRunStarting()
        {
            levelFailed = false;
        }

        private void InitializeForRun(object sender, EventArgs args)
        {
            Slider.value = 0f;


            // CurrentLevel is zero-based; index 0 shows "1", and the next label shows "2".
            var currentLevel = Run.GetComponent<LevelFunnelManager>().LevelList.CurrentLevel + 1;
            CurrentDisplay.GetComponent<TextMeshProUGUI>().text = currentLevel.ToString();

            var nextLevel = currentLevel + 1;
            NextDisplay.GetComponent<TextMeshProUGUI>().text = nextLevel.ToString();

            // Revive runs keep the accumulated offset so progress carries on from the death point.
            if (RunManager.Instance.StartType == Enums.RunStartType.New || RunManager.Instance.StartType == Enums.RunStartType.Retry)
            {
                lastCoinPos = 0;
                levelSize = LayoutManager.LevelSize;
            }
               
        }

        private void OnDestroy()
        {
            RunManager.CoinRevived -= HandleCoinRevival;
        }
        
        public void PauseBtnClicked()
        {
            // pauseBlocked is set when the finish line is reached and cleared on the next segment
            // entry.
            if (RunManager.Instance.IsPauseBlocked())
            {
                return;
            }

            RunManager.Instance.PauseGame(true);
        }

        public void Update()
        {
            if (!levelFailed)
            {
                float currentCoinPos = lastCoinPos + Coin.Instance.transform.position.z;
                // Example: offset 60, coin z 10, level size 200 gives 70/200 = 0.35. The value
                // isn't clamped before it is broadcast.
                float current_progress = currentCoinPos / levelSize;
                Slider.value = current_progress;
                ReportCurrentProgress(current_progress);
            }
        }
    }
}
