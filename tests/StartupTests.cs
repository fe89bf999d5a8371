/*
 * Drives the start, the main menu, saving, reloading and the rate-us prompt through the shared
 * game from GameFixture, each test starting at BackToMainMenu. Tests that change the user model
 * take a snapshot first and, in finally, restore it and call WriteFile, so later tests find the
 * same model and saved files. A fresh start is imitated by running a single CSVTools loader
 * through GameFixture.Load, which reads the persisted files back. Broken saves are made by writing
 * truncated JSON, and the loaders are expected to fall back to defaults.
 */
using System.IO;
using ChapterConfig;
using com.puzzle.minigame.bases;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.manager;
using com.puzzle.minigame.model;
using com.puzzle.minigame.tools;
using com.puzzle.minigame.views;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The game's start (GameRoot), the main menu, saving and loading back, and the rate-us prompt.</summary>
public class StartupTests
{
    private static MyUserData Data => Model<MyUserData>.Instance;

    private static Transform Menu => GameObject.Find("MainView_ui").transform;

    [Fact]
    public void StartShowsLoadingThenTheMainMenuWithItsButtonsAndTheGold()
    {
        GameFixture.BackToMainMenu();

        // LoadingTextAtStart was read on the first frame after the scene loaded; by now the
        // loading view is gone.
        Assert.StartsWith("Now Loading", GameFixture.LoadingTextAtStart);
        Assert.Null(UnityEngine.Object.FindObjectOfType<LoadingView>());
        // The chapter count is one less than the CSV's line count: a file of 21 lines gives 20
        // chapters.
        Assert.Equal(File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "levelConfig/BasicChapterConfig.csv")).Length - 1, ChapterDataTools.totalChapterCount);
        // Other tests change the gold behind the menu's back: the menu shows it when it opens.
        GameFixture.Click("Chapter");
        // Leaving for Chapter and coming back reopens the menu, which is when it shows the current
        // gold.
        GameFixture.BackToMainMenu();
        foreach (string button in new[] { "Begin_Game", "Chapter", "Dressing", "Hot", "Setting" })
        {
            Transform node = Menu.Find(button);
            Assert.True(node.gameObject.activeInHierarchy, button);
            Assert.NotNull(node.GetComponentInChildren<Button>());
        }
        Assert.Equal(Data.Gold.ToString(), Menu.Find("GoldBtn/GoldText").GetComponent<Text>().text);
        Assert.False(Menu.Find("ChallengeBtn").gameObject.activeSelf);
    }

    [Fact]
    public void GoldAndChapterAreSavedAndTheLoadersReadThemBack()
    {
        GameFixture.BackToMainMenu();
        MyUserDataBasic before = Data.GetData();
        try
        {
            Data.AddGold(250);
            Data.UserNowChapterIndex = 3;
            // Marks chapter 3 as entered; the reload below must bring that back in
            // enteredChapters.
            Data.GetUserChapterData().OnEnterGame(3);
            int gold = Data.Gold;
            // WriteFile produces all four files checked next.
            CSVTools.instance.WriteFile();
            foreach (string file in new[] { "UserDataJson.json", "UserChapterData.json", "PlayerGameItemData.json", "GameSetting.json" })
            {
                Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, file)), file);
            }

            // A fresh start: the model forgets, and the loaders of CSVTools read the saved files.
            Data.Init(new MyUserDataBasic());
            // With the model reset here, the values asserted after the loaders can only come from
            // the saved files.
            Data.UserChapterDataInit(null);
            // Starts the loader's coroutine on CSVTools and runs frames until IsReady, failing
            // after 5 s.
            GameFixture.Load(CSVTools.instance.GetLoader<ILoad>(CSVTools.Loader.UserDataLoader));
            GameFixture.Load(CSVTools.instance.GetLoader<ILoad>(CSVTools.Loader.UserChapterDataLoader));
            Assert.Equal(gold, Data.Gold);
            Assert.Equal(3, Data.UserNowChapterIndex);
            Assert.Contains(3, Data.GetUserChapterData().enteredChapters);
        }
        finally
        {
            // Restore, then write, so the disk matches the model from before the test.
            Data.Init(before);
            Data.UserChapterDataInit(null);
            CSVTools.instance.WriteFile();
        }
    }

    [Fact]
    public void BrokenSavedUserDataFallsBackToTheShippedDefaultsOrToFreshProgress()
    {
        GameFixture.BackToMainMenu();
        MyUserDataBasic before = Data.GetData();
        // Chapter progress is kept as JSON text, so it can be rebuilt after the loader replaces
        // it.
        string progress = JsonTools.Serialize(Data.GetUserChapterData());
        try
        {
            Data.AddGold(777);
            CSVTools.instance.WriteFile();
            // Truncated JSON; the loader is expected to use the shipped userOrigin copy, not the
            // save holding the extra 777 gold.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "UserDataJson.json"), "{\"gold\": 12");

            GameFixture.Load(CSVTools.instance.GetLoader<ILoad>(CSVTools.Loader.UserDataLoader));

            string shippedFile = Path.Combine(Application.streamingAssetsPath, "userOrigin", "UserDataJson.json");
            MyUserDataBasic shipped = JsonTools.Deserialize<MyUserDataBasic>(File.ReadAllText(shippedFile));
            Assert.Equal(shipped.gold, Data.Gold);
            Assert.Equal(shipped.userNowChapterIndex, Data.UserNowChapterIndex);

            // The chapter progress has no shipped copy: a broken save starts it afresh.
            Data.UpdateStar(3);
            CSVTools.instance.WriteFile();
            // A cut-off chapter file; after reloading, the current chapter must have 0 stars.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "UserChapterData.json"), "{\"chapterStars\": [");
            GameFixture.Load(CSVTools.instance.GetLoader<ILoad>(CSVTools.Loader.UserChapterDataLoader));
            Assert.Equal(0, Data.GetUserStars(Data.UserNowChapterIndex));
        }
        finally
        {
            // Chapter progress is restored before user data, then both are written.
            Data.UserChapterDataInit(JsonTools.Deserialize<UserChapterData>(progress));
            Data.Init(before);
            CSVTools.instance.WriteFile();
        }
    }

    [Fact]
    public void AViewIsMadeAgainAfterItGoesAndACopyOfAViewOrOfTheSettingsLeavesTheLiveOne()
    {
        GameFixture.BackToMainMenu();
        SettingView view = BaseView<SettingView>.instance;
        // A second copy removes itself; the live view stays the one that events open.
        GameObject copy = new GameObject("copy");
        // A second SettingView; after one frame the instance must still be the original.
        copy.AddComponent<SettingView>();
        EngineLoop.Frame();
        Assert.Same(view, BaseView<SettingView>.instance);
        Object.Destroy(copy);
        // So does a copy of the settings (as in a scene that holds its own).
        ConfigSettings.Configs settings = ConfigSettings.Configs.instance;
        // Instantiating and immediately destroying the config prefab must leave the existing
        // Configs instance in place.
        Object.DestroyImmediate(Object.Instantiate(Resources.LoadAll<GameObject>("prefabs/config")[0]));
        Assert.Same(settings, ConfigSettings.Configs.instance);

        // Once the view's object goes (as on a scene change), the next event makes it again.
        Object.Destroy(view.gameObject);
        // Unity carries out Destroy at the end of the frame, so the event below finds no live view
        // and builds a new one.
        EngineLoop.Frame();
        CSharpSingletion<EventManager>.Instance.TriggerMiniGameEvent("SettingView");
        Assert.True(BaseView<SettingView>.instance.isOpenView);
        // Closed, so later tests start with only the menu open.
        BaseView<SettingView>.instance.CloseView();
    }

    [Fact]
    public void RateUsOpensOnTheSecondVisitAfterADayAndFiveStarsOpenTheStore()
    {
        GameFixture.BackToMainMenu();
        // An empty value clears any stored rate-us state.
        PlayerPrefs.SetString("RateUS", string.Empty);

        // A visit the same day only stores the time of the check.
        GameFixture.Click("Chapter");
        GameFixture.BackToMainMenu();
        Assert.False(BaseView<RateUsView>.instance.isOpenView);
        // The stored check time is in seconds and must lie within 60 s of now.
        int stamp = int.Parse(PlayerPrefs.GetString("RateUS"));
        Assert.InRange(Utils.GetNowTimeStamp() - stamp, 0, 60);

        // Two days later, the next visit opens the prompt.
        PlayerPrefs.SetString("RateUS", (stamp - 2 * 86400).ToString());
        GameFixture.Click("Chapter");
        GameFixture.BackToMainMenu();
        // After the stamp is moved back 2 × 86400 s, the next visit opens the prompt and stores
        // "HasRate".
        Assert.True(BaseView<RateUsView>.instance.isOpenView);
        Assert.Equal("HasRate", PlayerPrefs.GetString("RateUS"));

        string log = GameFixture.Logged(() =>
        {
            // Five stars, then Rate: the store link appears in the console output, and the prompt
            // closes.
            GameFixture.Click("RateUsView_ui/BackGround/MessageGround/StarGround/Star5");
            GameFixture.Click("RateUsView_ui/BackGround/MessageGround/RateButton");
        });
        Assert.Contains("OpenURL: market://details?id=" + Application.identifier, log);
        Assert.False(BaseView<RateUsView>.instance.isOpenView);
    }
}
