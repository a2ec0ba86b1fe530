using UnityEngine;
using HyperCasual.Extensions;
using CoinRush.Data;
using System;

namespace CoinRush.Components.GameComponents
{
    /// <summary>
    /// Native campaign manager, handles the frequency
    /// at which the native campaign ad will be presented to the user
    /// </summary>
    public class NativeCampaignManager : MonoBehaviour
    {
        /// <summary>
        /// Counts finished runs across sessions, loaded from and written back to player prefs.
        /// </summary>
        public int ShouldShowCount { get; private set; }

        /// <summary>
        /// Returns true whatever the count is, so the promo is offered on every activation.
        /// </summary>
        public bool CheckShouldShow()
        {
            return true;
        }

        /// <summary>
        /// Needs RunManager.Instance to exist already, or subscribing to RunFinished throws.
        /// </summary>
        public void Initialize()
        {
            Debug.Log("NativeCampaignManager::Initializing");
            ShouldShowCount = GamePrefs.GetNativeCampaignShouldShowCount();

            RunManager.Instance.RunFinished += UpdateShouldShowCount;
        }

        /// <summary>
        /// Saves on every finished run so the count survives a restart; a run worth 3 before
        /// becomes 4 on disk.
        /// </summary>
        private void UpdateShouldShowCount(object sender, EventArgs args)
        {
            ++ShouldShowCount;
            GamePrefs.SetNativeCampaignShouldShowCount(ShouldShowCount);
        }
    }
}
