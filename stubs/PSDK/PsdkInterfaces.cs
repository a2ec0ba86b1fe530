// Stand-in for the TabTale PSDK service interfaces.
namespace TabTale.Plugins.PSDK
{
    public interface IPsdkService
    {
        bool Setup();
    }

    public interface IPsdkInAppPurchase
    {
    }

    public interface IPsdkBanners : IPsdkService
    {
        bool IsActive();
        void Hide();
    }

    public interface IPsdkNativeCampaign : IPsdkService
    {
        bool Show(string location);
    }

    public interface IPsdkAppsFlyer : IPsdkService
    {
        void ReportPurchase(string revenue, string currency);
    }
}
