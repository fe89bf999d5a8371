/*
 * Knife-light item data whose prefab and icon are loaded from Resources by resourcesName.
 * LoadPrefab falls back to LoadDefault when the argument is not a KnifeLightData, while LoadIcon
 * returns null in that case. An icon texture is wrapped in a sprite pivoted at its centre.
 */
using System;
using UnityEngine;
using com.puzzle.minigame.tools;
using com.puzzle.minigame.model;
using com.puzzle.minigame.framework.models;

namespace GameItem
{
    [Serializable]
    public class KnifeLightData : BasicGameItemsData
    {
        public KnifeLightData() { }
        public override GameItemClassType Type { get => GameItemClassType.KnifeLight; }
        public static UnityEngine.GameObject LoadDefault()
        {
            string path = "animator/UI/knifeLight/icon/";
            // The fallback name is "Effects_Knife_0", taken from the icon folder.
            string defaultKnifelight = "Effects_Knife_" + 0;
            return Resources.Load(path + defaultKnifelight) as UnityEngine.GameObject;
        }
        public static GameObject LoadPrefab(BasicGameItemsData basicData)
        {
            var data = basicData as KnifeLightData;
            if (data == null)
                return LoadDefault();
            
            string path = "effects/Prefabs/Knife/";
            return Resources.Load(path + data.resourcesName) as GameObject;
        }
        public static Sprite LoadIcon(BasicGameItemsData basicData)
        {
            var data = basicData as KnifeLightData;
            if (data == null)
                return null;
            
            // For example, resourcesName "K1" loads "animator/UI/knifeLight/icon/K1-icon". A
            // missing texture yields a null sprite.
            string loadPath = "animator/UI/knifeLight/icon/" + basicData.resourcesName + "-icon";
            var icon = (Texture2D)Resources.Load(loadPath);
            Sprite s = null;
            if (null != icon)
                s = Sprite.Create(icon, new Rect(0, 0, icon.width, icon.height), new Vector2(0.5f, 0.5f));

            return s;
        }
    }
}
