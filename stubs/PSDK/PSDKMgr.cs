// Stand-in for the TabTale PSDK manager and its banners, native campaign and AppsFlyer services.
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    /// <summary>
    /// The PSDK entry point, one per scene (made on first use). Setup always succeeds; the
    /// services only log what they are asked.
    /// </summary>
    public class PSDKMgr : MonoBehaviour
    {
        private static PSDKMgr instance;

        public static PSDKMgr Instance
        {
            get
            {
                if (instance == null)
                    instance = new GameObject("PSDKMgr").AddComponent<PSDKMgr>();

                return instance;
            }
        }

        private readonly PsdkBanners banners = new PsdkBanners();
        private readonly PsdkNativeCampaign nativeCampaign = new PsdkNativeCampaign();
        private readonly PsdkAppsFlyer appsFlyer = new PsdkAppsFlyer();

        public bool Setup(string configJson, string language)
        {
            Debug.LogFormat("PSDKMgr::Setup::{0}", configJson ?? "default config");

            return banners.Setup() && nativeCampaign.Setup() && appsFlyer.Setup();
        }

        public IPsdkBanners GetBannersService()
        {
            return banners;
        }

        public IPsdkNativeCampaign GetNativeCampaign()
        {
            return nativeCampaign;
        }

        public IPsdkAppsFlyer GetAppsFlyerService()
        {
            return appsFlyer;
        }

        /// <summary>
        /// The banner shows once the PSDK is set up and stays until hidden.
        /// </summary>
        private class PsdkBanners : IPsdkBanners
        {
            private bool active;

            public bool Setup()
            {
                Debug.Log("PsdkBanners::Showing");
                active = true;
                return true;
            }

            public bool IsActive()
            {
                return active;
            }

            public void Hide()
            {
                Debug.Log("PsdkBanners::Hiding");
                active = false;
            }
        }

        private class PsdkNativeCampaign : IPsdkNativeCampaign
        {
            public bool Setup()
            {
                Debug.Log("PsdkNativeCampaign::Setup");
                return true;
            }

            public bool Show(string location)
            {
                Debug.LogFormat("PsdkNativeCampaign::Showing::{0}", location);
                return true;
            }
        }

        private class PsdkAppsFlyer : IPsdkAppsFlyer
        {
            public bool Setup()
            {
                Debug.Log("PsdkAppsFlyer::Setup");
                return true;
            }

            public void ReportPurchase(string revenue, string currency)
            {
                Debug.LogFormat("PsdkAppsFlyer::Reporting Purchase::{0}::{1}", revenue, currency);
            }
        }
    }
}
