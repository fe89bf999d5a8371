#region

using GameItem;
using UnityEngine;

#endregion
/// <summary>
/// 装扮独立物品类
/// </summary>
public struct DressingData
{
    /// <summary>
    /// A value type, so a copy made by assignment leaves Equipping on the source unchanged;
    /// LinkData is shared as a reference.
    /// </summary>
    public DressingData(BasicGameItemsData linkData, int itemCost, Sprite itemIcon, bool equipping)
    {
        LinkData = linkData;
        ItemCost = itemCost;
        ItemIcon = itemIcon;
        Equipping = equipping;
    }

    /// <summary>
    /// 是否解锁
    /// </summary>
    public bool unlock
    {
        get
        {
            // No linked item data is taken to mean locked.
            if (null == LinkData)//比如有人的宠物类型不为0其他都为0
                return false;
            // An itemNumber of 0 marks the item as locked; any other value counts as unlocked.
            if (0 == LinkData.state.itemNumber)//锁定状态
                return false;
            return true;
        }
    }

    /// <summary>
    /// 该物品数据实体
    /// </summary>
    public BasicGameItemsData LinkData;

    /// <summary>
    /// 解锁花费
    /// </summary>
    public int ItemCost;

    /// <summary>
    /// 物品图标
    /// </summary>
    public Sprite ItemIcon;

    /// <summary>
    /// 是否正在装备
    /// </summary>
    public bool Equipping;
}
