// Stand-in for Unity IAP's SubscriptionManager, SubscriptionInfo and Result: the stand-in store has no billing, so no subscription is paid.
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
            return new SubscriptionInfo(m_Product.definition.storeSpecificId);
        }
    }

    public class SubscriptionInfo
    {
        private readonly string m_ProductId;

        public SubscriptionInfo(string productId)
        {
            m_ProductId = productId;
        }

        public string getProductId()
        {
            return m_ProductId;
        }

        /// <summary>
        /// The stand-in store answers unpaid: no subscription is ever active.
        /// </summary>
        public Result isSubscribed()
        {
            return Result.False;
        }
    }
}
