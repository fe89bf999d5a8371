/*
 * Builds the editor's item palette. Each manager covers one item type: it loads that type's
 * prefabs from a Resources folder, creates one button per prefab, and a click places a configured
 * copy in the scene. Managers register by type in a static map on Awake and leave it on destroy,
 * which lets Get reach the palette for a type. Select steps a shared index through every item in
 * the scene, wrapping at both ends.
 */
using static ChapterConfig.GameItemConfig;
using ChapterConfig;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//整个关卡创建工具
public class GameItemManager : MonoBehaviour
{
    public string defaultLayerName = "UI";
    public GameObject btnPrefab;
    public static int curSelectIndex = -1;
    public string resourceLoadPath;
    public GameItemConfig.ItemType type;

    public const int DEFAULT_ORDER_LAYER = -5;

    GameObject[] resources;
    /// <summary>
    /// Shared by all managers and created by the first Awake; a second manager of the same type is
    /// logged and not registered.
    /// </summary>
    static Dictionary<GameItemConfig.ItemType, GameItemManager> allActiveManager;

    public static GameItemManager Get(GameItemConfig.ItemType type)
    {
        if (allActiveManager.ContainsKey(type))
        {
            return allActiveManager[type];
        }
        else
        {
            Debug.LogError("Not Find Manager type of " + type);
            return null;
        }
    }

    private void Awake()
    {
        if (allActiveManager == null)
        {
            allActiveManager = new Dictionary<GameItemConfig.ItemType, GameItemManager>();
        }
        Debug.Log("Manager Awake" + type);
        if (!allActiveManager.ContainsKey(type))
        {
            Debug.Log("Manager Add Type" + type);
            allActiveManager.Add(type, this);
        }
        else
        {
            Debug.LogError("game item manager already has a manager type of " + type);
        }

    }
    private void OnDestroy()
    {
        // Only the registered manager frees its type's slot.
        if (allActiveManager.ContainsKey(this.type) && allActiveManager[this.type] == this)
            allActiveManager.Remove(this.type);
    }
    void Start()
    {
        if (this.type == GameItemConfig.ItemType.Player)
        {
            resources = new GameObject[1];
            // The Player palette holds only the prefab named Cat from the folder, while every
            // other type takes every GameObject in it.
            resources[0] = Resources.Load<GameObject>(resourceLoadPath + "/Cat");
        }
        else
        {
            resources = Resources.LoadAll<GameObject>(resourceLoadPath);
        }
        this.CreateBtn();
    }
    public static void Select(bool right)
    {
        if (right)
        {
            // The index moves first and then wraps. With 3 items, stepping right from 2 gives 3,
            // which wraps to 0; stepping left from 0 gives -1, which wraps to 2. With no items,
            // nothing is selected.
            curSelectIndex++;
        }
        else
        {
            curSelectIndex--;
        }
        int index = curSelectIndex;
        GameItemOperation[] items = GameObject.FindObjectsOfType<GameItemOperation>();
        if (index >= items.Length)
        {
            index = 0;
            curSelectIndex = 0;
        }
        if (index < 0)
        {
            index = items.Length - 1;
            curSelectIndex = items.Length - 1;
        }
        if (index < items.Length && index >= 0)
        {
            items[index].Select();
        }
    }

    private void CreateBtn()
    {
        for (int i = 0, length = resources.Length; i < length; ++i)
        {
            GameObject btn = Instantiate(btnPrefab);
            btn.transform.SetParent(transform);
            btn.transform.position = Vector3.zero;
            btn.transform.localScale = Vector3.one;
            Button comp = btn.GetComponent<Button>();
            // Copying i into a local gives each click handler its own prefab index.
            int index = i;
            comp.onClick.AddListener(() => { CreateItem(resources[index]); });

            Sprite sp = Resources.Load<Sprite>("levelEditor/Texture/" + resources[index].name);
            // A prefab without a SpriteRenderer keeps the button's default image. Otherwise a
            // matching texture under levelEditor/Texture is preferred over the prefab's own
            // sprite.
            if (resources[index].GetComponent<SpriteRenderer>() == null)
            {
                continue;
            }
            comp.GetComponent<Image>().sprite = sp != null ? sp : resources[index].GetComponent<SpriteRenderer>().sprite;
        }
    }
    public void CreateItem(GameObject go)
    {
        GameObject newItem = Instantiate(go);
        // The name is trimmed on the source object itself, and the trimmed name then goes to the
        // new item and its info.
        if (go.name.Contains("(Clone)"))
        {
            go.name = go.name.Replace("(Clone)", "");
            Debug.LogError("Trim End " + go.name);
        }
        newItem.name = go.name;
        GameItemOperation operation = newItem.GetComponent<GameItemOperation>();
        if (operation == null)
        {
            operation = newItem.AddComponent<GameItemOperation>();
        }

        // Removes gameplay behaviours the editor does not run, so the placed copy carries only
        // editing logic.
        operation.DestroyNoNeedCompInEditor();

        operation.itemInfo.itemName = go.name;
        operation.itemInfo.type = type;
        operation.itemInfo.layerName = defaultLayerName;
        operation.itemInfo.sortInLayer = DEFAULT_ORDER_LAYER;

        // Joint parents sort at -4, one above the default -5, so they draw over other newly placed
        // items.
        if (type == GameItemConfig.ItemType.JointParent)
        {
            operation.itemInfo.sortInLayer = operation.itemInfo.sortInLayer + 1;
        }

        if (type == GameItemConfig.ItemType.Player)
        {
            newItem.name = "Cat";
            operation.itemInfo.itemName = "Cat";
        }
        // Applies the sorting, then selects the item so the info panel shows it at once.
        operation.SetLayer(operation.itemInfo.sortInLayer, defaultLayerName);
        operation.Select();
    }
}
