// Stand-in for Unity IAP's PurchaseFailureReason: why a purchase ended without payment.
namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined
    }
}
