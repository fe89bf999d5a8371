// Stand-in for Unity IAP's SubscriptionManager, SubscriptionInfo and Result: a subscription is active while its
// product holds a receipt, which the stand-in store gives only to a test's completed purchase.
namespace UnityEngine.Purchasing
{
    public enum Result
    {
        True,
        False,
        Unsupported
    }

    public class SubscriptionManager
    {
        private readonly Product m_Product;

        public SubscriptionManager(Product product, string introJson)
        {
            m_Product = product;
        }

        public SubscriptionInfo getSubscriptionInfo()
        {
            return new SubscriptionInfo(m_Product);
        }
    }

    public class SubscriptionInfo
    {
        private readonly Product m_Product;

        internal SubscriptionInfo(Product product)
        {
            m_Product = product;
        }

        public Result isSubscribed()
        {
            return m_Product.receipt != null ? Result.True : Result.False;
        }
    }
}
