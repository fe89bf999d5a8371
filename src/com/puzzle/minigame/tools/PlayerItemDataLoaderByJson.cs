/*
 * Loads and saves the player's item state through the game items held in ConfigSettings, using
 * only the file under persistentDataPath.
 */
using UnityEngine;
namespace com.puzzle.minigame.tools
{
    using com.puzzle.minigame.bases;
    using com.puzzle.minigame.model;
    using com.puzzle.minigame.framework.models;
    /// <summary>
    /// 用户游戏物品持有数据
    /// </summary>
    public class PlayerItemDataLoaderByJson : IJsonLoader
    {
        protected override string originFilePath
        {
            // An empty path: this data has no shipped copy.
            get { return string.Empty; }
        }

        protected override string localFilePath
        {
            get
            {
                return Application.persistentDataPath + "/PlayerGameItemData.json";
            }
        }

        /// <summary>
        /// Nothing happens on a failed load.
        /// </summary>
        protected override void OnLoadFail()
        {
        }

        protected override void JsonData2Object(string jsonTxt)
        {
            var item = JsonTools.Deserialize<PlayerGameItemStateDataBase>(jsonTxt);
            // The deserialized state goes straight to the game items; CSVTools calls
            // gameItems.Init only after this loader reports ready.
            ConfigSettings.Configs.instance.gameItems.OnLoadPlayerGameItemStateDataBase(item);
        }

        protected override string Object2JsonData()
        {
            return JsonTools.Serialize(ConfigSettings.Configs.instance.gameItems.GetPlayerGameState());
        }
    }
}
