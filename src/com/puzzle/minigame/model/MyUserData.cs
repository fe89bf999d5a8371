using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GameItem;

namespace com.puzzle.minigame.model
{
    using com.puzzle.minigame.framework.models;
    using com.puzzle.minigame.manager;
    using com.puzzle.minigame.tools;

    /// <summary>
    /// 用户数据
    /// Gold, chapter progress, the pet, skins and knife light worn, VIP and no-ads flags and the
    /// daily gift time. Saved, but for the VIP and no-ads flags (they come from the store alone),
    /// as MyUserDataBasic by UserDataLoaderByJson and, for chapter progress,
    /// as UserChapterData by UserChapterDataLoaderByJson (CSVTools.WriteFile writes both).
    /// Worn items are kept by ID and looked up in the item catalogue on each read, so they always
    /// are the catalogue's own objects.
    /// </summary>
    public class MyUserData : Model<MyUserData>
    {
        /// <summary>
        /// 每关最多星数
        /// </summary>
        public const int MAX_STAR_PER_CHAPTER = 3;

        private const int NONE_ID = -1;

        #region 数据

        private int _gold;
        private int _characterID = NONE_ID;
        private int _knifeLightID = NONE_ID;
        /// <summary>
        /// Null until user data is loaded (or a skin is first equipped).
        /// </summary>
        private List<int> _equippingSkinIDs;
        private UserChapterData _userChapterData;

        #endregion

        #region 金币

        /// <summary>
        /// 金币数量; changed only through AddGold and ReleaseGold.
        /// </summary>
        public int Gold
        {
            get { return _gold; }
        }

        /// <summary>
        /// 增加金币. The gain is reported to statistics only when args are given (IAP coins are
        /// reported by Purchase itself), and text, when given, shows the new balance.
        /// </summary>
        public void AddGold(int value, CoinGetArgs args = null, Text text = null)
        {
            if (value <= 0)
            {
                return;
            }
            _gold += value;
            if (args != null)
            {
                StatisticsTools.instance.OnGetCoin(args);
            }
            if (text != null)
            {
                text.text = _gold.ToString();
            }
        }

        /// <summary>
        /// 消费金币. Spends only what the balance covers: with too little gold nothing changes and
        /// false is returned.
        /// </summary>
        public bool ReleaseGold(int cost, CoinPainForArgs args, Text text)
        {
            if (cost < 0 || cost > _gold)
            {
                return false;
            }
            _gold -= cost;
            if (args != null)
            {
                Debug.Log("[MyUserData] spent " + args.cost + " gold for " + args.painFor + " " + args.painForParam);
            }
            if (text != null)
            {
                text.text = _gold.ToString();
            }
            return true;
        }

        #endregion

        #region 关卡

        /// <summary>
        /// 当前游戏关卡索引 (0 based)
        /// </summary>
        public int UserNowChapterIndex { get; set; }

        /// <summary>
        /// 通关的最远关卡索引, -1 before any win.
        /// </summary>
        public int UserGoChapterIndex { get; set; } = -1;

        /// <summary>
        /// 当前关卡所在页
        /// </summary>
        public int UserNowPageIndex
        {
            get { return Utils.ChapterIndex2PageIndex(UserNowChapterIndex); }
        }

        /// <summary>
        /// 一页的最多星数
        /// </summary>
        public int GetPageMaxStar
        {
            get { return CSVTools.CHAPTER_PER_PAGE * MAX_STAR_PER_CHAPTER; }
        }

        /// <summary>
        /// 关卡的最佳星数
        /// </summary>
        public int GetUserStars(int chapterIndex)
        {
            return GetUserChapterData().GetStars(chapterIndex);
        }

        /// <summary>
        /// 一页所有关卡的最佳星数之和
        /// </summary>
        public int GetUserStarsInPage(int pageIndex)
        {
            int sum = 0;
            for (int i = 0; i < CSVTools.CHAPTER_PER_PAGE; i++)
            {
                sum += GetUserStars(Utils.PageIndex2Chapter(pageIndex, i));
            }
            return sum;
        }

        /// <summary>
        /// 记录当前关卡的星数，保留最好成绩，返回保存的星数
        /// </summary>
        public int UpdateStar(int stars)
        {
            stars = Mathf.Clamp(stars, 0, MAX_STAR_PER_CHAPTER);
            return GetUserChapterData().UpdateStars(UserNowChapterIndex, stars);
        }

        public UserChapterData GetUserChapterData()
        {
            if (_userChapterData == null)
            {
                _userChapterData = new UserChapterData();
            }
            return _userChapterData;
        }

