/*
 * Defines the shared base for wearable game items: an ID, display name and introduction excluded
 * from serialization, a prefab resource name, a jurisdiction value, a runtime state object, and an
 * abstract Type that each subclass fixes. GetDefault finds a fixed built-in item in the collection
 * returned by Utils.GetItems and casts it to the requested type.
 */
using System;
using System.Linq;
using UnityEngine;
namespace GameItem
{
    /// <summary>
    /// 获取途径
    /// </summary>
    public enum GetChannel
    {
        Shop,       // 商城
        Ark,        // 方舟
    }
    /// <summary>
    /// 游戏可穿搭物品基础数据
    /// </summary>
    public abstract class BasicGameItemsData
    {
        /// <summary>
        /// 物品唯一Id
        /// </summary>
        public int ID;
        /// <summary>
        /// 物品名称
        /// </summary>
        [NonSerialized]
        public string Name;//  名称
        [NonSerialized]
        public string Introduce;   // 道具介绍
        public string resourcesName;    // 预制件资源名称(prefab)
        public ItemJurisdictionBelone itemJurisdiction;  // 道具权限
        public abstract GameItemClassType Type { get; }
        [NonSerialized]
        public PlayerGameItemState state = new PlayerGameItemState();
        protected BasicGameItemsData() { }
        /// <summary>
        /// Character searches for ID 20000 and KnifeLight for ID 30000. Dress and any other type
        /// fall through to default(T), which is null. If T does not match the found class, the `as
        /// T` cast also yields null.
        /// </summary>
        public static T GetDefault<T>(GameItemClassType type) where T : BasicGameItemsData
        {
            switch (type)
            {
                case GameItemClassType.Character:
                    var character = Utils.GetItems().FirstOrDefault(x => x.ID == 20000) as CharacterData;
                    if (character != null)
                        return character as T;
                    break;
                case GameItemClassType.Dress:
                    break;
                case GameItemClassType.KnifeLight:
                    var knifeLight = Utils.GetItems().FirstOrDefault(x => x.ID == 30000) as KnifeLightData;
                    if (knifeLight != null)
                        return knifeLight as T;
                    break;
            }
            return default(T);
        }
    }
}
