/*
 * Shows a native campaign display and keeps banners out of its way. Activate asks
 * NativeCampaignManager whether to show, then tries the PSDK native campaign at the "homeScreen"
 * location. It leaves Display on only if that show returns true, and then hides the banner. On
 * every frame, Update hides the display once "noads" is purchased and hides any banner that is
 * active while the display is up.
 */
using CoinRush.Components.GameComponents;
using UnityEngine;

using TabTale.Plugins.PSDK;
using HyperCasual.PsdkSupport;

namespace CoinRush.Components.UIComponents
{
    /// <summary>
    /// Ui component for the native campaign display
    /// </summary>
    public class NativeCampaignElement : MonoBehaviour
    {
        public GameObject Display;
        public bool DisplayActive { get; private set; }

        public void Update()
        {
            // DisplayActive is checked first, so the purchase lookup runs only while the display
            // is up.
            if (DisplayActive && Singleton<PSDKWrapper>.Instance.IsPurchased("noads")) 
            {
                HideDisplay();
            }

            // PSDKMgr.Instance can be null, in which case the banner check is skipped for this
            // frame.
            IPsdkBanners banners = PSDKMgr.Instance != null ? PSDKMgr.Instance.GetBannersService() : null;
            if (banners != null)
            {
                if (banners.IsActive() && DisplayActive)
                {
                    banners.Hide();
                }
            }
        }
        
        public void HideDisplay()
        {
            DisplayActive = false;
            Display.SetActive(false);
        }

        public void Activate()
        {
            // Reset first so that a skipped or failed show leaves DisplayActive false.
            DisplayActive = false;
            Display.SetActive(RunManager.Get<NativeCampaignManager>().CheckShouldShow());

            // Display.activeSelf holds CheckShouldShow's answer here; the campaign is only
            // attempted when it is true.
            if (Display.activeSelf)
            {
                DisplayActive = AttemptNativeCampaignShow();
                Display.SetActive(DisplayActive);

                if (DisplayActive)
                {
                    Singleton<PSDKWrapper>.Instance.HideBanner();
                }
            }
        }

        /// <summary>
        /// Returns false with a warning when either PSDKMgr or its native campaign service is
        /// missing. Otherwise it returns the result of Show.
        /// </summary>
        private static bool AttemptNativeCampaignShow()
        {
            PSDKMgr psdk = PSDKMgr.Instance;

            if (psdk == null)
            {
                Debug.LogWarning("Missing::PSDK instance");
                return false;
            }

            IPsdkNativeCampaign native = psdk.GetNativeCampaign();

            if (native == null)
            {
                Debug.LogWarning("Missing::native campaign service");
                return false;
            }

            return native.Show("homeScreen");
        }
    }
}
