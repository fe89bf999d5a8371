/*
 * Holds the game's ad, shop and game settings plus the purchasable product list as one persistent
 * scene object. InitConfig finds a Configs in the scene, or instantiates the first prefab under
 * Resources prefabs/config. It then, in order, registers that object as the static instance,
 * overwrites the settings with any copies stored in PlayerPrefs, fills product prices from the IAP
 * catalog and sets isReady. SaveConfig writes the three settings as encrypted JSON under the same
 * PlayerPrefs keys that InitByLocal reads back, so saved values win over Inspector values at the
 * next start.
 */
using System;
using System.Linq;
using System.Text;
using ConfigSettings;
using UnityEngine;
using UnityEngine.Purchasing;
using Object = System.Object;

namespace ConfigSettings
{
    public class Configs : MonoBehaviour
    {
        /// <summary>
        /// Chooses how CreateInstance treats other Configs objects: remove them all, or keep the
        /// first registered instance and reject later ones.
        /// </summary>
        public enum CreateType
        {
            CreateNew = 0,      //删除已有contain配置
            SaveOld = 1         //保留已有contain配置
        }

        public static string chapterFoldPath = "/levelConfig";
        public static string userStreamingFoldPath = "/userOrigin";
        public static string runtimeConfigPath = "/runtimeConfig";
        public bool isReady = false;
        public static bool EDITOR_MODEL;
        public static bool CHEAT_MODEL;

        [Header("广告设置")] public AdSetting adSetting;

        [Header("商店设置")] public ShopSetting shopSetting;

        [Header("游戏设置")] public GameConfig gameSetting;

        [Header("游戏物品数据")] public GameItemDataBase gameItems;

        [Header("商品数据")]
        [Tooltip("订阅的商品ID")]
        [SerializeField]
        public ProductInfoSetting[] Products;

        [Header("版本号")]
        [SerializeField]
        [Tooltip("版本号")]
        private string version;

        public static Configs instance { get; private set; }

        /// <summary>
        /// Private and without SerializeField, so the Inspector cannot change it and SaveOld
        /// applies unless code assigns another value.
        /// </summary>
        private CreateType createType = CreateType.SaveOld;

