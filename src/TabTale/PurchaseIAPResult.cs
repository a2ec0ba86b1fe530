/*
 * Carries the outcome of an in-app purchase as the item, a result code and a billing error; given
 * only the item, it records Success and NO_ERROR.
 */
namespace TabTale
{
    public class PurchaseIAPResult
    {
        public InAppPurchasableItem purchasedItem;
        public PurchaseIAPResultCode result;
        public BillerErrors error;

        public PurchaseIAPResult(InAppPurchasableItem purchasedItem, PurchaseIAPResultCode result = PurchaseIAPResultCode.Success,
                                BillerErrors error = BillerErrors.NO_ERROR)
        {
            this.purchasedItem = purchasedItem;
            this.result = result;
            this.error = error;
        }
    } 
}
