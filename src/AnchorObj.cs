/*
 * Holds the anchors hooked onto this object, with no duplicates, for Anchor to read and rebuild
 * after a slice.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 锚点物品上用于分辨触碰的游戏物品
/// </summary>
public class AnchorObj : MonoBehaviour
{
    /// <summary>
    /// 挂钩到此物体上的锚点
    /// </summary>
    private List<Anchor> anchor = new List<Anchor>();

    public List<Anchor> GetAnchors
    {
        get { return anchor; }
    }

    public void ResetAnchor()
    {
        // This replaces the list instead of clearing it, so a list already taken from GetAnchors
        // keeps its old entries.
        anchor = new List<Anchor>();
    }

    public void AddAnchor(Anchor newAnchor)
    {
        if (anchor.Contains(newAnchor))
            return;
        anchor.Add(newAnchor);
    }

    /// <summary>
    /// 锁死锚点物体的位置
    /// </summary>
    private void FreezObj()
    {
        Rigidbody2D rigidbody = gameObject.GetComponent<Rigidbody2D>();
        if (null != rigidbody)
        {
            rigidbody.bodyType = RigidbodyType2D.Static;
        }
    }
}
