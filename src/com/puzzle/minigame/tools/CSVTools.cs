/*
 * Central singleton for loading game data. Init registers one loader per Loader key. LoadData
 * starts every loader as its own coroutine, waits for the item data, initializes the game items,
 * then waits for the rest and sets isReady. WriteFile saves the four loaders that carry player
 * data, except in editor mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace com.puzzle.minigame.tools
{
    using com.puzzle.minigame.bases;


    public class CSVTools : MonoSingleton<CSVTools>
    {
        /// <summary>
        /// Static, and set to true only at the end of LoadData.
        /// </summary>
        public static bool isReady = false;
        public const int CHAPTER_PER_PAGE = 10;
        public enum Loader
        {
            GameConfig,
            WearDataLoader,
            ItemDataLoader,
            UserDataLoader,
            AdConfigLoader,
            StatisticsEventLoader,
            UserChapterDataLoader,
        }
        public Dictionary<CSVTools.Loader, ILoad> AllLoader;

        /// <summary>
        /// 当前进游戏之后有没有初始化过
        /// </summary>
        public bool firstEnterApp { get; private set; }

        public void OnFirstEnterAPP()
        {
            // A one-way flag: once set, it stays true for the life of this object.
            if(firstEnterApp)return;
            firstEnterApp = true;
        }

        public static int getTotalPageNumber
        {
            get
            {
                // Rounded up, so a partial last page counts: 25 chapters gives 3 pages, not 2.
                return (ChapterConfig.ChapterDataTools.totalChapterCount + CHAPTER_PER_PAGE - 1) / CHAPTER_PER_PAGE;
            }
        }

        public static int totalChapterCount
        {
            get
            {
                return ChapterConfig.ChapterDataTools.totalChapterCount;
            }
        }

        public T GetLoader<T>(Loader type) where T : ILoad
        {
            if (AllLoader.ContainsKey(type))
            {
                // Returns default when the key is missing or the loader is not a T; for example,
                // asking for SkinWearLoader under ItemDataLoader returns null.
                return AllLoader[type] is T ? (T)AllLoader[type] : default(T);
            }
            return default(T);
        }


        protected override void Init()
        {
            /// IJsonLoader只是Loader的基类
            AllLoader = new Dictionary<CSVTools.Loader, ILoad>();
            AllLoader.Add(Loader.GameConfig, new GameConfigLoaderByJson());
            AllLoader.Add(Loader.WearDataLoader, new SkinWearLoader());
            AllLoader.Add(Loader.ItemDataLoader, new PlayerItemDataLoaderByJson());
            AllLoader.Add(Loader.UserDataLoader, new UserDataLoaderByJson());
            AllLoader.Add(Loader.AdConfigLoader, new AdConfigLoaderByJson());
            AllLoader.Add(Loader.StatisticsEventLoader, new StatisticsEventLoaderByJson());
            AllLoader.Add(Loader.UserChapterDataLoader, new UserChapterDataLoaderByJson());
        }

         public IEnumerator LoadData()
        {
            // Set before the loaders start, so the item loader sees the wear loader in its
            // LoadUntilReady list.
            AllLoader[Loader.ItemDataLoader].LoadUntilReady = new List<ILoad>() { AllLoader[Loader.WearDataLoader] };
            LoadingView.UpdateLoadingText("Loading Game Config");
            if (AllLoader != null)
            {
                foreach (var item in AllLoader)
                {
                    /// 每个子类都有自己的一套实现，所以这里自动识别子类的函数，所引用物体是同一个物体的同一份数据
                    /// 这样子类的同一个数据字典可以在每一个需要的地方去引用，避免了对每一个数据的单独搜索和Find函数
                    StartCoroutine(item.Value.LoadData());
                }
            }

            // The game items are initialized as soon as item data is ready, which may be before
            // other loaders have finished.
            yield return new WaitUntil(() => this.AllLoader[Loader.ItemDataLoader].IsReady);
            ConfigSettings.Configs.instance.gameItems.Init();
            foreach (var item in AllLoader)
            {
                // Every loader was already started above, so these waits together end when the
                // slowest loader is ready; foreach gives each lambda its own item.
                yield return new WaitUntil(() => item.Value.IsReady);
            }

            LoadingView.UpdateLoadingText("Finish");
            CSVTools.isReady = true;
        }
        
        public void WriteFile()
        {
            if (ConfigSettings.Configs.EDITOR_MODEL)
            {
                Debug.Log("Your are in editor model,every file about game will not save");
                return;
            }
            
            // Only these four loaders are saved; the ad, statistics and wear loaders serialize
            // nothing.
            AllLoader[Loader.GameConfig].WriteFile();
            AllLoader[Loader.ItemDataLoader].WriteFile();
            AllLoader[Loader.UserDataLoader].WriteFile();
            AllLoader[Loader.UserChapterDataLoader].WriteFile();
        }

        protected override void DisInit()
        {
        }
    }
}
