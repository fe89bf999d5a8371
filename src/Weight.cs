using UnityEngine;

/// <summary>
/// A weight hung on an item; VanishGameGoods takes it off every cut fragment.
/// </summary>
public class Weight : MonoBehaviour
{
}
