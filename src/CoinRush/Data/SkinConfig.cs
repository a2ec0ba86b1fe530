/*
 * Describes a skin and works out from PlayerPrefs and its unlock condition whether the skin is
 * unlocked.
 */
using HyperCasual.Core;
using UnityEngine;

namespace CoinRush.Data
{
    [CreateAssetMenu(fileName = "Skin", menuName = "[Skins]/Skin", order = -1)]
    public class SkinConfig: ScriptableObject
    {
        public string id;
        public string name;

        public bool isDefault;
        
        public ConditionData  condition;

        public bool Unlocked
        {
            get
            {
                // Checks run in this order: the stored per-skin flag, the default flag, then the
                // global unlock-all flag. Only after those does isPremium block the condition; if
                // it doesn't, the condition's result decides.
                if(PlayerPrefs.GetInt("skin_"+id) == 1)
                {
                    return true;
                }
                
                if (isDefault)
                {
                    return true;
                }

                if (PlayerPrefs.HasKey("unlockedAllSkins") && PlayerPrefs.GetInt("unlockedAllSkins") == 1)
                {
                    return true;
                }
                    

                if (isPremium)
                    return false;

                return condition.DidComplete;
            }
            // Writes only the per-skin key, so setting false does not lock a default skin or
            // override the unlock-all flag.
            set => PlayerPrefs.SetInt("skin_"+id, value ? 1 : 0);
        }

        public Sprite      icon;
        public string      modelResourcePath;
        public Mesh        mesh;
        public Material    material;
        public bool        isDoubleSidedSkin;
        public bool        isPremium;
    }
}
