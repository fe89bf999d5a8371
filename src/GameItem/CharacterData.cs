/*
 * Swaps the scene's current target for a new one and loads the player's character prefab from
 * Resources. ChangeTarget picks an asset name by the target type's index. ToggleTarget then
 * destroys the existing Fish and instantiates a generic enemy prefab with the Fish's position,
 * rotation, parent and scale. ChangeTarget dresses that object with a sprite for food or a child
 * character prefab for a character. LoadPrefab falls back to the default character when this one
 * is neither in the bag nor the default skin, and it caches the loaded prefab.
 */
using System;
using System.Linq;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.model;
using UnityEngine;

namespace GameItem
{
[Serializable]
public class CharacterData : BasicGameItemsData
{
    // 角色目标的模型模板(根据类型索引)
    public string[] targetResourcesNameList;
    public override GameItemClassType Type { get => GameItemClassType.Character; }
    // 默认皮肤
    public static string DefaultPlayerResourcesName = "Cat";
    // 切换物体
    private GameObject ToggleTarget(ChapterTargetType type)
    {
        // 生成角色
        var fish = UnityEngine.Object.FindObjectOfType<Fish>();
        var isFishtarget = fish != null;
        var fishObj = isFishtarget ? fish.gameObject : null;
        var pos = Vector2.zero;
        var rotation = Quaternion.identity;
        Transform parent = null;
        var scale = Vector2.one;
        // Without a Fish in the scene nothing is destroyed and null is returned, so ChangeTarget
        // also returns null.
        if (null == fishObj)
        {
            Debug.LogError("Not Find Fish");
            return null;
        }
        pos = fishObj.transform.position;
        rotation = fishObj.transform.rotation;
        parent = fishObj.transform.parent;
        scale = fishObj.transform.localScale;
        // 销毁鱼动物
        UnityEngine.Object.DestroyImmediate(fishObj);
        // 根据类型决定目标
        var typePath = string.Empty;
        // For any type other than Food or Character, typePath stays empty.
        switch (type)
        {
            case ChapterTargetType.Food:
                typePath = "fish";
                break;
            case ChapterTargetType.Character:
                typePath = "character";
                break;
        }
        var assetTarget = Resources.Load<GameObject>("prefabs/goods/Enemy/" + typePath);
        // By this point the Fish is already destroyed, so a failed load returns null with no
        // target left in the scene.
        if (null != assetTarget)
        {
            assetTarget = UnityEngine.Object.Instantiate(assetTarget, pos, rotation);
            // Scale is copied only when the Fish had a parent. Without one, the instance keeps the
            // prefab's own scale.
            if (null != parent)
            {
                assetTarget.transform.SetParent(parent);
                assetTarget.transform.localScale = scale;
            }
        }
        return assetTarget;
    }
    public GameObject ChangeTarget()
    {
        // The target type comes from the current CuttingGame view instance.
        return ChangeTarget(com.puzzle.minigame.framework.view.BaseView<com.puzzle.minigame.views.CuttingGame>.instance.GetTargetType);
    }
    public GameObject ChangeTarget(ChapterTargetType type)
    {
        var assetName = string.Empty;
        var targetIndex = (int)type;
        // The enum value indexes targetResourcesNameList; for example, a value of 1 needs at least
        // two entries. An index past the end returns null before the Fish is touched.
        if (targetIndex < targetResourcesNameList.Length)
            assetName = targetResourcesNameList[targetIndex];
        else
            return null;
        // 切换目标(根据类型切换)
        var go = ToggleTarget(type);
        if (null == go)
            return null;
        // Only index 0 gets the "T_" prefix, so an entry "Apple" at index 0 loads "goods/T_Apple".
        if (targetIndex == 0)
        {
            assetName = "T_" + assetName;
        }
        // 修改显示
        switch (type)
        {
            case ChapterTargetType.Food:
                var textFood = (Texture2D)Resources.Load("goods/" + assetName);
                if (null != textFood)
                {
                    var sprite = Sprite.Create(textFood, new Rect(0, 0, textFood.width, textFood.height), new Vector2(0.5f, 0.5f));
                    go.GetComponent<SpriteRenderer>().sprite = sprite;
                }
                break;
            case ChapterTargetType.Character:
                var prefabCharacter = Resources.Load<GameObject>("prefabs/character/" + assetName);
                if (null != prefabCharacter)
                {
                    var show = go.transform.Find("Show");

                    // Enumerating a Transform yields only its children, so this skip never fires;
                    // a copy is enumerated, as destroying a child shifts the rest.
                    foreach (Transform item in show.Cast<Transform>().ToArray())
                    {
                        if (item == show)
                            continue;
                        UnityEngine.Object.DestroyImmediate(item.gameObject);
                    }

                    // The new character is parented under Show, then reset to the local origin,
                    // unit scale and identity world rotation.
                    var player = UnityEngine.Object.Instantiate(prefabCharacter, show);
                    player.transform.localPosition = Vector3.zero;
                    player.transform.localScale = Vector3.one;
                    player.transform.rotation = Quaternion.identity;
                }
                break;
        }
        return go;
    }

    /// <summary>
    /// Loads "prefabs/goods/Player/&lt;resourcesName&gt;". The result is null if no GameObject
    /// exists at that path.
    /// </summary>
    public static GameObject LoadPrefab(CharacterData data)
    {
        //============================
        // 加载预制
        //============================
        return Resources.Load("prefabs/goods/Player/" + data.resourcesName) as GameObject;
    }
    
    /// <summary>
    /// This holds the prefab cached for this CharacterData object only.
    /// </summary>
    private GameObject instance;
    /// <summary>
    /// 这里是加载默认皮肤；
    /// </summary>
    /// <returns></returns>
    public GameObject LoadPrefab()
    {

            // 如果该角色没有在背包，而且是默认选项，那么就直接加载本体，否则通过逻辑加载
            if (!com.puzzle.minigame.framework.models.Model<com.puzzle.minigame.model.MyUserData>.Instance.InBag(this) && resourcesName != DefaultPlayerResourcesName)
            {
                // Delegates to the default character's own LoadPrefab, so the result is cached on
                // that object, not in this one's instance.
                var data = GameItem.BasicGameItemsData.GetDefault<GameItem.CharacterData>(GameItem.GameItemClassType.Character);
                if (data != null)
                    return data.LoadPrefab();
            }
            if (null == instance)
            {
                instance = LoadPrefab(this);
            }
            return instance;
        }
    
    /// <summary>
    /// The icon is the sprite on the SpriteRenderer of the prefab's "head" child.
    /// </summary>
    public static Sprite LoadIcon(BasicGameItemsData data)
    {
        var prefab = LoadPrefab(data as CharacterData);
        var head = prefab.transform.Find("head");
        return head.GetComponent<SpriteRenderer>().sprite;
    }
      
}
}