        /// <summary>
        /// Returns whether this object may become the instance. CreateNew returns true after
        /// destroying every other Configs GameObject; SaveOld returns false once an instance is
        /// registered.
        /// </summary>
        private bool CreateInstance()
        {
            switch (createType)
            {
                case CreateType.CreateNew:
                    var others = FindObjectsOfType<Configs>();
                    foreach (var other in others)
                    {
                        if (other == this)
                        {
                            continue;
                        }
                        // Logged before the object goes, as a destroyed one can no longer be read.
                        Debug.LogError("[Config] 删除重复的Config组件:" + other.gameObject.name);
                        DestroyImmediate(other.gameObject);
                    }
                    break;
                case CreateType.SaveOld:
                    if (instance != null)
                    {
                        return false;
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// If no Configs exists and no prefab is found, nothing is initialised.
        /// </summary>
        public static void InitConfig()
        {
            var config = FindObjectOfType<Configs>();

            if (null == config)
            {
                GameObject[] gos = Resources.LoadAll<GameObject>("prefabs/config");
                if (gos.Length > 0)
                {
                    GameObject configObject = Instantiate(gos[0]);
                    config = configObject.GetComponent<Configs>();
                }
            }

            if (null != config)
            {
                config.InitInstance();
                config.InitByLocal();
                config.InitProduct();
                // Set last, so it turns true only after local settings and prices are in place.
                config.isReady = true;
            }
        }

        /// <summary>
        /// Each setting is serialised to JSON, encrypted and stored under its own key;
        /// PlayerPrefs.Save then flushes all three to disk.
        /// </summary>
        public void SaveConfig()
        {
            var encryption = new com.puzzle.minigame.model.Encryption();
            var adSettingString = JsonTools.Serialize(adSetting);
            var shopSettingString = JsonTools.Serialize(shopSetting);
            var gameSettingString = JsonTools.Serialize(gameSetting);
            adSettingString = encryption.OnBtnEncryption(adSettingString);
            shopSettingString = encryption.OnBtnEncryption(shopSettingString);
            gameSettingString = encryption.OnBtnEncryption(gameSettingString);
            PlayerPrefs.SetString("Config_AD", adSettingString);
            PlayerPrefs.SetString("Config_SHOP", shopSettingString);
            PlayerPrefs.SetString("Config_GAME", gameSettingString);
            PlayerPrefs.Save();
        }

        private void InitByLocal()
        {
            var decrypt = new com.puzzle.minigame.model.Decrypt();
            var adSettingString = PlayerPrefs.GetString("Config_AD");
            var shopSettingString = PlayerPrefs.GetString("Config_SHOP");
            var gameSettingString = PlayerPrefs.GetString("Config_GAME");
            Debug.LogError(string.Format(" init by local step 1 {0},{1},{2}", adSettingString, shopSettingString, gameSettingString));
            adSettingString = decrypt.OnBtnDecrypt(adSettingString);
            shopSettingString = decrypt.OnBtnDecrypt(shopSettingString);
            gameSettingString = decrypt.OnBtnDecrypt(gameSettingString);
            Debug.LogError(string.Format(" init by local step 2 {0},{1},{2}", adSettingString, shopSettingString, gameSettingString));
            var localAdSetting = JsonTools.Deserialize<AdSetting>(adSettingString);
            var localShopSetting = JsonTools.Deserialize<ShopSetting>(shopSettingString);
            var localGameSetting = JsonTools.Deserialize<GameConfig>(gameSettingString);
            Debug.LogError(string.Format(" init by local step 3"));
            // A setting is replaced only when its stored copy deserialises to non-null, so a
            // missing or unreadable entry keeps the Inspector value.
            if(localAdSetting != null)
            {
                adSetting = localAdSetting;
            }
            if(localShopSetting != null)
            {
                shopSetting = localShopSetting;
            }
            if(localGameSetting != null)
            {
                gameSetting = localGameSetting;
            }   
        }

        private void InitProduct()
        {
            var productCatalog = ProductCatalog.LoadDefaultCatalog();
            if (productCatalog == null)
            {
                return;
            }
            if (productCatalog.allProducts == null)
            {
                return;
            }
            foreach (var productCatalogItem in productCatalog.allProducts)
            {
                // TrimStart removes any leading run of the characters u, s and $, not the exact
                // prefix, so both us$0.99 and $0.99 become 0.99.
                var cost = productCatalogItem.pricingTemplateID.TrimStart("us$".ToArray());
                // Every ProductInfoSetting with this ID gets the price; catalog items with no
                // matching setting change nothing.
                var productInfos = Products.Where(x => x.productID == productCatalogItem.id);
                foreach (var productInfo in productInfos)
                {
                    productInfo.Cost = cost;
                }
            }
        }

        private void InitInstance()
        {
            if (CreateInstance())
            {
                // Only the accepted object survives scene loads and has its settings' Init methods
                // called.
                DontDestroyOnLoad(gameObject);
                instance = this;
                shopSetting.Init();
                adSetting.Init();
                gameSetting.Init();
            }
            else if (gameObject != instance.gameObject)
            {
                // A rejected object on another GameObject removes itself, leaving the registered
                // instance in place.
                DestroyImmediate(gameObject);
            }
        }

        #region 销毁

        private void OnDestroy()
        {
            // Only the live Configs clears the static instance; a destroyed duplicate leaves it.
            if (instance == this)
                instance = null;
        }

        #endregion 销毁

        #region 商品数据

        /// <summary>
        /// Returns null when no ProductInfoSetting has this type; otherwise returns the store
        /// product for the first match's ID.
        /// </summary>
        public Product GetProduct(ProductType type)
        {
            var product = GetProductInfo(x => x.type == type);
            if (product != null)
            {
                return CodelessIAPStoreListener.Instance.GetProduct(product.productID);
            }
            return null;
        }

        /// <summary>
        /// Returns the first matching entry in Products, or null if none matches.
        /// </summary>
        public ProductInfoSetting GetProductInfo(Func<ProductInfoSetting, bool> check)
        {
            return Products.FirstOrDefault(check);
        }

        #endregion 商品数据

        #region Version configure

        public string GetVersion
        {
            get
            {
                return version;
            }
        }

        #endregion Version configure
    }
}
