/*
 * Moves the user's data between Model<MyUserData> and JSON. The shipped copy sits in the user
 * folder of StreamingAssets, and the save sits under persistentDataPath.
 */
namespace com.puzzle.minigame.tools
{
    using com.puzzle.minigame.framework.models;
    using com.puzzle.minigame.model;
    using UnityEngine;

    /// <summary>
    /// 用户数据
    /// 将Model<MyUserData>的数据 —> 输出json文本 << 读取json文本 <- model的值
    /// </summary>

    public class UserDataLoaderByJson : IJsonLoader
    {
        /// <summary>
        /// 初始数据文件地址
        /// </summary>
        protected override string originFilePath
        {
            get
            {
                // Both paths end in UserDataJson.json, so the shipped file and the save share one
                // name.
                return Application.streamingAssetsPath + ConfigSettings.Configs.userStreamingFoldPath + "/UserDataJson.json";
            }
        }

        /// <summary>
        /// 存档数据文件地址
        /// </summary>
        protected override string localFilePath
        {
            get
            {
                return Application.persistentDataPath + "/UserDataJson.json";
            }
        }

        /// <summary>
        /// 数据文件不存在或者读取异常的加载初始化默认值方法
        /// </summary>
        protected override void OnLoadFail()
        {
            Model<MyUserData>.Instance.InitByDefault();
        }

        /// <summary>
        /// 将json文本数据转换为对象data
        /// </summary>
        /// <param name="jsonTxt">json文本</param>
        protected override void JsonData2Object(string jsonTxt)
        {
            // Reads the text as MyUserDataBasic, not MyUserData, and Init fills the model from it.
            // Saving serializes GetData, so the two must keep the same fields for a save to load
            // back.
            var dataBase = JsonTools.Deserialize<MyUserDataBasic>(jsonTxt);
            Model<MyUserData>.Instance.Init(dataBase);
        }

        /// <summary>
        /// 将对象数据转换为json文本
        /// </summary>
        /// <returns>返回已转换的json文本，用于保存用户数据到文件</returns>
        protected override string Object2JsonData()
        {
            return JsonTools.Serialize(Model<MyUserData>.Instance.GetData());
        }
    }
}
