/*
 * Drives the player's pet in the cutting game: InitCat builds it from the selected character's
 * prefab, and Start finds the head, dresses it from the equipped skins, shows a target bubble and
 * registers the character's target goods with CutGameGit. Movement is sampled once a second
 * against the last stored position, which sets the moved flag and restarts the idle timer that
 * Update accumulates. Each 2D collision goes to CheckCollisionAnim. Touching a Fish switches the
 * head to victory frames and makes the pet static. Later knocks, once the pet has moved, squash
 * the head, clear the bubble and play dizzy frames, and fresh contacts leave a fog puff. Frame
 * swaps go through the CatAnimator on the head child.
 */
using com.puzzle.minigame.bases;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.game;
using com.puzzle.minigame.manager;
using com.puzzle.minigame.model;
using com.puzzle.minigame.views;
using DG.Tweening;
using UnityEngine;

public class Cat : MonoBehaviour
{
    /// <summary>
    /// Base sorting order added to each skin piece's slot order in Wear; it is hidden in the
    /// Inspector, so only code sets it.
    /// </summary>
    [HideInInspector]
    public int OrderInLayer = 0;

    /// <summary>
    /// Position recorded at the last movement check, compared against the current position once a
    /// second.
    /// </summary>
    private Vector3 _lastMovePos;
    /// <summary>
    /// Set true at the first detected move and only reset in Start, so collisions before the pet
    /// has moved skip the knock animation.
    /// </summary>
    private bool _hasMoveThisLife = false;

    public bool HasMove()
    {
        return _hasMoveThisLife;
    }

    /// <summary>
    /// Seconds since the last detected move: it grows every frame and resets when the one-second
    /// check sees motion, so it can run up to a second past the actual move.
    /// </summary>
    private float _thinkTime = 0;
    private GameObject _head;
    private string _dressLayerName = string.Empty;

    private GameObject _lastCollisionObject;

    private static Cat _currentCat;

    //提示气泡
    private GameObject _popPanel;

    private GameObject _popContent;
    /// <summary>
    /// Set when a Fish is touched so PetAnimation loads victory frames instead of dizzy ones;
    /// nothing here clears it again.
    /// </summary>
    private bool _victorySwitch = false;

    /// <summary>
    /// Returns whichever Cat the scene search finds first, or null if there is none; it does not
    /// read the instance stored by InitCat.
    /// </summary>
    public static Cat GetActiveInstance()
    {
        return FindObjectOfType<Cat>();
    }

    public float ThinkTime()
    {
        return _thinkTime;
    }

    /// <summary>
    /// Invoked by name from Start, so renaming it silently stops movement tracking. Any nonzero
    /// displacement counts: a drift of 0.001 units between checks marks the pet as moved and zeroes
    /// the idle timer.
    /// </summary>
    private void ICheckStateUpdate()
    {
        //检查下是否猫动了
        if (Vector3.Distance(transform.position, _lastMovePos) > 0)
        {
            _thinkTime = 0;
            _hasMoveThisLife = true;
            _lastMovePos = transform.position;
        }
    }

    // Use this for initialization
    private void Start()
    {
        // InitCharacter may Destroy this object when no head exists; Destroy takes effect after
        // the frame, so the rest of Start still runs.
        InitCharacter();
        // The first movement check runs 1.5 s after start, then one runs every second.
        InvokeRepeating("ICheckStateUpdate", 1.5f, 1f);

        InitPop();
        // Target goods come from the character's ChangeTarget; with no character selected nothing
        // is registered.
        var goods = GetTheCategory();
        if (null != goods)
            MonoSingleton<CutGameGit>.instance.AddGoods(goods);


        // The starting position becomes the baseline for the first movement check, with the moved
        // flag cleared.
        _hasMoveThisLife = false;
        _lastMovePos = transform.position;
    }

    /// <summary>
    /// Guards the one-time head, glasses and hat lift in PetAnimation so repeated knocks do not
    /// keep raising them.
    /// </summary>
    private bool move_position_adjust = true;

    // Update is called once per frame
    private void Update()
    {
        _thinkTime += Time.deltaTime;
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        CheckCollisionAnim(collision);
    }

    //动物的抚摸特效以及声音；
    void OnMouseDown()
    {
        // Iterating a Transform yields only its direct children; each gets a brief
        // shrink-and-restore pulse on scaled time, since false is passed for ignoreTimescale.
        foreach (var node in transform)
        {
            SimpleStyle(node as Transform, false);
        }

        // The default character, or no character at all, plays Sfx_Cat; any other character uses
        // its resourcesName as the effect key.
        if (Model<MyUserData>.Instance.Character == null || Model<MyUserData>.Instance.Character.resourcesName == "Cat")
        {
            MonoSingleton<AudioManager>.instance.PlayEffectMusic("Sfx_Cat", false);
        }
        else
        {
            MonoSingleton<AudioManager>.instance.PlayEffectMusic(Model<MyUserData>.Instance.Character.resourcesName, false);
        }
    }

