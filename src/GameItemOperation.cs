/*
 * Puts a scene object into editing mode. On Start its physics is made static, its colliders are
 * replaced by one small box used for mouse picking, and a selection marker child is sized against
 * its scale. A click selects the item and a drag moves it, with Left Control locking x and Left
 * Shift locking y; a right-click on the selected item deletes it. The shared mode setAttri changes
 * what the next click on another item does: Attach links the selected item to it with a drawn
 * line, and Alignment moves the selected item onto it. Static fields hold the selection, the mode
 * and the drag offset for every item.
 */
using static ChapterConfig.GameItemConfig;
using com.puzzle.minigame.bases;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
//添加到物体上，使物体进入编辑状态,可拖动物体并显示旋转缩放面板，单击登录为选中物体
public class GameItemOperation : MonoBehaviour
{
    public static GameObject selectPrefab;
    GameObject _select;

    Vector3 _originScale;//物体最初级时的大小
    Vector3 _originSelectScale = Vector3.one * 0.5f;//选择奥物体最初级时的大小
    /// <summary>
    /// The one item currently selected across the editor; Select replaces it.
    /// </summary>
    public static GameItemOperation select;
    public ItemInfo itemInfo = new ItemInfo();

    private static GameItemSetAttribute m_setAttri;
    public static GameItemSetAttribute setAttri
    {
        // Assigning a mode tints its button yellow, and assigning Null turns all three buttons
        // white. The buttons are looked up by name on each change, so they must exist in the scene
        // then.
        set
        {
            GameItemOperation.m_setAttri = value;
            switch (GameItemOperation.m_setAttri)
            {
                case GameItemSetAttribute.Attach:
                    LevelEditorManager.mainCanvas.transform.Find("Control/Attach").GetComponent<Image>().color = new Color(1f, 0.9f, 0f);
                    break;
                case GameItemSetAttribute.SetPatrolEnd:
                    GameObject.Find("SetPatrolEndBtn").GetComponent<Image>().color = new Color(1f, 0.9f, 0f);
                    break;
                case GameItemSetAttribute.Alignment:
                    GameObject.Find("Alignment").GetComponent<Image>().color = new Color(1f, 0.9f, 0f);
                    break;
                case GameItemSetAttribute.Null:
                    GameObject.Find("SetPatrolEndBtn").GetComponent<Image>().color = Color.white;
                    LevelEditorManager.mainCanvas.transform.Find("Control/Attach").GetComponent<Image>().color = Color.white;
                    GameObject.Find("Alignment").GetComponent<Image>().color = Color.white;
                    break;
            }
        }
        get
        {
            return GameItemOperation.m_setAttri;
        }
    }
    //绑定的目标
    public GameObject attachTarget;
    //谁绑定了自己
    public GameObject attachParent;
    //绑定时的显示连线
    public GameObject attachLine;
    //bind line head
    GameObject attachLineHead;
    //bind line head scale
    float attachLineHeadSize = 3f;

    float Linewidth = 0.05f;


    private void Awake()
    {

        // Runs on Awake, so every instance, including copies made by Instantiate, strips its
        // gameplay behaviours.
        DestroyNoNeedCompInEditor();
    }

    SliceroidsColliderLineRenderer2D outlineRender;
    void UpdateColor()
    {
    }
    void SpecialTreatment()
    {
        if (gameObject.name == "Rope" && GetComponent<SpriteRenderer>()) { GetComponent<SpriteRenderer>().color = Color.red; }
    }
    //将每个物体最外面的碰撞体组件改为用于控制物体的大小和旋转
    Collider2D CreateSelectCollider()
    {
        // Removed at once rather than at frame end, so the sweep of colliders in Start finds only
        // the new box among this object's colliders.
        DestroyImmediate(GetComponent<Collider2D>());
        BoxCollider2D collider = gameObject.AddComponent<BoxCollider2D>();
        collider.size = Vector2.one * 0.5f;
        collider.offset = Vector2.zero;
        if (null == selectPrefab)
        {
            selectPrefab = Resources.Load<GameObject>("levelEditor/Prefab/Select");
        }
        if (null != selectPrefab)
        {
            _select = GameObject.Instantiate(selectPrefab);
            _select.transform.SetParent(transform);
            _select.transform.localPosition = Vector3.zero;
            // Dividing by the object's own scale cancels the parent's scaling. For an object at
            // scale 2 the marker's local scale becomes 0.25, which shows as 0.5 in the world.
            float _xScale = 1 / transform.localScale.x;
            float _yScale = 1 / transform.localScale.y;
            _originSelectScale = new Vector3(_originSelectScale.x * _xScale, _originSelectScale.y * _yScale);
        }
        return collider;
    }
    //选择光环适应物体
    void UpdateSelectScale()
    {
        // Keeps the marker at a steady world size while the object is rescaled. If the object
        // grows from 2 to 4, the ratio is 2 and the marker's local scale halves.
        float _xScale = transform.localScale.x / _originScale.x;
        float _yScale = transform.localScale.y / _originScale.y;
        _select.transform.localScale = new Vector3(_originSelectScale.x / _xScale, _originSelectScale.y / _yScale);
    }

