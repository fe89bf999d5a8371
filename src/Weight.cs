using UnityEngine;

/// <summary>
/// Extra weight hung on an item: while present it keeps pulling the item's body down with its
/// mass times gravity. VanishGameGoods takes it off every cut fragment.
/// </summary>
public class Weight : MonoBehaviour
{
    /// <summary>
    /// Mass of the weight, pulled down by gravity.
    /// </summary>
    public float mass = 1f;

    private Rigidbody2D _body;

    private void Awake()
    {
        _body = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        if (null != _body && _body.bodyType == RigidbodyType2D.Dynamic)
        {
            _body.AddForce(Physics2D.gravity * mass);
        }
    }
}
