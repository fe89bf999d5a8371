/*
* \file Configs.cs
* \brief 游戏全局设置
*/

using UnityEngine;
using ConfigSettings;

public class Configs : MonoBehaviour
{
    /// <summary>
    /// 创建类型:重复多个config实例
    /// </summary>
    public enum CreateType
    {
        CreateNew,                  //最新的覆盖以前的配置
        SaveOld                     //保留第一个Config
    }

    /// <summary>
    /// 是否处于打包编辑状态中,在该状态中进行的Editor工具操作，不会增加对应的Title和Next统计。
    ///      主要统计Title界面下的UnlockTo，Title似乎没有用到
    /// </summary>
    public static bool EDITOR_MODEL = false;
    /// <summary>
    /// 金币作弊模式
    /// 作弊模式下增加一些作弊选项
    /// </summary>
    public static bool CHEAT_MODEL = false;

    /// <summary>
    /// 广告配置
    /// </summary>
    [Header("广告设置")]
    public AdSetting adSetting;

    /// <summary>
    /// 商店配置
    /// </summary>
    [Header("商店设置")]
    public ShopSetting shopSetting;

    /// <summary>
    /// 游戏设置
    /// </summary>
    [Header("游戏设置")]
    public GameConfig gameSetting;

    /// <summary>
    /// 游戏物品
    /// </summary>
    [Header("游戏物品数据")]
    public GameItemDataBase gameItems;

    /// <summary>
    /// 游戏配置配置中的版本,改变玩家游戏配置的版本
    /// 该版本同时也称  code_version
    /// </summary>
    [Header("版本号")]
    [SerializeField]
    [Tooltip("版本号")]
    string version;
    /// <summary>
    /// 各种获取静态方法，适配现有代码
    /// </summary>
    public static Configs instance { get; private set; }

    CreateType createType = CreateType.SaveOld;

    /// <summary>
    /// 初始化config
    /// </summary>
    /// <returns>是否进行初始化</returns>
    bool Init()
    {
        switch (createType)
        {
            case CreateType.CreateNew:
                {
                    //确保只有一个实例
                    Configs[] config = GameObject.FindObjectsOfType<Configs>();
                    for (int i = 0; i < config.Length; ++i)
                    {
                        if (config[i] == this) continue;

                        Debug.LogError("[Config] 删除重复的Config组件:" + config[i].gameObject.name);
                        // DestroyImmediate removes the whole GameObject, including any other
                        // components on it, not just the duplicate Configs.
                        DestroyImmediate(config[i].gameObject);
                    }
                }
                break;
            case CreateType.SaveOld:
                {
                    //已经获得一个Config实例后，直接返回false
                    if (instance != null)
                    {
                        return false;
                    }
                }
                break;
        }
        return true;
    }

    /// <summary>
    /// 场景Main 第一步调用该方法
    /// </summary>
    public static void InitConfig()
    {
        //从库中获取已有的，或者从资源实例化新的Config组件
        Configs config = GameObject.FindObjectOfType<Configs>();
        // Only the first prefab found under prefabs/config is instantiated; if the folder is
        // empty, nothing is created and instance stays null.
        if (null == config)
        {
            GameObject[] configGo = Resources.LoadAll<GameObject>("prefabs/config");
            if (configGo.Length > 0)
            {
                GameObject configObject = GameObject.Instantiate(configGo[0]);
                config = configObject.GetComponent<Configs>();
            }
        }
        // 运行时加载Config
        if (null != config)
        {
            // An existing scene object is preferred over the resource, so a Configs placed in the
            // scene overrides the prefab.
            config.InitInScene();
        }
    }

    /// <summary>
    /// 场景初始化后，继续初始化自己
    /// </summary>
    void InitInScene()
    {
        // Init only returns false under SaveOld when an instance already exists, so the else
        // branch always has a non-null instance to compare against.
        if (Init())
        {
            // The accepted instance survives scene loads; later scenes that contain their own
            // Configs get removed by the branch below.
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (gameObject != instance.gameObject)
        {
            // Immediate destruction keeps the duplicate from running any further callbacks in this
            // frame.
            DestroyImmediate(gameObject);
        }
    }

    void OnDestroy()
    {
        // Only the live Configs clears the instance; a destroyed duplicate leaves it.
        if (instance == this)
            instance = null;
    }

    public string GetVersion
    {
        get { return version; }
    }
    /// <summary>
    /// 特定用途的路径，放在这里方便外部调用。
    /// chapterFoldPath   Test用，未使用
    /// userStreamingFoldPath 读取UserOrigin热更文件
    /// runtimeConfigPath SettlementData(关卡设置) 和 分离出来的各个Setting.
    /// </summary>
    #region 静态成员
    static public string chapterFoldPath = "/levelConfig";
    static public string userStreamingFoldPath = "/userOrigin";
    static public string runtimeConfigPath = "/runtimeConfig";
    #endregion
}
