using System.Collections.Generic;

namespace com.puzzle.minigame.model
{
    /// <summary>
    /// 用户数据的存档形式，保存在 UserDataJson.json (MyUserData.GetData / MyUserData.Init)
    /// Items are kept by ID; item ownership itself is saved with the items (PlayerGameItemData.json).
    /// </summary>
    public class MyUserDataBasic
    {
        /// <summary>
        /// 金币
        /// </summary>
        public int gold;

        /// <summary>
        /// 当前关卡索引 (0 based)
        /// </summary>
        public int userNowChapterIndex;

        /// <summary>
        /// 通关的最远关卡索引，-1 表示还没有通关
        /// </summary>
        public int userGoChapterIndex = -1;

        /// <summary>
        /// 当前宠物ID，-1 表示默认宠物
        /// </summary>
        public int characterID = -1;

        /// <summary>
        /// 当前刀光ID，-1 表示默认刀光
        /// </summary>
        public int knifeLightID = -1;

        /// <summary>
        /// 穿戴中的皮肤ID (one per slot)
        /// </summary>
        public List<int> equippingSkinIDs = new List<int>();

        /// <summary>
        /// 上次领取每日金币的时间戳 (Unix seconds)
        /// </summary>
        public int lastGetDailyGiftCoinTimeStamp;
    }
}
