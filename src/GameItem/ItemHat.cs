/*
 * Declares item jurisdiction tiers and the face slots glasses, hat, nose and ears.
 */
using UnityEngine;

namespace GameItem
{
    public enum ItemJurisdictionBelone
    {
        Simple,
        VIP,
        Eternal,
    }

    public enum SkinSlot
    {
        glasses,
        hat,
        nose,
        ears
    }
}
