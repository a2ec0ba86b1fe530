/*
 * Picks the skin to wear from the asset's list, using a static id that SkinsManager sets; the
 * material and mesh getters both go through that pick and give null when the list is empty.
 */
using System.Collections.Generic;
using CoinRush.Data;
using UnityEngine;

namespace CoinRush.Skins
{
    /// <summary>
    /// All skins, and which one the coin wears: CurrentSkinId when that skin is unlocked,
    /// otherwise the default skin.
    /// </summary>
    [CreateAssetMenu(fileName = "SkinsData", menuName = "[Skins]/Skins Data")]
    public class SkinsData : ScriptableObject
    {
        public const string SelectedSkinKey = GamePrefsKeys.selected_skin;

        public static string CurrentSkinId;

        public List<SkinConfig> skins;

        public SkinConfig GetCurrentSkin()
        {
            SkinConfig fallback = null;

            foreach (var skin in skins)
            {
                if (skin.id == CurrentSkinId && skin.Unlocked)
                    return skin;

                if (fallback == null && skin.isDefault)
                    fallback = skin;
            }

            // With no default skin, the first skin is used even if it is locked, and an empty list
            // gives null; for example, if CurrentSkinId names a locked skin and another skin is
            // default, the default one is returned.
            return fallback != null || skins.Count == 0 ? fallback : skins[0];
        }

        public Material GetCurrentMaterial()
        {
            SkinConfig skin = GetCurrentSkin();
            return skin != null ? skin.material : null;
        }

        public Mesh GetCurrentMesh()
        {
            SkinConfig skin = GetCurrentSkin();
            return skin != null ? skin.mesh : null;
        }
    }
}