    /// <summary>
    /// Returns null without loading anything when the cutting view is closed. Otherwise it
    /// instantiates the character prefab and makes sure it carries both a Cat and a
    /// VanishGameGoods, marking the latter as AnotherLayer.
    /// </summary>
    public static GameObject InitCat()
    {
        if (!BaseView<CuttingGame>.instance.isOpenView) return null;
        GameObject cat = Model<MyUserData>.Instance.Character.LoadPrefab();
        _currentCat = cat.GetComponent<Cat>();
        if (null == _currentCat)
        {
            _currentCat = cat.AddComponent<Cat>();
        }

        if (null == cat.GetComponent<VanishGameGoods>())
        {
            cat.AddComponent<VanishGameGoods>();
        }

        cat.GetComponent<VanishGameGoods>().type = GoodsType.AnotherLayer;
        return cat;
    }

    private void GoDie()
    {
        Destroy(gameObject);
    }

    //获取猫的头
    public void InitCharacter()
    {
        // A prefab without a direct child named head is destroyed, and no skins are applied.
        if (null == gameObject.transform.Find("head"))
        {
            GoDie();
            return;
        }

        _head = gameObject.transform.Find("head").gameObject;
        UpdateSkin();
    }

    private void InitPop()
    {
        // With the cutting view closed, it logs an error and creates no bubble.
        if (!BaseView<CuttingGame>.instance.isOpenView)
        {
            Debug.LogError("You try to call pop func,but cutting scene is not open");
            return;
        }

        // Both bubble objects start at the scene root and are parented to the pet further down.
        _popPanel = new GameObject();
        _popContent = new GameObject();
        //气泡背景
        _popPanel.name = "pop_panel";
        var btext2d = Resources.Load("goods/bubble") as Texture2D;
        var bSp = Sprite.Create(btext2d, new Rect(0, 0, btext2d.width, btext2d.height), new Vector2(0.5f, 0.5f));
        _popPanel.AddComponent<SpriteRenderer>().sprite = bSp;
        // Offsets are in world units from the pet's current position: the bubble sits 0.6 right
        // and 1 up, and its icon sits 0.08 higher.
        _popPanel.transform.position = new Vector3(gameObject.transform.position.x + 0.6f,
            gameObject.transform.position.y + 1f, 0);
        _popPanel.transform.parent = gameObject.transform;

        //汽泡显示内容
        _popContent.name = "pop_content";
        // Icon choice: no character gives bubble_Fish, a Food chapter uses the character's first
        // target name, and any other target type shows bubble_Love.
        string targetName = "Fish";
        if (Model<MyUserData>.Instance.Character != null)
        {
            if (BaseView<CuttingGame>.instance.GetTargetType == ChapterTargetType.Food)
            {
                targetName = Model<MyUserData>.Instance.Character.targetResourcesNameList[0];
                // Only the exact "T_" prefix is removed: "T_Tuna" becomes "Tuna".
                if (targetName.StartsWith("T_"))
                    targetName = targetName.Substring(2);
            }
            else
            {
                targetName = "Love";
            }
        }

        var poptext2d = Resources.Load("goods/bubble_" + targetName) as Texture2D;
        // When no icon texture exists, setup stops here, before sorting orders and tweens are
        // applied to either object.
        if (null == poptext2d)
        {
            return;
        }

        var sSp = Sprite.Create(poptext2d, new Rect(0, 0, poptext2d.width, poptext2d.height), new Vector2(0.5f, 0.5f));
        _popContent.AddComponent<SpriteRenderer>().sprite = sSp;
        _popContent.transform.position = new Vector3(gameObject.transform.position.x + 0.6f,
            gameObject.transform.position.y + 1.08f, 0);
        _popContent.transform.GetComponent<SpriteRenderer>().sortingOrder = 1;
        _popContent.transform.parent = gameObject.transform;

        // Background at 9 and icon at 10 keep the icon drawn over the bubble; this replaces the
        // order 1 set above.
        _popPanel.GetComponent<SpriteRenderer>().sortingOrder = 9;
        _popContent.GetComponent<SpriteRenderer>().sortingOrder = 10;
        // Punch and shrink start together: the 0.8 s punch finishes inside the 2 s delay, then the
        // bubble scales to zero over 0.2 s. It is invisible at about 2.2 s, while its objects
        // remain until a knock destroys them.
        _popPanel.transform.DOPunchScale(Vector3.one, 0.8f, 10, 1);
        _popContent.transform.DOPunchScale(Vector3.one, 0.8f, 10, 1);
        _popPanel.transform.DOScale(0f, 0.2f).SetDelay(2f);
        _popContent.transform.DOScale(0f, 0.2f).SetDelay(2f);
    }