    void Start()
    {
        // Recorded first, so later size ratios in UpdateSelectScale are measured from the placed
        // size.
        _originScale = transform.localScale;
        //将碰撞体顶层这距离物体最近的一个
        if (GetComponent<Rigidbody2D>())
        {
            // A static body holds still, so placed items neither fall nor get pushed while edited.
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        }
        Collider2D col = CreateSelectCollider();
        Collider2D[] Allcols = GetComponentsInChildren<Collider2D>();
        // Every collider on the object and its children other than the new box is removed, so
        // mouse events reach the item only through that box.
        for (int i = 0, length = Allcols.Length; i < length; ++i)
        {
            if (Allcols[i] != col)
            {
                Destroy(Allcols[i]);
            }
        }
        SpecialTreatment();
        UpdateColor();

        Transform _t = transform.Find("colliderRange");
        if (null != _t)
        {
            _t.gameObject.SetActive(true);
            SpriteRenderer spr = _t.GetComponent<SpriteRenderer>();
            if (null != spr && null != GetComponent<SpriteRenderer>())
            {
                // The range sprite's order is offset by the object's own order to keep its
                // relative place: an object at -5 with the range at 1 gives -4.
                spr.sortingOrder += GetComponent<SpriteRenderer>().sortingOrder;
            }
        }
    }
    public void DestroyNoNeedCompInEditor()
    {
        Destroy(GetComponent<MyRope>());
        Destroy(GetComponent<LinkTarget>());
        Destroy(GetComponent<Bomb>());
        Destroy(GetComponent<VanishGameGoods>());
        Destroy(GetComponent<Cat>());
        // Fish is only disabled; the other listed behaviours are destroyed.
        DisableComponent<Fish>();
        Destroy(GetComponent<Rocket>());
    }
    void DisableComponent<T>() where T : Behaviour
    {
        T com = GetComponent<T>();
        if (null != com)
        {
            com.enabled = false;
        }
    }

    public GameObject Copy()
    {
        // Instantiate copies the link fields too, so they are cleared to keep the copy from
        // sharing the source's line and link. The copy then gets its own clone of the info and
        // becomes the selection.
        GameObject newItem = Instantiate(gameObject);
        GameItemOperation operation = newItem.GetComponent<GameItemOperation>();
        operation.attachTarget = null;
        operation.attachParent = null;
        operation.attachLine = null;
        operation.attachLineHead = null;
        newItem.gameObject.name = this.gameObject.name;
        newItem.GetComponent<GameItemOperation>().itemInfo = CopyInfo();
        newItem.GetComponent<GameItemOperation>().Select();
        return newItem;
    }
    public ItemInfo CopyInfo()
    {
        return itemInfo.Clone() as ItemInfo;
    }

    void Update()
    {
        UpdateAttachLine();
        UpdateSelectScale();
    }
    private void OnDestroy()
    {
        // Ending the link on destroy removes the line objects and frees the target's attachParent
        // reference.
        ClearAttach();
    }
    private void ClearAttach()
    {
        if (null != attachLine)
            Destroy(attachLine);
        if (null != attachLineHead)
            Destroy(attachLineHead);
        itemInfo.attach = null;
        if (null != attachTarget)
        {
            if (null != attachTarget.GetComponent<GameItemOperation>())
            {
                attachTarget.GetComponent<GameItemOperation>().attachParent = null;
            }
            attachTarget = null;
        }
        UpdateColor();
    }
    //绑定后更新绑定线
    public void UpdateAttachLine()
    {
        // A link stands only while the info holds an attach, the target object still exists and
        // the target is not the item linked to this one; otherwise the link is torn down, and this
        // check runs every frame.
        if (itemInfo.attach == null || null == attachTarget || attachTarget == attachParent)
        {
            ClearAttach();
            return;
        }
        // The line and its head are created once, on the first frame of a link, and that is when
        // the target records who is linked to it.
        if (null == attachLine)
        {
            GameObject prefabLine = Resources.Load("levelEditor/Line/line") as GameObject;
            attachLine = GameObject.Instantiate(prefabLine);

            GameObject prefabLineHead = Resources.Load("levelEditor/Prefab/RopeTargetEditor") as GameObject;
            attachLineHead = GameObject.Instantiate(prefabLineHead);
            attachLineHead.transform.localScale = Vector3.one * attachLineHeadSize;

            attachTarget.GetComponent<GameItemOperation>().attachParent = this.gameObject;
        }

        // The line sits midway and stretches along its forward axis. From (0,0) to (4,3) it is
        // placed at (2,1.5) with length 5 and width 0.05.
        Vector2 Size = (Vector2)(attachTarget.transform.position - gameObject.transform.position);
        attachLine.transform.position = gameObject.transform.position + (Vector3)Size / 2;
        attachLine.transform.forward = Size;
        attachLine.transform.localScale = new Vector3(Linewidth, Linewidth, Size.magnitude);

        attachLineHead.transform.position = (Vector2)attachTarget.transform.position;
    }

