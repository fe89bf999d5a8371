/*
 * Reads the skin wear list from SkinWear.json into the public wears field for other code to read;
 * it never writes the data back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace com.puzzle.minigame.tools
{
    using com.puzzle.minigame.framework.models;
    using com.puzzle.minigame.model;
    /// <summary>
    /// 皮肤数据加载器，主要用于获取皮肤的穿戴信息，获取我们存储于 SkinWear.json中的数据
    /// </summary>
    public class SkinWearLoader : IJsonLoader
    {
        /// <summary>
        /// 此皮肤穿戴信息的初始数据存储于StreamingAssets当中
        /// </summary>
        protected override string originFilePath
        {
            get
            {
                return Application.streamingAssetsPath + ConfigSettings.Configs.userStreamingFoldPath + "/SkinWear.json";
            }
        }

        protected override string localFilePath
        {
            get
            {
                return Application.persistentDataPath + "/SkinWear.json";
            }
        }

        /// <summary>
        /// Only JsonData2Object assigns this, so it stays null until a load succeeds.
        /// </summary>
        public List<GameItem.SkinWearInfo> wears;

        protected override void JsonData2Object(string jsonTxt)
        {

            this.wears = JsonTools.Deserialize<List<GameItem.SkinWearInfo>>(jsonTxt);

        }

        protected override string Object2JsonData()
        {
            // Returns empty text. CSVTools.WriteFile leaves this loader out, and in LoadData the
            // item data loader is made to wait on it.
            return String.Empty;
        }
    }
}