    private GameObject GetTheCategory()
    {
        if (Model<MyUserData>.Instance.Character != null)
        {
            return Model<MyUserData>.Instance.Character.ChangeTarget();
        }

        return null;
    }

    //皮肤
    private void ClearWear(GameItem.SkinSlot slot)
    {
        // Slot nodes are looked up by the enum's name among the direct children; a missing node
        // means there is nothing to clear.
        ClearWear(transform.Find(slot.ToString()));
    }

    private void ClearWear(Transform skinParentNode)
    {
        if (null == skinParentNode)
            return;
        // Only the first child's sprite is blanked; the object stays, so a later Wear reuses it.
        if (skinParentNode.childCount != 0)
        {
            skinParentNode.GetChild(0).GetComponent<SpriteRenderer>().sprite = null;
        }
    }

    private void Wear(GameItem.SkinData data, GameItem.SkinSlot slot)
    {
        // On first use the slot node is created under the pet with an identity local transform and
        // one child named sprite holding an empty SpriteRenderer, so the overload below finds a
        // child to reuse.
        var target = transform.Find(slot.ToString());
        if (null == target)
        {
            var nodeParent = new GameObject(slot.ToString());
            target = nodeParent.transform;

            nodeParent.transform.SetParent(transform);
            nodeParent.transform.localPosition = Vector3.zero;
            nodeParent.transform.localRotation = Quaternion.identity;
            nodeParent.transform.localScale = Vector3.one;

            var sp = new GameObject("sprite");
            sp.transform.SetParent(nodeParent.transform);
            sp.AddComponent<SpriteRenderer>();

            // The layer changes only when a dress layer name has been set.
            if (_dressLayerName != string.Empty)
            {
                sp.layer = LayerMask.NameToLayer(_dressLayerName);
            }
        }

        Wear(data, target, OrderInLayer);
    }

    private void Wear(GameItem.SkinData data, Transform skinParentNode, int maxOrder)
    {
        // Null data clears the slot instead of dressing it. Otherwise the piece reuses the node's
        // first child or creates one named after the skin, then sets its sprite, sorting order and
        // local transform from the skin's wear data.
        if (data == null)
        {
            ClearWear(skinParentNode);
            return;
        }

        // A null node falls back to the pet's root transform.
        if (null == skinParentNode)
        {
            skinParentNode = transform;
        }

        Sprite sprite = GameItem.SkinData.LoadIcon(data);
        GameObject target = null;
        if (skinParentNode.childCount == 0)
        {
            // A new object created here is parented to the slot, so it follows the cat.
            target = new GameObject(data.Name);
            target.transform.SetParent(skinParentNode);
        }
        else
        {
            target = skinParentNode.GetChild(0).gameObject;
            target.name = data.Name;
        }

        SpriteRenderer spRender = target.GetComponent<SpriteRenderer>();
        if (null == spRender)
        {
            spRender = target.AddComponent<SpriteRenderer>();
        }

        spRender.sprite = sprite;
        // Order comes from the slot stored in the skin data, not the slot argument: glasses 3, hat
        // 2, nose 4 and anything else 2, then OrderInLayer is added. With OrderInLayer 5, a nose
        // piece draws at 9, above glasses at 8.
        switch (data.wear.slot)
        {
            case GameItem.SkinSlot.glasses:
                spRender.sortingOrder = 3;
                break;
            case GameItem.SkinSlot.hat:
                spRender.sortingOrder = 2;
                break;
            case GameItem.SkinSlot.nose:
                spRender.sortingOrder = 4;
                break;

            default:
                spRender.sortingOrder = 2;
                break;
        }

        spRender.sortingOrder += maxOrder;
        // The two-argument Vector3 leaves z at 0 for both position and scale.
        target.transform.localPosition = new Vector3(data.wear.localPosX, data.wear.localPosY);
        target.transform.localRotation = Quaternion.Euler(0, 0, data.wear.AngleZ);
        target.transform.localScale = new Vector3(data.wear.localScaleX, data.wear.localScaleY);
    }

