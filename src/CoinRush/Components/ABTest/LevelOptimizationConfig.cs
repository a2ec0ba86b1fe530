using UnityEngine;
using CoinRush.Data;

namespace CoinRush.Components.ABTest
{
    /// <summary>
    /// Picks which level list the game loads, by split-test result; the default list is used until
    /// a result arrives.
    /// </summary>
    public class LevelOptimizationConfig : MonoBehaviour
    {
        public LevelListData LevelsListDefault;
        public LevelListData LevelsListOptimized;

        public LevelListData LevelsList;

        private bool abTestActive;

        public class AbTest
        {
            public const string testKey = "Update2_LevelFunnelOptimization";
            public const string control = "Control";
            public const string inactive = "Update2_defaultLevelFunnelA";
            public const string active = "Update2_newLevelFunnelB";
            
        }

        public static LevelOptimizationConfig Instance { get; private set; }
        public static bool Exists { get { return Instance != null; } }

        /// <summary>
        /// The first copy becomes the kept instance and starts on the default list. Later copies
        /// leave the kept list, so an optimized choice made before stays.
        /// </summary>
        public void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
                Instance.LevelsList = Instance.LevelsListDefault;
            }
        }

        /// <summary>
        /// Any string other than the active value, including the control value, null or unknown
        /// text, selects the default list.
        /// </summary>
        public void HandleResponse(string abTestResult)
        {
            //AB test we wait to send the result of the response, until then the game will always load the LevelListData that is set by default
            switch (abTestResult)
            {
                //optimized
                case AbTest.active:
                    Instance.LevelsList = Instance.LevelsListOptimized;
                    Instance.abTestActive = true;
                    break;

                //not optimized
                case AbTest.inactive:
                default:
                    Instance.LevelsList = Instance.LevelsListDefault;
                    Instance.abTestActive = false;
                    break;
            }
        }

        public bool IsABTestActive()
        {
            return Instance.abTestActive;
        }

        /// <summary>
        /// Forces the list choice without a test response, matching what HandleResponse does for
        /// each outcome.
        /// </summary>
        public void SetBTest(bool abTestActive)
        {
            Instance.abTestActive = abTestActive;

            Instance.LevelsList = !abTestActive ? Instance.LevelsListDefault : Instance.LevelsListOptimized;
        }
    }
}
