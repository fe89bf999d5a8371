/*
 * Loads the statistics event config from JSON in the runtime config folder and stores it in
 * Configs.eventConfig; nothing is saved back.
 */
using com.puzzle.minigame.tools;
using UnityEngine;
using UnityEngine.Networking;

namespace com.puzzle.minigame.tools
{
    using com.privacy.sdk;

    public class StatisticsEventLoaderByJson : IJsonLoader
    {
        protected override string originFilePath
        {
            get
            {
                return Application.streamingAssetsPath + ConfigSettings.Configs.runtimeConfigPath + "/eventConfig.json";
            }
        }

        protected override string localFilePath
        {
            get
            {
                return Application.persistentDataPath + "/eventConfig.json";
            }
        }

        protected override void JsonData2Object(string jsonText)
        {
            // Each load replaces the whole event config.
            Configs.eventConfig = JsonTools.Deserialize<DataStatistics.StatisticsEvent>(jsonText);
        }

        protected override string Object2JsonData()
        {
            // Returns empty text; CSVTools.WriteFile does not save this loader.
            return string.Empty;
        }
    }
}
