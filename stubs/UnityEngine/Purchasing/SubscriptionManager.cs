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
        public SubscriptionManager(Product product, string introJson)
        {
        }

        public SubscriptionInfo getSubscriptionInfo()
        {
            return new SubscriptionInfo();
        }
    }

    public class SubscriptionInfo
    {
        /// <summary>
        /// The stand-in store answers unpaid: no subscription is ever active.
        /// </summary>
        public Result isSubscribed()
        {
            return Result.False;
        }
    }
}
