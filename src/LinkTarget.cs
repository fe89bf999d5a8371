/*
 * Base for objects that link themselves to what lies under them. On Start, Check finds every
 * collider at this object's position. On each Slicer2D hit it registers this object's collider as
 * a slice anchor and SliceResult as a result listener. It can also reparent, joint-connect and
 * freeze each Rigidbody2D hit. When a registered slicer is cut, SliceResult detaches the pieces,
 * lets the subclass react through OnSliceResult and runs Check again, so the links are rebuilt
 * against the new pieces.
 */
using System.Linq;
using UnityEngine;
using com.puzzle.minigame.bases;
using com.puzzle.minigame.manager;
using System;
/// <summary>
/// 用于物体与物体的挂钩的基类，最根本的是它继承自MonoBehavior
/// </summary>
public abstract class LinkTarget : MonoBehaviour
{
    
    #region Define

    public const string CHECK_IGNORE = "CheckIgnore";

    #endregion

    #region Value



    /// <summary>
    /// The first slicer hit that carries VanishGameGoods; it is cleared on every slice result and
    /// found again by Check.
    /// </summary>
    [SerializeField] protected Transform linkTarget;

    private Sprite sprite;

    #endregion

    #region Abstract

    protected abstract void OnSliceResult(Slice2D slice);

    #endregion

    #region Value

    public bool useAnchor = true;

    public bool changeParent = true;

    public bool freezMain = true;
    /// <summary>
    /// When false, Check no longer adds anchors or listeners on slicers, but it still does the
    /// rigidbody and OnCheck steps.
    /// </summary>
    protected bool reCheck = true;
    #endregion

    protected void SetLayer(GameObject obj, int order)
    {
        // Expects obj to have a SpriteRenderer; Awake makes sure this object has one.
        obj.GetComponent<SpriteRenderer>().sortingOrder = order;
    }

    private void Awake()
    {
        SpriteRenderer spriteRenderer;
        if (null == (spriteRenderer = GetComponent<SpriteRenderer>()))
        {
            spriteRenderer = this.gameObject.AddComponent<SpriteRenderer>();
        }

        // A sprite already set in the scene or prefab is kept, and its sorting order is left
        // alone.
        if (null != spriteRenderer.sprite) return;
        sprite = MonoSingleton<PoolManager>.instance.LoadSprite("goods", "Nail");
        spriteRenderer.sprite = sprite;
        SetLayer(this.gameObject, -3);
    }

    protected virtual void Start()
    {
        Check();
    }

    public static void AddSliceAnchor(Slicer2D slicer, Collider2D add)
    {
        slicer.anchors = true;
        // A one-slot array holding null counts as empty and is filled in place. Otherwise add is
        // appended once: for example, [a] becomes [a, add], and a second call leaves it unchanged.
        if (slicer.anchorsList.Length == 1 && slicer.anchorsList[0] == null)
        {
            slicer.anchorsList[0] = add;
            return;
        }

        if (slicer.anchorsList.Contains(add)) return;
        var newArray = slicer.anchorsList.ToList();
        newArray.Add(add);
        slicer.anchorsList = newArray.ToArray();
    }

    /// <summary>
    /// 从切割函数回调引发的函数，会是触发锚点
    /// </summary>
    /// <param name="slice"></param>
    private void SliceResult(Slice2D slice)
    {
        // Unity's overloaded comparison makes a destroyed component equal null, so a late callback
        // on a destroyed link only logs.
        if (null == this)
        {
            Debug.LogError("[LinkObj]has been destroy but you still call it");
        }
        else
        {
            if (useAnchor)
            {
                foreach (var item in slice.gameObjects)
                {
                    //这里已经弃用了锚点分割的功能
                    item.GetComponent<Slicer2D>().anchors = false;
                    item.GetComponent<Slicer2D>().anchorsList = new Collider2D[0];
                    // Each piece leaves this object and goes under its parent; Check below
                    // reparents the pieces it still finds.
                    item.transform.SetParent(base.transform.parent);
                }
            }
            linkTarget = null;
            OnSliceResult(slice);
            Check();
        }
    }

    protected virtual void OnCheck(Transform obj)
    {
    }

    //从切割代码段返回到此处的函数
    protected void Check()
    {
        // A zero direction makes RaycastAll return every collider that contains this object's
        // position.
        var hits = Physics2D.RaycastAll(this.transform.position, Vector2.zero, float.PositiveInfinity);

        for (int i = 0, length = hits.Length; i < length; i++)
        {
            if (hits[i].transform == this.transform) continue;
            if (hits[i].transform.CompareTag(CHECK_IGNORE)) continue;
            Slicer2D slice = hits[i].transform.GetComponent<Slicer2D>();
            if (null != slice)
            {
                if (reCheck)
                {
                    if (useAnchor)
                    {
                        AddSliceAnchor(slice, this.GetComponent<Collider2D>());
                    }
                    
                    slice.AddResultEvent(SliceResult);
                }

                if (null == linkTarget && hits[i].transform.gameObject.GetComponent<VanishGameGoods>())
                {
                    linkTarget = hits[i].transform;
                }
            }

            if (hits[i].transform.GetComponent<Rigidbody2D>())
            {
                //将结果设置为有父亲的结果
                if (changeParent)
                {
                    hits[i].transform.SetParent(base.transform);
                }

                if (useAnchor && (null != this.GetComponent<AnchoredJoint2D>()))
                {
                    this.GetComponent<AnchoredJoint2D>().connectedBody = hits[i].transform.GetComponent<Rigidbody2D>();
                    if (freezMain)
                    {
                        hits[i].transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                    }
                }
            }

            OnCheck(hits[i].transform);
            // Objects under the link may answer OnLink; none is required to.
            hits[i].transform.gameObject.SendMessage("OnLink", SendMessageOptions.DontRequireReceiver);
        }
    }
}
