using System.Collections.Generic;
using CoinRush.Data;
using UnityEngine;

namespace CoinRush.Skins
{
    /// <summary>
    /// Scene holder of the skins: loads the selected skin and tells which skins were unlocked
    /// since the last check.
    /// </summary>
    public class SkinsState : MonoBehaviour
    {
        public static SkinsState instance;

        public SkinsData skinsData;

        private readonly List<string> knownUnlocked = new List<string>();

        public void Awake()
        {
            Debug.Log("SkinsState::Waking Up");
            instance = this;

            SkinsData.CurrentSkinId = PlayerPrefs.GetString(SkinsData.SelectedSkinKey, string.Empty);

            // Skins owned at start are not news.
            RefreshUnlockConditions();
        }

        /// <summary>
        /// Skins whose unlock condition is met now but was not at the previous call, in list order;
        /// bought, default and debug-unlocked skins are not news.
        /// </summary>
        public List<SkinConfig> RefreshUnlockConditions()
        {
            var unlocked = new List<SkinConfig>();

            foreach (var skin in skinsData.skins)
            {
                if (!skin.isPremium && skin.condition.DidComplete && !knownUnlocked.Contains(skin.id))
                {
                    knownUnlocked.Add(skin.id);
                    unlocked.Add(skin);
                }
            }

            return unlocked;
        }
    }
}
