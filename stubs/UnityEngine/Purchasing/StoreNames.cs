// Stand-in for Unity IAP's store name constants (the "Store" field of a receipt).
namespace UnityEngine.Purchasing
{
    public class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public class AmazonApps
    {
        public const string Name = "AmazonAppStore";
    }

    public class MacAppStore
    {
        public const string Name = "MacAppStore";
    }
}
