using UnityEngine;

/// <summary>
/// A component that shows data a purchase can change but that is not saved (prices, owned
/// flags...): after every finished purchase, Purchase calls OnPurchaseCompletely on each live one
/// so it can refresh itself.
/// </summary>
public abstract class IPurchaseCompletely : MonoBehaviour
{
    public abstract void OnPurchaseCompletely();
}
