// Stand-in for Unity IAP's UnityEngine.Purchasing.Security namespace: imported by Purchase.cs, nothing in it is used.
namespace UnityEngine.Purchasing.Security
{
    // A namespace only exists in a referenced assembly through a type, so it holds this empty marker.
    internal static class SecurityNamespace
    {
    }
}