        /// <summary>
        /// 使用读取的关卡数据, null builds fresh progress.
        /// </summary>
        public void UserChapterDataInit(UserChapterData data)
        {
            _userChapterData = data ?? new UserChapterData();
        }

        #endregion

        #region 角色 皮肤 刀光

        /// <summary>
        /// 当前宠物; the catalogue's default pet when none is chosen or the chosen one is gone.
        /// </summary>
        public CharacterData Character
        {
            get { return FindItem(_characterID) as CharacterData ?? BasicGameItemsData.GetDefault<CharacterData>(GameItemClassType.Character); }
            set { _characterID = value == null ? NONE_ID : value.ID; }
        }

        /// <summary>
        /// 当前刀光; the catalogue's default knife light when none is chosen, null when the
        /// catalogue has none (the knife effect then uses its built-in default).
        /// </summary>
        public KnifeLightData KnifeLight
        {
            get { return FindItem(_knifeLightID) as KnifeLightData ?? BasicGameItemsData.GetDefault<KnifeLightData>(GameItemClassType.KnifeLight); }
            set { _knifeLightID = value == null ? NONE_ID : value.ID; }
        }

        /// <summary>
        /// 穿戴中的皮肤 (slot -> skin), null before user data is loaded. A fresh dictionary is built
        /// on each read, so callers may equip while walking it.
        /// </summary>
        public Dictionary<SkinSlot, SkinData> EquippingSkins
        {
            get
            {
                if (_equippingSkinIDs == null)
                {
                    return null;
                }
                var skins = new Dictionary<SkinSlot, SkinData>();
                foreach (var id in _equippingSkinIDs)
                {
                    var skin = FindItem(id) as SkinData;
                    if (skin != null && skin.wear != null)
                    {
                        skins[skin.wear.slot] = skin;
                    }
                }
                return skins;
            }
        }

        /// <summary>
        /// 切换宠物; IDs that are not owned pets are ignored.
        /// </summary>
        public void ChangeCharacter(int id)
        {
            var data = GetBag(id) as CharacterData;
            if (data != null)
            {
                Character = data;
            }
        }

        /// <summary>
        /// 穿戴皮肤, replacing the skin worn in the same slot. IDs that are not owned skins with a
        /// slot are ignored.
        /// </summary>
        public void EquipSkin(int id)
        {
            if (_equippingSkinIDs == null)
            {
                _equippingSkinIDs = new List<int>();
            }
            var skin = GetBag(id) as SkinData;
            if (skin == null || skin.wear == null)
            {
                return;
            }
            SkinSlot slot = skin.wear.slot;
            _equippingSkinIDs.RemoveAll(x =>
            {
                var worn = FindItem(x) as SkinData;
                return worn == null || worn.wear == null || worn.wear.slot == slot;
            });
            _equippingSkinIDs.Add(id);
        }

        /// <summary>
        /// 脱下皮肤
        /// </summary>
        public void UnEquipSkin(int id)
        {
            if (_equippingSkinIDs == null)
            {
                return;
            }
            _equippingSkinIDs.RemoveAll(x => x == id);
        }

        /// <summary>
        /// 是否正在使用: the current pet, the current knife light or a worn skin.
        /// </summary>
        public bool IsEquipping(BasicGameItemsData data)
        {
            if (data == null)
            {
                return false;
            }
            switch (data.Type)
            {
                case GameItemClassType.Character:
                    return Character == data;
                case GameItemClassType.KnifeLight:
                    return KnifeLight == data;
                case GameItemClassType.Dress:
                    return _equippingSkinIDs != null && _equippingSkinIDs.Contains(data.ID);
            }
            return false;
        }

        #endregion

        #region 物品

        /// <summary>
        /// 背包中的物品, null when the item is not owned.
        /// </summary>
        public BasicGameItemsData GetBag(int id)
        {
            var data = FindItem(id);
            return InBag(data) ? data : null;
        }

        /// <summary>
        /// 是否拥有
        /// </summary>
        public bool InBag(BasicGameItemsData data)
        {
            return data != null && data.state != null && data.state.itemNumber > 0;
        }

        /// <summary>
        /// 获得物品. countDown -1 gives the item for good, otherwise for that many seconds from now.
        /// </summary>
        public void AddItem(ItemGetArgs args)
        {
            if (args == null || args.itemData == null || args.number <= 0)
            {
                return;
            }
            var data = args.itemData;
            if (data.state == null)
            {
                data.state = new PlayerGameItemState();
            }
            var state = data.state;
            state.itemID = data.ID;
            state.itemNumber += args.number;
            state.getTime = Utils.GetNowTimeStamp();
            state.countDown = args.countDown;
            Debug.Log("[MyUserData] got item " + data.ID + " x" + args.number + " (" + args.itemType + ") from "
                      + args.fromType + " in " + args.getView);
        }

