// Stand-in for the TabTale PSDK billing types.
namespace TabTale
{
    public class InAppPurchasableItem
    {
        public string id;
    }

    public enum PurchaseIAPResultCode
    {
        Success,
        Failed,
        Cancelled,
    }

    public enum BillerErrors
    {
        NO_ERROR,
        PURCHASE_FAILED,
    }
}
