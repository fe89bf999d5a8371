/*
 * Loads and saves the user's chapter progress through Model<MyUserData>, using only the file under
 * persistentDataPath.
 */
using UnityEngine;
using UnityEngine.Networking;
namespace com.puzzle.minigame.tools
{
    using com.puzzle.minigame.framework.models;
    using com.puzzle.minigame.model;
    /// <summary>
    /// 包含用户关卡信息的UserData数据加载器。
    /// </summary>
    public class UserChapterDataLoaderByJson : IJsonLoader
    {
        protected override string originFilePath
        {
            get
            {
                // No shipped copy exists, so chapter progress comes from the local save or from
                // the failure path.
                return string.Empty;
            }
        }

        protected override string localFilePath
        {
            get
            {
                return Application.persistentDataPath + "/UserChapterData.json";
            }
        }

        protected override void OnLoadFail()
        {
            // A failed load passes null, leaving the model to decide the starting chapter data.
            Model<MyUserData>.Instance.UserChapterDataInit(null);
        }

        protected override void JsonData2Object(string jsonText)
        {
            Model<MyUserData>.Instance.UserChapterDataInit(JsonTools.Deserialize<UserChapterData>(jsonText));
        }

        protected override string Object2JsonData()
        {
            // Writes what GetUserChapterData returns, while loading reads the text as
            // UserChapterData.
            return JsonTools.Serialize(Model<MyUserData>.Instance.GetUserChapterData());
        }
    }
}
