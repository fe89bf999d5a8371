/*
 * Links the item catalogue to per-player item state. GameItemDataBase holds the serialized
 * character, skin and knife-light lists. Init first attaches wear info to skins. It then replaces
 * each item's state with the matching record from the database supplied through
 * OnLoadPlayerGameItemStateDataBase, and finally resets eternal items. GetPlayerGameState goes the
 * other way, collecting each item's state stamped with its ID for saving.
 */
using System.Collections.Generic;
using GameItem;
using UnityEngine;
using System.Linq;

public class PlayerGameItemStateDataBase
{
    public List<PlayerGameItemState> state;
    public PlayerGameItemStateDataBase(List<BasicGameItemsData> gameItems)
    {
        // With a null list, state stays null.
        if (gameItems != null)
        {
            state = new List<PlayerGameItemState>();
            foreach (var item in gameItems)
            {
                // The item's own state object is added, not a copy, so setting itemID also changes
                // item.state.
                PlayerGameItemState curState = item.state;
                curState.itemID = item.ID;
                state.Add(curState);
            }
        }
    }
    /// <summary>
    /// 寻找物品
    /// </summary>
    /// <param name="ID">id</param>
    /// <returns></returns>
    public PlayerGameItemState Find(int ID)
    {
        // Returns the first record with that ID, or null; Init replaces null with a fresh state.
        return state.FirstOrDefault(x => x.itemID == ID); 
    }
}
[System.Serializable]
public class GameItemDataBase
{
    /// <summary>
    /// 游戏中皮肤数据
    /// </summary>
    [Tooltip("游戏皮肤数据"), SerializeField]
    public List<SkinData> skinData;
    /// <summary>
    /// 游戏中角色数据
    /// </summary>
    [Tooltip("游戏角色数据"), SerializeField]
    public List<CharacterData> characterData;
    /// <summary>
    /// 刀光数据
    /// </summary>
    [Tooltip("游戏刀光数据"), SerializeField]
    public List<KnifeLightData> knifeLightData;

    /// <summary>
    /// 引用的玩家物品状态记录
    /// </summary>
    PlayerGameItemStateDataBase _PlayerGameItemStateDataBase;
    public void OnLoadPlayerGameItemStateDataBase(PlayerGameItemStateDataBase _PlayerGameItemStateDataBase)
    {
        this._PlayerGameItemStateDataBase = _PlayerGameItemStateDataBase;
    }
    public void Init()
    {
        // 初始化游戏道具数据
        var wares = com.puzzle.minigame.tools.CSVTools.instance.GetLoader<com.puzzle.minigame.tools.SkinWearLoader>(com.puzzle.minigame.tools.CSVTools.Loader.WearDataLoader).wears;
        // 设置皮肤集合
        foreach (var i in skinData)
        {
            // A skin is matched by spriteName equal to its resourcesName. An unmatched skin keeps
            // its current wear and logs an error.
            var wear = wares.FirstOrDefault(x => x.spriteName == i.resourcesName);
            if (wear != null)
            {
                i.wear = wear;
                continue;
            }
            UnityEngine.Debug.LogError("Init Default");
        }
        // 初始化集合
        var total = GetAll();
        // Until a state database has been supplied, items keep their current state objects.
        if (_PlayerGameItemStateDataBase != null)
        {
            foreach (var item in total)
            {
                item.state = _PlayerGameItemStateDataBase.Find(item.ID);
                if (item.state == null)
                {
                    item.state = new PlayerGameItemState();
                }
            }
        }
        // 更改永久物品的默认状态
        var eternalItems = total.Where(item => item.itemJurisdiction == ItemJurisdictionBelone.Eternal);
        foreach (var eternalItem in eternalItems)
        {
            // Eternal items get a new state that keeps only the previous item ID. This replaces
            // any other loaded values, including those just restored from the player database.
            eternalItem.state = new PlayerGameItemState(eternalItem.state.itemID, 1, 0, -1);
        }
    }
    public PlayerGameItemStateDataBase GetPlayerGameState()
    {
        return new PlayerGameItemStateDataBase(GetAll());
    }
    public List<BasicGameItemsData> GetAll()
    {
        // The order is characters, then skins, then knife lights.
        return ComBin(Convert2Base(characterData), Convert2Base(skinData), Convert2Base(knifeLightData));
    }
    /// <summary>
    /// 合并list数组（用一个list集合存放）
    /// </summary>
    /// <param name="totalList"></param>
    /// <returns></returns>
    public static List<BasicGameItemsData> ComBin(params List<BasicGameItemsData>[] totalList)
    {
        // Null items are skipped; a null argument array returns null.
        if (totalList == null)
            return null;
        var total = new List<BasicGameItemsData>();
        foreach (var list in totalList)
        {
            foreach (var item in list)
            {
                if (item == null)
                    continue;
                total.Add(item);
            }
        }
        return total;
    }
    /// <summary>
    /// 把具体类型的集合转换为 BasicGameItemsData集合
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="datas"></param>
    /// <returns></returns>
    public static List<BasicGameItemsData> Convert2Base<T>(List<T> datas) where T : BasicGameItemsData
    {
        // Copies the items into a new list typed as the base class.
        var bases = new List<BasicGameItemsData>();
        foreach (var item in datas)
        {
            bases.Add(item);
        }
        return bases;
    }
}
