/*
 * Skin item data paired with SkinWearInfo, which records how a skin part's sprite is worn: slot
 * type, local position, Z angle and scale. All of these are marked as data-contract members.
 * GameItemDataBase.Init fills wear by matching spriteName to resourcesName. CheckSlot filters
 * items by slot, and LoadIcon builds a sprite from "animator/UI/skin/<resourcesName>".
 */
using System;
using System.Runtime.Serialization;
using System.IO;
using UnityEngine;
using com.puzzle.minigame.model;
using com.puzzle.minigame.tools;

namespace GameItem
{
    /// <summary>
    /// 角色皮肤的穿搭数据
    /// </summary>
    [Serializable]
    public class SkinData : BasicGameItemsData
    {
        // 皮肤穿搭对应的部件
        public SkinWearInfo wear;
        public override GameItemClassType Type { get => GameItemClassType.Dress; }
        // 检查是否满足过滤信息
        public static bool CheckSlot(BasicGameItemsData data, SkinSlot[] slot)
        {
            if (data == null)
                return false;

            var dataSkin = data as SkinData;
            if (dataSkin == null)
                return false;

            if (dataSkin.wear == null)
                return false;

            foreach (var item in slot)
                if (dataSkin.wear.slot == item)
                    return true;

            return false;
        }
        public static Sprite LoadIcon(BasicGameItemsData basicData)
        {
            var data = basicData as SkinData;
            if (data == null)
                return null;

            // The texture is looked up by the bare resource name. If it is absent, null is
            // returned instead of a sprite.
            string loadPath = "animator/UI/skin/" + basicData.resourcesName;

            var icon = (Texture2D)Resources.Load(loadPath);
            Sprite s = null;
            if (null != icon)
                s = Sprite.Create(icon, new Rect(0, 0, icon.width, icon.height), new Vector2(0.5f, 0.5f));
            return s;
        }
    }

    /// <summary>
    /// 穿搭皮肤的数据信息 - 需要可序列化数据
    /// </summary>
    [DataContract]
    public class SkinWearInfo
    {
        /// <summary>
        /// This path is built once, when the class is first used, from the streaming assets folder.
        /// </summary>
        public static string fileFullPath = Application.streamingAssetsPath + "/SkinWear.json";
        [DataMember]
        public string spriteName { set; get; }
        // 类型
        [DataMember]
        public int type;
        /// <summary>
        /// slot reinterprets the serialized int type as a SkinSlot, so only type is stored.
        /// </summary>
        public SkinSlot slot { get => (SkinSlot)type; }
        // 位置
        [DataMember]
        public float localPosX { set; get; }
        [DataMember]
        public float localPosY { set; get; }
        // 角度
        [DataMember]
        public float AngleZ { set; get; }
        // 缩放
        [DataMember]
        public float localScaleX { set; get; }
        [DataMember]
        public float localScaleY { set; get; }
    }
}
