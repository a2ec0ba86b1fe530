/*
 * Builds its view list lazily from SkinsState.instance when enabled, and refreshes it on every
 * enable and after each selection; SelectSkin writes the shared static SkinsData.CurrentSkinId and
 * PlayerPrefs, so this class and SkinsData must agree on that id.
 */
using System.Collections.Generic;
using CoinRush.Components;
using CoinRush.Data;
using CoinRush.Logging;
using UnityEngine;

namespace CoinRush.Skins
{
    /// <summary>
    /// The skins screen: one SkinView per skin, made from Template. Selecting an owned skin wears
    /// it, a premium one opens the purchase screen, a locked one its unlock condition. Queued shop
    /// events are sent when the screen closes.
    /// </summary>
    public class SkinsManager : MonoBehaviour
    {
        public SkinView Template;

        private readonly List<SkinView> views = new List<SkinView>();

        private void OnEnable()
        {
            // Views are made only once; if SkinsState or Template was missing, the list stays
            // empty and creation is tried again on the next enable.
            if (views.Count == 0)
                CreateViews();

            RefreshViews();
        }

        private void OnDisable()
        {
            SendDeltaEvent.SendVisitShopEvents();
        }

        public void SelectSkin(SkinView skin)
        {
            Debug.LogFormat("SkinsManager::Selecting Skin::{0}", skin.Data.id);

            // Unlocked is checked first, so an owned premium skin is worn rather than offered for
            // purchase.
            if (skin.Data.Unlocked)
            {
                // The static id must change before RefreshViews, which reads it through
                // GetCurrentSkin; the PlayerPrefs copy keeps the choice under the selected-skin
                // key.
                SkinsData.CurrentSkinId = skin.Data.id;
                PlayerPrefs.SetString(SkinsData.SelectedSkinKey, skin.Data.id);
                RunManager.Instance.LoadPlayer();
                RefreshViews();
            }
            else if (skin.Data.isPremium)
            {
                LevelInterfaceManager.Instance.HandlePurchaseSkinScreen();
                LevelInterfaceManager.Instance.PurchaseSkinScreen
                    .GetComponentInChildren<PurchaseSkinScreen>(true).Show(skin);
            }
            else
            {
                LevelInterfaceManager.Instance.HandleSkinConditionScreen();
                LevelInterfaceManager.Instance.SkinConditionScreen
                    .GetComponentInChildren<SkinConditionView>(true).Show(skin.Data);
            }
        }

        private void CreateViews()
        {
            if (SkinsState.instance == null || Template == null)
            {
                Debug.LogWarning("Missing::SkinsState or skin template");
                return;
            }

            Debug.Log("SkinsManager::Creating Skin Views");
            // Hiding the template first also makes each clone start inactive, which is why the
            // SetActive(true) below is needed; the template itself stays hidden under the same
            // parent.
            Template.gameObject.SetActive(false);

            foreach (var skin in SkinsState.instance.skinsData.skins)
            {
                GameObject entity = Instantiate(Template.gameObject, Template.transform.parent);
                entity.SetActive(true);
                views.Add(entity.GetComponent<SkinView>().Initialize(skin, this));
            }
        }

        private void RefreshViews()
        {
            if (SkinsState.instance == null)
                return;

            SkinConfig current = SkinsState.instance.skinsData.GetCurrentSkin();

            foreach (var view in views)
                view.Refresh(current);
        }
    }
}