    public void UpdateSkin()
    {
        // With no equipped skins, equips skin 0 and then wears it.
        if (null == Model<MyUserData>.Instance.EquippingSkins)
        {
            Model<MyUserData>.Instance.EquipSkin(0);
        }

        // Each entry's key is the slot and its value is the skin data; a null value clears that
        // slot.
        foreach (var cell in Model<MyUserData>.Instance.EquippingSkins)
        {
            Wear(cell.Value, cell.Key);
        }
    }

    //动物脱离版面时的动画状态
    private void KnockoutAnimator()
    {
        // Picks two frame folders and a head lift per character and hands them to PetAnimation; no
        // character, or an unlisted resourcesName, plays nothing.
        if (Model<MyUserData>.Instance.Character == null)
            return;
        // Every case passes the same speeds, 12 for the victory frames and 20 for the dizzy
        // frames; only the paths and the vertical lift differ.
        switch (Model<MyUserData>.Instance.Character.resourcesName)
        {
            
            case "Cat":
                //猫花脸_神秘博士猫
                var animPath = "animator/cat_s_p/zhayan-standby/zhayan-jiesuan";
                var animClash = "animator/cat_s_p/zhayan-standby/zhayan_xuanyun";
                PetAnimation(animPath, animClash, 12, 20, 0.061f);
                break;
            case "02_Cat_Plush":
                //02毛绒猫
                animPath = "animator/cat_s_p/cat_plush-standby/Cat_plush_jiesuan";
                animClash = "animator/cat_s_p/cat_plush-standby/cat_plush_xuanyun";
                PetAnimation(animPath, animClash, 12, 20, 0f);
                break;
            case "03_Dog":
                //03柯基
                animPath = "animator/cat_s_p/gou-standby/gou_jiesuan";
                animClash = "animator/cat_s_p/gou-standby/gou_xuanyun";
                PetAnimation(animPath, animClash, 12, 20, 0.127f);
                break;
            case "04_Dog_Hashiqi":

                animPath = "animator/cat_s_p/hashiqi-standby/Hashiqi_jiesuan";
                animClash = "animator/cat_s_p/hashiqi-standby/hashiqi_xuanyun";
                PetAnimation(animPath, animClash, 12, 20, -0.046f);
                break;
            case "05_Pig":
                //猪 05_Pig
                animPath = "animator/cat_s_p/pig-standby/Pig_jiesuan";
                animClash = "animator/cat_s_p/pig-standby/Pig_xuanyun";
                PetAnimation(animPath, animClash, 12, 20, -0.006f);
                break;
            case "06_Cat3":
                animPath = "animator/cat_s_p/otherpets/Cat3_jiesuan";
                animClash = "animator/cat_s_p/otherpets/Cat3_xuanyun";
                PetAnimation(animPath, animClash, 12, 20, 0f);
                break;
            case "07_Dog_keji":
                animPath = "animator/cat_s_p/otherpets/Keji_jiesuan";
                animClash = "animator/cat_s_p/otherpets/Keji_xuanyun";
                PetAnimation(animPath, animClash, 12, 20, 0f);
                break;
            case "08_panda":
                animPath = "animator/cat_s_p/otherpets/Panda_jiesuan";
                animClash = "animator/cat_s_p/otherpets/Panda_xuanyun";
                PetAnimation(animPath, animClash, 12, 20, 0.05f);
                break;
            case "09_Kaola":
                animPath = "animator/cat_s_p/otherpets/kaola_jiesuan";
                animClash = "animator/cat_s_p/otherpets/kaola_xuanyun";
                PetAnimation(animPath, animClash, 12, 20, 0f);
                break;
            default:
                break;
        }
    }

    private void BackAni()
    {
    }

    //碰撞检测
    private void CheckCollisionAnim(Collision2D collision)
    {
        // A Fish is recognised by its component. The fish becomes static, the victory frames play,
        // and the knock and fog branches below are skipped.
        if (collision.gameObject.GetComponent<Fish>())
        {
            _victorySwitch = true;
            collision.gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
            KnockoutAnimator();
            return;
        }

        // Knocks before the pet's first detected move leave the head, body and bubble untouched.
        if (HasMove())
        {
            // The head squashes to 0.95 in 0.03 s and springs back to 1 in 0.01 s through
            // HandleTweenCallback, while the body tilts to 15 degrees over 0.3 s.
            _head.transform.DOScale(new Vector3(0.95f, 0.95f, 1), 0.03f).OnComplete(HandleTweenCallback);
            gameObject.transform.Find("body").transform.DOLocalRotate(new Vector3(0, 0, 15), 0.3f)
                .OnComplete(BackAni);
            // The bubble goes on the first knock; the null checks cover later knocks, after it has
            // been destroyed.
            if (_popPanel != null)
                Destroy(_popPanel);
            if (_popContent != null)
                Destroy(_popContent);
            KnockoutAnimator();
        }

        //特效

        if (collision.relativeVelocity.magnitude > 0.05f &&
            !collision.gameObject.name.Equals("Fish") && collision.gameObject != _lastCollisionObject)
        {
            // Reached only at a relative speed above 0.05, on an object not named Fish and
            // different from the last puff's object, so repeated bounces on one surface give a
            // single puff until something else is hit.
            GameObject effect = Instantiate(Resources.Load<GameObject>("effects/Prefabs/Effects_fog"));
            // The puff appears at the first contact point and is destroyed after one second.
            effect.transform.position = collision.contacts[0].point;

            Destroy(effect, 1.0f);
            _lastCollisionObject = collision.gameObject;
        }
    }

