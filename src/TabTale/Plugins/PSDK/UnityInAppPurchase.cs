/*
 * Fills the purchase and service interfaces without doing any purchasing: Setup always reports
 * success, GetImplementation returns this same object, and the product, purchase and event
 * callbacks do nothing.
 */
namespace TabTale.Plugins.PSDK
{
    public class UnityInAppPurchase : IPsdkInAppPurchase, IPsdkService
    {
        public bool Setup()
        {
            return true;
        }

        public IPsdkInAppPurchase GetImplementation()
        {
            return this;
        }

        public void PurchaseCampaignCompleteTransaction(bool result)
        {
            //noop
        }

        public void psdkStartedEvent()
        {
            //noop
        }

        public void AddProduct(string id, string price, bool isPurchased)
        {
            //noop
        }

        public void ItemPurchased(string id)
        {
            //noop
        }
    }
}
