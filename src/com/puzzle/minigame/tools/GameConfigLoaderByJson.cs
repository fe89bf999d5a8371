/*
 * Moves GameSetting between JSON and memory. Loaded text goes to GameSetting.InitConfig, and a
 * failed load calls InitConfig with no data. Saving serializes the Model<GameSetting> instance.
 */
namespace com.puzzle.minigame.tools
{
    using UnityEngine;
    using com.puzzle.minigame.framework.models;
    using com.puzzle.minigame.model;

    /// <summary>
    /// 游戏配置GameConfig数据从json文本到内存中的转换加载
    /// </summary>
    public class GameConfigLoaderByJson : IJsonLoader
    {
        protected override string originFilePath
        {
            get
            {
                // The file name is the full type name of GameSetting plus .json, so renaming or
                // moving the type changes the file that is read and written.
                return Application.streamingAssetsPath + "/" + typeof(GameSetting) + ".json";
            }
        }

        protected override string localFilePath
        {
            get
            {
                return Application.persistentDataPath + "/" + typeof(GameSetting) + ".json";
            }
        }
        protected override void OnLoadFail()
        {
            GameSetting.InitConfig();
        }
        protected override void JsonData2Object(string jsonTxt)
        {
            GameSetting.InitConfig(JsonTools.Deserialize<GameSetting>(jsonTxt));
        }

        protected override string Object2JsonData()
        {
            return JsonTools.Serialize(Model<GameSetting>.Instance);
        }
    }
}