    public float GetCurrentMass()
    {
        // The basic mass from ResourcesConfig is scaled by Utils.GetMassScale of the transform,
        // with 0.0001 as a floor, so a zero or tiny result still gives a positive mass.
        return Mathf.Max(0.0001f, MonoSingleton<ResourcesConfig>.instance.GetBasicMass(this.itemInfo.itemName) * Utils.GetMassScale(this.transform));
    }

    /// <summary>
    /// Run by ResourcesConfig once the basic masses are loaded: every item already being edited
    /// takes its basic mass scaled by its area, and the selected item's mass panel is refreshed.
    /// </summary>
    public static System.Collections.IEnumerator InitBasicForce()
    {
        foreach (GameItemOperation item in FindObjectsOfType<GameItemOperation>())
        {
            Rigidbody2D body = item.GetComponent<Rigidbody2D>();
            if (null != body)
            {
                body.mass = item.GetCurrentMass();
            }
        }
        if (null != select)
        {
            LevelEditorManager.UpdateMassInformation(MonoSingleton<ResourcesConfig>.instance.GetBasicMass(select.itemInfo.itemName), select.GetCurrentMass());
        }
        // All the work happens in the first step, and the coroutine ends without waiting.
        yield break;
    }

    public ItemInfo GenerateItemInfo()
    {
        // Copies the live transform into the item's info and returns that same info instance, not
        // a copy.
        itemInfo.position = transform.position;
        itemInfo.angleZ = transform.rotation.eulerAngles.z;
        itemInfo.localScale = transform.localScale;

        return itemInfo;
    }
    //选中物体，当之前有选中物体时,先取消之前选中的物体
    public void Select()
    {
        // The outline renderer is made on first selection, red and switched off, and is turned on
        // below only for the newly selected item.
        outlineRender = GetComponent<SliceroidsColliderLineRenderer2D>();
        if (outlineRender == null)
        {
            outlineRender = gameObject.AddComponent<SliceroidsColliderLineRenderer2D>();
            outlineRender.color = Color.red;
            outlineRender.enabled = false;
        }

        if (null != select)
        {
            if (select != this)
            {
                select.outlineRender.enabled = false;
                // In Attach mode, clicking another item links the previous selection to it, unless
                // this item already has something linked to it. The mode returns to Null either
                // way, so each link needs a new press of the Attach button.
                if (setAttri == GameItemSetAttribute.Attach)
                {
                    if (attachParent == null)
                    {
                        GameItemOperation _last = select;
                        // An earlier link of the item is undone first: its line goes and its target is freed.
                        _last.ClearAttach();
                        _last.itemInfo.attach = this.itemInfo;
                        _last.attachTarget = gameObject;
                        _last.UpdateColor();
                    }
                    setAttri = GameItemSetAttribute.Null;
                }
                // Alignment snaps the previous selection onto this item's position and ends the
                // mode. Attach has already reset the mode to Null by this point, so only one mode
                // acts per click.
                if (setAttri == GameItemSetAttribute.Alignment)
                {
                    if (select != this)
                    {
                        select.transform.position = this.transform.position;
                        setAttri = GameItemSetAttribute.Null;
                    }
                }
            }
        }
        outlineRender.enabled = true;
        select = this;
        LevelEditorManager.UpdateItemInformation(this);
    }
    /// <summary>
    /// Shared by all items, because only one item is dragged at a time; OnMouseDown sets it.
    /// </summary>
    static Vector3 dragOffset = new Vector3();
    //当拖动物体时执行
    void OnMouseDrag()
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pos.z = 0;
        // Subtracting the grab offset keeps the grabbed point under the cursor, so the item's
        // pivot does not jump to the mouse.
        pos -= dragOffset;
        if (Input.GetKey(KeyCode.LeftControl))
        {
            pos.x = gameObject.transform.position.x;
        }
        if (Input.GetKey(KeyCode.LeftShift))
        {
            pos.y = gameObject.transform.position.y;
        }
        gameObject.transform.position = pos;
        LevelEditorManager.UpdatePositionText(this);
    }
    //物体第一次被鼠标按下后
    void OnMouseDown()
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pos.z = 0;
        dragOffset = pos - gameObject.transform.position;
        Select();
    }
    //当鼠标放到物体上时并右键，删除
    void OnMouseOver()
    {
        // Only the already selected item is deleted, and the info panel is reset before it goes.
        if (Input.GetMouseButtonDown(1) && select == this)
        {
            LevelEditorManager.ResetItemInformation();
            Destroy(gameObject);
        }
    }
    public void SetLayer(int order, string layerName = "UI")
    {
        // Objects without a SpriteRenderer are left unchanged.
        if (gameObject.GetComponent<SpriteRenderer>())
        {
            gameObject.GetComponent<SpriteRenderer>().sortingLayerName = layerName;
            gameObject.GetComponent<SpriteRenderer>().sortingOrder = order;
        }
    }
}
