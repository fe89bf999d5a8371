using System;
using System.Globalization;
using System.IO;
using System.Linq;
using ChapterConfig;
using com.puzzle.minigame.bases;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.model;
using com.puzzle.minigame.tools;
using com.puzzle.minigame.views;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The level editor (LevelEditorManager on the editor's canvas), entered from the running game: the game's root,
/// cameras and slicer stand in for the rest of the editor's scene, so "EditorDraw" brings back only its canvas.
/// The level files are edited in a copy (Configs.chapterFoldPath points at it), never in the shipped ones, which
/// other test runs may be reading; every test goes back to them and to the game's main menu.
/// </summary>
public class EditorTests : IDisposable
{
    private const int NewChapter = 20;
    private const string ShippedFolder = "/levelConfig";
    private static readonly string[] LevelFiles = { "BasicChapterConfig.csv", "ItemChapterConfig.csv", "GameHintConfig.csv" };
    private static bool s_EditorStarted;

    private readonly string m_Copy = Path.Combine(Path.GetTempPath(), "editor-levels-" + Guid.NewGuid().ToString("N"));
    private readonly Action<string> m_GameLoader;
    private readonly int m_Chapter;

    public EditorTests()
    {
        GameFixture.BackToMainMenu();
        Directory.CreateDirectory(m_Copy);
        foreach (string file in LevelFiles)
        {
            File.Copy(Application.streamingAssetsPath + ShippedFolder + "/" + file, Path.Combine(m_Copy, file));
        }
        ConfigSettings.Configs.chapterFoldPath = "/" + Path.GetRelativePath(Application.streamingAssetsPath, m_Copy);
        ReloadLevels();
        m_GameLoader = SceneManager.SceneLoader;
        m_Chapter = Model<MyUserData>.Instance.UserNowChapterIndex;

        // What the editor's own start does (EditorRoot and the host's editor mode), over the running game.
        BaseView<MainView>.instance.CloseView();
        foreach (GameObject root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => null == t.parent).Select(t => t.gameObject))
        {
            UnityEngine.Object.DontDestroyOnLoad(root);
        }
        ConfigSettings.Configs.EDITOR_MODEL = true;
        Application.platform = RuntimePlatform.WindowsEditor;
        SceneManager.SceneLoader = scene => UnityEngine.Object.Instantiate(Resources.Load<GameObject>("scenes/editor/04_MainCanvas")).name = "MainCanvas";
        SceneManager.LoadScene("EditorDraw");
        if (s_EditorStarted)
        {
            // LevelEditorManager starts once per life; the way back to the editor restarts it, as pause does.
            MonoSingleton<LevelEditorManager>.instance.StartCoroutine("Start");
        }
        s_EditorStarted = true;
        GameFixture.RunUntil(() => null != LevelEditorManager.mainCanvas && null != LevelEditorManager.data, 2f);
        EngineLoop.Run(0.2f);
    }

    public void Dispose()
    {
        foreach (GameItemOperation item in UnityEngine.Object.FindObjectsOfType<GameItemOperation>())
        {
            UnityEngine.Object.DestroyImmediate(item.gameObject);
        }
        UnityEngine.Object.DestroyImmediate(GameObject.Find("MainCanvas"));
        ConfigSettings.Configs.EDITOR_MODEL = false;
        Application.platform = RuntimePlatform.Android;
        SceneManager.SceneLoader = m_GameLoader;
        Screen.SetResolution(1080, 1920, FullScreenMode.FullScreenWindow);
        Fish.AllowIntoVictoryView = true;
        Model<MyUserData>.Instance.UserNowChapterIndex = m_Chapter;
        ConfigSettings.Configs.chapterFoldPath = ShippedFolder;
        ReloadLevels();
        Directory.Delete(m_Copy, true);
        GameFixture.BackToMainMenu();
    }

    private static void ReloadLevels()
    {
        ChapterDataTools levels = MonoSingleton<ChapterDataTools>.instance;
        // A load under way (a save reloads) ends first: a second one started meanwhile would be skipped.
        GameFixture.RunUntil(() => levels.loadBasicConfig.isReady && levels.loadItemConfig.isReady && levels.loadHintConfig.isReady, 2f);
        EngineLoop.Frame();
        levels.StartCoroutine(levels.Load());
        GameFixture.RunUntil(() => levels.loadBasicConfig.isReady && levels.loadItemConfig.isReady && levels.loadHintConfig.isReady, 2f);
    }

    [Fact]
    public void ANewChapterBuiltFromThePaletteIsSavedOnlyOnEditorPlatformsAndLoadsBack()
    {
        BuildNewChapter();
        GameFixture.Click("Box");
        GameFixture.Click("FixedTypeToggle");

        Application.platform = RuntimePlatform.Android;
        GameFixture.Click("SaveBtn", 0.5f);
        Assert.Null(MonoSingleton<ChapterDataTools>.instance.Get(NewChapter));
        Application.platform = RuntimePlatform.WindowsEditor;
        GameFixture.Click("SaveBtn", 0.5f);

        Assert.Contains(File.ReadAllLines(Path.Combine(m_Copy, "ItemChapterConfig.csv")), l => l.StartsWith(NewChapter + ",Cat+3+UI+-5+"));
        Assert.Equal(NewChapter + 1, ChapterDataTools.totalChapterCount);
        // Level 21 gets a page of its own in the chooser, before the Coming Soon page.
        Assert.Equal(3, CSVTools.getTotalPageNumber);
        GameItemConfig.ItemInfo[] items = MonoSingleton<ChapterDataTools>.instance.Get(NewChapter).itemConfig.items;
        Assert.Equal(new[] { "Box", "Cat", "Rope" }, items.Select(i => i.itemName).OrderBy(n => n));
        GameItemConfig.ItemInfo rope = items.Single(i => i.itemName == "Rope");
        Assert.Equal(2f, rope.position.y, 2);
        Assert.Equal("fish", rope.attach.itemName);
        Assert.Equal(GameItemConfig.ItemType.Enemy, rope.attach.type);
        Assert.True(items.Single(i => i.itemName == "Box").fixedPosition);

        GameFixture.Click("ClearBtn");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<GameItemOperation>());
        GameFixture.Click("LoadBtn");
        Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<GameItemOperation>().Length);
        Assert.Equal("fish", GameObject.Find("Rope").GetComponent<GameItemOperation>().attachTarget.name);
        Assert.Equal(2f, GameObject.Find("Rope").transform.position.y, 2);
        Assert.True(GameObject.Find("Box").GetComponent<GameItemOperation>().itemInfo.fixedPosition);
    }

    [Fact]
    public void AnItemAttachedAgainLetsGoOfItsFirstTarget()
    {
        BuildNewChapter();
        GameFixture.Click("Rope");
        GameFixture.Click("Attach");
        GameFixture.Click("Box");
        GameItemOperation rope = GameObject.Find("Rope").GetComponent<GameItemOperation>();
        Assert.Equal("Box", rope.attachTarget.name);
        Assert.Same(rope.gameObject, GameObject.Find("Box").GetComponent<GameItemOperation>().attachParent);
        Assert.Null(GameObject.Find("fish").GetComponent<GameItemOperation>().attachParent);
    }

    [Fact]
    public void AStrokeCutInTestPlayBecomesTheChapterHintWhenPaused()
    {
        BuildNewChapter();
        GameFixture.Click("SaveBtn", 0.5f);
        GameFixture.Click("RecordingHintToggle");
        GameFixture.Click("EnterGame", 0.5f);
        Assert.True(BaseView<CuttingGame>.instance.isOpenView);
        Assert.Null(GameObject.Find("MainCanvas"));

        // The cat waits past the auto-hint delay: the bulb offers help, though editor mode has no reward button.
        Transform bulb = GameObject.Find("CuttingGame_ui/bulb").transform;
        GameFixture.RunUntil(() => bulb.localPosition == new Vector3(10, -390.5f), 25f);

        // A cut across the rope, halfway between the nail and the fish.
        Camera camera = Camera.main;
        Vector3 from = camera.WorldToScreenPoint(new Vector3(-2, 1, 0));
        Vector3 to = camera.WorldToScreenPoint(new Vector3(2, 1, 0));
        Host.Drag(new Vector3(from.x, from.y), new Vector3(to.x, to.y));
        EngineLoop.Run(0.2f);
        Assert.Single(MonoSingleton<GameHintManager>.instance.hints);

        GameFixture.Click("pause_btn", 0.5f);
        Assert.False(BaseView<CuttingGame>.instance.isOpenView);
        Assert.NotNull(GameObject.Find("MainCanvas"));
        Assert.Single(File.ReadAllLines(Path.Combine(m_Copy, "GameHintConfig.csv")), l => l.StartsWith(NewChapter + "+"));
        GameHintConfig.line stroke = MonoSingleton<ChapterDataTools>.instance.loadHintConfig.datas.Single(h => h.chapterID == NewChapter).lines.Single();
        Assert.Equal(-2f, stroke.points.First().x, 1);
        Assert.Equal(2f, stroke.points.Last().x, 1);
        Assert.All(stroke.points, p => Assert.Equal(1f, p.y, 1));
    }

    [Fact]
    public void AnUnsavedChapterPlaysWithAHintButtonThatFindsNoStrokesAndPauseGoesBackToTheEditor()
    {
        BuildNewChapter();
        GameFixture.Click("EnterGame", 0.5f);
        Assert.True(BaseView<CuttingGame>.instance.isOpenView);
        Assert.DoesNotContain("Exception", GameFixture.Logged(() => GameFixture.Click("HintAd", 0.5f)));

        GameFixture.Click("pause_btn", 0.5f);
        Assert.False(BaseView<CuttingGame>.instance.isOpenView);
        Assert.NotNull(GameObject.Find("MainCanvas"));
        Assert.Null(MonoSingleton<ChapterDataTools>.instance.Get(NewChapter));
    }

    [Fact]
    public void LevelFilesWithBlankLinesOrUnderADecimalCommaCultureLoadAndSaveAsShipped()
    {
        foreach (string file in LevelFiles)
        {
            File.AppendAllText(Path.Combine(m_Copy, file), "\r\n\r\n");
        }
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            ReloadLevels();
            Assert.Equal(NewChapter, ChapterDataTools.totalChapterCount);
            // Level 13's cat stands at (1.5, -3.5).
            GameItemConfig.ItemInfo cat = MonoSingleton<ChapterDataTools>.instance.Get(12).itemConfig.items.Single(i => i.itemName == "Cat");
            Assert.Equal(new Vector2(1.5f, -3.5f), cat.position);

            BuildNewChapter();
            GameObject.Find("Box").transform.position = new Vector3(0.5f, -1.25f);
            GameFixture.Click("SaveBtn", 0.5f);
            GameItemConfig.ItemInfo[] items = MonoSingleton<ChapterDataTools>.instance.Get(NewChapter).itemConfig.items;
            Assert.Equal(3, items.Length);
            Assert.Equal(new Vector2(0.5f, -1.25f), items.Single(i => i.itemName == "Box").position);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void APlacedItemIsDraggedTurnedScaledAndDeletedWithMouseAndKeys()
    {
        ClickPalette("EnvironmentPalette", "Plank");
        Transform plank = GameObject.Find("Plank").transform;
        Vector3 from = Camera.main.WorldToScreenPoint(plank.position);
        Vector3 to = Camera.main.WorldToScreenPoint(plank.position + new Vector3(1, 2, 0));
        Host.Drag(new Vector3(from.x, from.y), new Vector3(to.x, to.y));
        Assert.Equal(1f, plank.position.x, 2);
        Assert.Equal(2f, plank.position.y, 2);
        Assert.EndsWith("[(1.0, 2.0)]", GameObject.Find("ItemInfoText").GetComponent<Text>().text);

        Assert.Null(Host.Execute("key RightArrow 0.5")); // a degree a frame
        Assert.Equal(330f, plank.rotation.eulerAngles.z, 0);
        Assert.Null(Host.Execute("wheel 0.5"));
        Assert.Equal(1.5f, plank.localScale.x, 2);
        // An empty chapter id leaves the id as it was, and the next command runs.
        Assert.Null(Host.Execute("type ChapterIDInputField "));
        Assert.Null(Host.Execute("click Plank right"));
        Assert.Null(GameObject.Find("Plank"));
    }

    /// <summary>
    /// Chapter 20 (new): a cat, a rope moved up 2 units by key (I), a fish hung on it (Attach, then the fish) and
    /// a box.
    /// </summary>
    private static void BuildNewChapter()
    {
        GameObject.Find("ChapterIDInputField").GetComponent<InputField>().text = NewChapter.ToString();
        GameFixture.Click("PlayerPalette/ItemBtn(Clone)"); // its only button: the cat
        ClickPalette("JointParentPalette", "Rope");
        Input.SetKey(KeyCode.I, true);
        EngineLoop.Run(2f);
        Input.SetKey(KeyCode.I, false);
        ClickPalette("EnemyPalette", "fish");
        ClickPalette("ItemPalette", "Box");
        GameFixture.Click("Rope");
        GameFixture.Click("Attach");
        GameFixture.Click("fish");
    }

    /// <summary>Clicks the palette's button that shows the item's icon (a palette holds every prefab of its folder).</summary>
    private static void ClickPalette(string palette, string item)
    {
        Image icon = GameObject.Find(palette).GetComponentsInChildren<Image>().Single(i => null != i.sprite && i.sprite.name == item);
        Assert.True(EngineLoop.Click(icon.gameObject), "cannot click " + item);
        EngineLoop.Run(0.2f);
    }
}
