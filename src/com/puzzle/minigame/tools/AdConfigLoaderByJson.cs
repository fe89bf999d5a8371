/*
 * Loads the ad privacy config from JSON into the static adConfig and hands the same object to the
 * privacy SDK's Configs.
 */
using com.privacy.sdk;
using UnityEngine;
using UnityEngine.Networking;

namespace com.puzzle.minigame.tools
{
    public class AdConfigLoaderByJson : IJsonLoader
    {
        protected override string originFilePath
        {
            get
            {
                // The shipped copy sits under the runtime config folder of StreamingAssets.
                return Application.streamingAssetsPath + ConfigSettings.Configs.runtimeConfigPath + "/ads-privacy.json";
            }
        }

        protected override string localFilePath
        {
            get
            {
                return Application.persistentDataPath + "/ads-privacy.json";
            }
        }


        public static AdConfig adConfig;

        protected override void JsonData2Object(string jsonText)
        {
            adConfig = JsonTools.Deserialize<AdConfig>(jsonText);
            com.privacy.sdk.Configs.adConfig = adConfig;
        }

        protected override string Object2JsonData()
        {
            // Nothing is serialized here; CSVTools.WriteFile does not save this loader.
            return string.Empty;
        }
    }
}