        /// <summary>
        /// 检查限时物品: an owned item whose time limit has run out is taken away and, if in use,
        /// taken off (the pet and knife light fall back to the defaults).
        /// </summary>
        public void CheckItemsVisible()
        {
            int now = Utils.GetNowTimeStamp();
            foreach (var item in Utils.GetItems())
            {
                var state = item.state;
                if (state == null || state.itemNumber <= 0 || state.countDown == -1)
                {
                    continue;
                }
                if (now - state.getTime < state.countDown)
                {
                    continue;
                }
                TakeAway(item);
            }
        }

        #endregion

        #region VIP 去广告 每日礼物

        /// <summary>
        /// 是否为订阅VIP
        /// </summary>
        public bool IsVip { get; private set; }

        /// <summary>
        /// 改变VIP状态: subscribing grants every VIP item for as long as it lasts, and ending it
        /// takes them away.
        /// </summary>
        public void ChangeVipState(bool vip)
        {
            IsVip = vip;
            foreach (var item in Utils.GetItems())
            {
                if (item.itemJurisdiction != ItemJurisdictionBelone.VIP)
                {
                    continue;
                }
                if (vip)
                {
                    if (item.state == null)
                    {
                        item.state = new PlayerGameItemState();
                    }
                    item.state.itemID = item.ID;
                    item.state.itemNumber = Mathf.Max(1, item.state.itemNumber);
                    item.state.getTime = Utils.GetNowTimeStamp();
                    item.state.countDown = -1;
                }
                else if (InBag(item))
                {
                    TakeAway(item);
                }
            }
        }

        /// <summary>
        /// 是否购买了去广告
        /// </summary>
        public bool IsRemoveAD { get; set; }

        /// <summary>
        /// 上次领取每日金币的时间戳 (Unix seconds)
        /// </summary>
        public int LastGetDailyGiftCoinTimeStamp { get; set; }

        #endregion

        #region 存档

        /// <summary>
        /// 没有可读存档时的默认值
        /// </summary>
        public void InitByDefault()
        {
            Init(new MyUserDataBasic());
        }

        /// <summary>
        /// 从存档数据恢复, null gives the defaults.
        /// </summary>
        public void Init(MyUserDataBasic data)
        {
            if (data == null)
            {
                data = new MyUserDataBasic();
            }
            _gold = data.gold;
            UserNowChapterIndex = data.userNowChapterIndex;
            UserGoChapterIndex = data.userGoChapterIndex;
            _characterID = data.characterID;
            _knifeLightID = data.knifeLightID;
            _equippingSkinIDs = new List<int>(data.equippingSkinIDs ?? new List<int>());
            LastGetDailyGiftCoinTimeStamp = data.lastGetDailyGiftCoinTimeStamp;
        }

        /// <summary>
        /// 存档数据
        /// </summary>
        public MyUserDataBasic GetData()
        {
            return new MyUserDataBasic
            {
                gold = _gold,
                userNowChapterIndex = UserNowChapterIndex,
                userGoChapterIndex = UserGoChapterIndex,
                characterID = _characterID,
                knifeLightID = _knifeLightID,
                equippingSkinIDs = _equippingSkinIDs == null ? new List<int>() : new List<int>(_equippingSkinIDs),
                lastGetDailyGiftCoinTimeStamp = LastGetDailyGiftCoinTimeStamp,
            };
        }

        #endregion

        private static BasicGameItemsData FindItem(int id)
        {
            if (id == NONE_ID)
            {
                return null;
            }
            return Utils.GetItems().FirstOrDefault(x => x.ID == id);
        }

        /// <summary>
        /// Clears an item's ownership and takes it off if it is in use.
        /// </summary>
        private void TakeAway(BasicGameItemsData item)
        {
            // Changed in place: the saved item list holds these same state objects.
            item.state.itemID = item.ID;
            item.state.itemNumber = 0;
            item.state.getTime = 0;
            item.state.countDown = -1;
            if (item.ID == _characterID)
            {
                _characterID = NONE_ID;
            }
            if (item.ID == _knifeLightID)
            {
                _knifeLightID = NONE_ID;
            }
            UnEquipSkin(item.ID);
        }
    }
}
