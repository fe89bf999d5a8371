/*
 * Drives one item in a skin list: InitBtn binds a DressingData record and sets the node's VIP or
 * Normal layout, lock and equip indicators, price, icon and Get button, returning that button with
 * its listeners cleared. A static CurrentSelect tracks the one enlarged item, and Check compares
 * the node's x position with a point while moving a shared static counter that ResetProgress
 * clears. Each started item re-runs UpdateCountDown every second, and when an armed item's timed
 * ownership runs out, FreezeBtn clears its listeners and triggers a refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.model;
using com.puzzle.minigame.views;

/// <summary>
/// 皮肤UI控制器
/// </summary>
public class SkinRect : MonoBehaviour
{
    public enum SkinNodeCheckResult
    {
        InRange,
        OverLeft,
        OverRight
    }

    private static int _progress = 0;

    /// <summary>
    /// 当前选中的
    /// </summary>
    public static SkinRect CurrentSelect { get; private set; }

    public static void ResetProgress()
    {
        _progress = 0;
    }

    /// <summary>
    /// 数据
    /// </summary>
    private DressingData _dressingData;
    /// <summary>
    /// 皮肤ID
    /// </summary>
    public int Id;
    /// <summary>
    /// UI节点
    /// </summary>
    public RectTransform SkinNode;
    private Text _normalItemTopicText;
    private Text _countDownText;
    private Button _button;

    /// <summary>
    /// Armed by InitBtn when the item is unlocked and cleared by FreezeBtn, so expiry handling runs
    /// at most once per InitBtn call.
    /// </summary>
    private bool _unlockAndActiveBtn = false;
    
    private void Awake()
    {
        SkinNode = GetComponent<RectTransform>();
        _normalItemTopicText = SkinNode.Find("Normal/Text").GetComponent<Text>();
        _countDownText = SkinNode.Find("Normal/Item/Text").GetComponent<Text>();
        _countDownText.text = string.Empty;
    }

    private void Start()
    {
        // Ticks start after 0.1 s and repeat every second; CancelInvoke in OnDestroy stops them.
        InvokeRepeating("UpdateCountDown",0.1f,1.0f);
    }

    private void OnDestroy()
    {
        CancelInvoke();
    }

    /// <summary>
    /// 检测范围
    /// </summary>
    public SkinNodeCheckResult Check(Vector2 pos)
    {
        // The node counts as left of the point when its world x is smaller; only an exactly equal
        // x gives InRange, and each other result moves _progress one step.
        if(SkinNode.position.x < pos.x)
        {
            _progress++;
            return SkinNodeCheckResult.OverLeft;
        }
        else if(SkinNode.position.x > pos.x)
        {
            _progress--;
            return SkinNodeCheckResult.OverRight;
        }
        return SkinNodeCheckResult.InRange;
    }

    /// <summary>
    /// 获取所有激活的皮肤节点
    /// </summary>
    public static SkinRect[] GetAllActive()
    {
        return GameObject.FindObjectsOfType<SkinRect>();
    }

    /// <summary>
    /// 刷新选中
    /// </summary>
    /// <param name="isSelect"></param>
    public void UpdateSelect(bool isSelect)
    {
        // Passing false, or reselecting the current item, changes nothing; otherwise the previous
        // selection shrinks back and this one becomes CurrentSelect.
        if(isSelect && CurrentSelect != this)
        {
            if(null != CurrentSelect)
            {
                CurrentSelect.ToggleScale(false);
            }
            CurrentSelect = this;
            CurrentSelect.ToggleScale(true);
        }
    }

    /// <summary>
    /// 设置放大
    /// </summary>
    /// <param name="enlarge"></param>
    void ToggleScale(bool enlarge)
    {
        if (enlarge)
        {
            SkinNode.DOScale(new Vector3(1.3f, 1.3f, 1), 0.1f);
        }
        else
        {
            SkinNode.DOScale(1f, 0.1f);
        }
    }

    /// <summary>
    /// 获得状态更新
    /// 穿戴或者佩戴
    /// </summary>
    public void UpdateItemByEquip()
    {
        GameItem.ItemJurisdictionBelone kind = _dressingData.LinkData.itemJurisdiction;
        bool equipState = Model<MyUserData>.Instance.IsEquipping(_dressingData.LinkData);
        string cPath;
        // VIP items keep their equip indicators directly under VIP/Get, Normal ones under the
        // unlock group; the Text and Equip children show opposite states and either may be absent.
        if (kind == GameItem.ItemJurisdictionBelone.VIP)
        {
            cPath = "VIP/Get/";
        }
        else
        {
            cPath = "Normal/Get/unlock/";
        }
        Transform text = SkinNode.Find(cPath + "Text");
        Transform equip = SkinNode.Find(cPath + "Equip");

        if(null != text)
        {
            text.gameObject.SetActive(!equipState);
        }

        if(null != equip)
        {
            equip.gameObject.SetActive(equipState);
        }
    }

    /// <summary>
    /// 刷新物品
    /// </summary>
    private void UpdateItemByLock()
    {
        GameItem.ItemJurisdictionBelone kind = _dressingData.LinkData.itemJurisdiction;
        bool unlocked = _dressingData.unlock;

        string cPath;

        // VIP items only relabel their button text; Normal items swap between the locked and
        // unlock groups and show the cost in the locked label.
        if (kind == GameItem.ItemJurisdictionBelone.VIP)
        {
            SkinNode.Find("VIP/Get/Text").GetComponent<Text>().text = (unlocked ? "PUT ON" : "GET");
            return;
        }

        cPath = "Normal/Get/";
        SkinNode.Find(cPath + "locked").gameObject.SetActive(!unlocked);
        SkinNode.Find(cPath + "unlock").gameObject.SetActive(unlocked);
        SkinNode.Find(cPath + "locked/Text").GetComponent<Text>().text = _dressingData.ItemCost.ToString();
    }

    private void UpdateBtnStyle()
    {
        GameItem.ItemJurisdictionBelone kind = _dressingData.LinkData.itemJurisdiction;
        if (kind == GameItem.ItemJurisdictionBelone.VIP)
        {
            SkinNode.Find("Normal").gameObject.SetActive(false);
            SkinNode.Find("VIP").gameObject.SetActive(true);
        }
        else
        {
            SkinNode.Find("Normal").gameObject.SetActive(true);
            SkinNode.Find("VIP").gameObject.SetActive(false);
        }
    }

    public Button InitBtn(DressingData dressing)
    {
        _dressingData = dressing;
        UpdateBtnStyle();

        UpdateItemByLock();
        UpdateItemByEquip();
        bool itemLockState = _dressingData.unlock;
        GameItem.ItemJurisdictionBelone kind = dressing.LinkData.itemJurisdiction;
        bool isVIP = kind == GameItem.ItemJurisdictionBelone.VIP;

        // An unlocked item arms FreezeBtn so its timed ownership can later expire.
        _unlockAndActiveBtn = itemLockState;

        string type = isVIP ? "VIP" : "Normal";
        Transform getBtn = SkinNode.Find(type + "/Get");
        
        _button = null != getBtn ? getBtn.GetComponent<Button>() : null;
        if(null != _button)
        {
            // Old listeners are removed so the caller can attach its own to the returned button,
            // which is null when the layout has no Get child.
            _button.onClick.RemoveAllListeners();
        }

        if (!isVIP)
        {
            _normalItemTopicText.text = itemLockState ? "Already got" : "Spin Got It";
            _countDownText.text = string.Empty;
            // Runs the countdown at once so an unlocked Normal item shows its remaining time
            // without waiting for the next repeating tick.
            if(itemLockState && null != _countDownText)
            {
                UpdateCountDown();
            }
        }

        Image itemIcon = SkinNode.Find(type + "/Item").GetComponent<Image>();
        itemIcon.sprite = _dressingData.ItemIcon;
        
        itemIcon.color = Color.white;
        itemIcon.SetNativeSize();

        return _button;
    }

    /// <summary>
    /// 更新倒计时
    /// </summary>
    private void UpdateCountDown()
    {
        GameItem.BasicGameItemsData data = _dressingData.LinkData;
        // A countDown of -1 leaves the label and button untouched.
        if (data.state.countDown != -1)
        {
            int passTime = (int)Utils.GetNowTimeStamp() - data.state.getTime;
            int leftTime = data.state.countDown - passTime;
            if (leftTime > 0)
            {
                // Example: 3725 s left gives 62 total minutes, so hour 1, minutes 2, second 5,
                // shown as 01:02:05.
                int totalMinutes = leftTime / 60;
                int hour = Mathf.Max(0, totalMinutes / 60);
                int minutes = totalMinutes % 60;
                int second = leftTime % 60 % 60;
                string timeStr =
                    (hour < 10 ? ("0" + hour) : hour.ToString()) + ":"
                    + (minutes < 10 ? ("0" + minutes) : minutes.ToString()) + ":"
                    + (second < 10 ? ("0" + second) : second.ToString());
                _countDownText.text = timeStr;
            }
            else
            {
                _countDownText.text = string.Empty;
            }

            // Under 900 s (15 minutes) the label turns red; an expired timer also falls here, with
            // an empty label.
            if (leftTime < 900)
            {
                _countDownText.color = Color.red;
            }
            else
            {
                _countDownText.color = Color.black;
            }

            if (leftTime <= 0)
            {
                // FreezeBtn returns at once unless armed, so the repeated ticks after expiry do
                // nothing further.
                FreezeBtn();
            }
        }
    }

    private void FreezeBtn()
    {
        if (!_unlockAndActiveBtn)
            return;

        _unlockAndActiveBtn = false;

        if (null != _button)
        {
            _button.onClick.RemoveAllListeners();
        }

        UpdateItemByLock();
        Model<MyUserData>.Instance.CheckItemsVisible();
        DressingView.instance.RefreshView();
        
    }
}