    private void HandleTweenCallback()
    {
        _head.transform.DOScale(new Vector3(1, 1, 1), 0.01f);
    }

    private void PetAnimation(string _anipath, string _anidizzypath, int _speed, int _dizzyspeed, float _petY)
    {
        //是否可以移动
        if (move_position_adjust)
        {
            // One-time lift: the head and the first child of glasses and hat move up by _petY in
            // local space with z reset to 0, so a head at y 0.40 goes to 0.461 for the Cat.
            // Glasses and hat must exist with a child for these lookups to work.
            gameObject.transform.Find("head").transform.localPosition = new Vector3(
                gameObject.transform.Find("head").transform.localPosition.x,
                gameObject.transform.Find("head").transform.localPosition.y + _petY, 0);
            gameObject.transform.Find("glasses").GetChild(0).transform.localPosition = new Vector3(
                gameObject.transform.Find("glasses").GetChild(0).transform.localPosition.x,
                gameObject.transform.Find("glasses").GetChild(0).transform.localPosition.y + _petY, 0);
            gameObject.transform.Find("hat").GetChild(0).transform.localPosition = new Vector3(
                gameObject.transform.Find("hat").GetChild(0).transform.localPosition.x,
                gameObject.transform.Find("hat").GetChild(0).transform.localPosition.y + _petY, 0);
            move_position_adjust = false;
        }

        //猫头的动画
        CatAnimator catan = gameObject.transform.Find("head").GetComponent<CatAnimator>();

        // Victory frames Sprite_1 to Sprite_15 load from the path. CatAnimator shows frame
        // (int)(Time.time * speed) % 15, so at speed 12 the loop repeats every 1.25 s. The pet's
        // own body also turns static.
        if (_victorySwitch)
        {
            catan.speed = _speed;
            catan.Sprites = null;
            catan.Sprites = new Sprite[15];
            for (int i = 0; i <= 14; i++)
            {
                catan.Sprites[i] =
                    MonoSingleton<PoolManager>.instance.LoadSprite(_anipath, "Sprite_" + (i + 1));
            }

            this.gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        }
        else
        {
            // Dizzy frames are indexed 0 to 20 with two-digit suffixes: i 3 gives
            // armatureName_newAnimation_03 and i 14 gives _14. At speed 20, the 21 frames loop
            // about every 1.05 s.
            catan.speed = _dizzyspeed;
            catan.Sprites = null;
            catan.Sprites = new Sprite[21];
            for (int i = 0; i <= 20; i++)
            {
                if (i < 10)
                {
                    catan.Sprites[i] =
                        MonoSingleton<PoolManager>.instance.LoadSprite(_anidizzypath,
                            "armatureName_newAnimation_0" + i);
                }
                else
                {
                    catan.Sprites[i] =
                        MonoSingleton<PoolManager>.instance.LoadSprite(_anidizzypath,
                            "armatureName_newAnimation_" + i);
                }
            }
        }
    }

    //点击缩放
    private void SimpleStyle(Transform transform, bool ignoreTimescale = true)
    {
        // Shrinks the node to 0.9 over 0.1 s and returns it to scale 1 over 0.1 s, once, so it
        // ends at 1 whatever its earlier scale. The parameter shadows the component's own
        // transform, so the pulse acts on the node passed in. With ignoreTimescale true, the
        // sequence runs on unscaled time.
        var sequence = DOTween.Sequence();
        var realScale = Vector3.one;
        var targetScale = new Vector3(0.9f, 0.9f, 0.9f);
        var timeReal = 0.1f;
        var timeRecover = 0.1f;
        sequence.Append(transform.DOScale(targetScale, timeReal));
        sequence.Append(transform.DOScale(realScale, timeRecover));
        sequence.SetLoops(1, LoopType.Yoyo);
        sequence.SetUpdate(ignoreTimescale);
    }
}
