/*
 * Tests playing a level. Entering a chapter builds its goods, rope and HUD from the chapter rows.
 * Cuts split goods and spend line length from the bar, and once the allowance runs out no line
 * cuts anything. Pause stops time, and its buttons resume, restart or leave. The sound and music
 * switches are written to a JSON file and read back. Each test drives the game through GameFixture
 * and checks the live scene through object paths and the shared singletons below.
 */
using System.IO;
using System.Linq;
using ChapterConfig;
using com.puzzle.minigame.bases;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.manager;
using com.puzzle.minigame.model;
using com.puzzle.minigame.tools;
using com.puzzle.minigame.views;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayLevelTests
{
    /// <summary>
    /// Read from the shared model on each access, so it shows whatever earlier steps changed.
    /// </summary>
    private static MyUserData Data => Model<MyUserData>.Instance;

    private static CuttingGame Level => CuttingGame.instance;

    private static Slicer2DController Slicer => Slicer2DController.instance;

    /// <summary>
    /// The fill of the remaining-line bar: 1 is the full allowance and 0 is used up. It is looked
    /// up by path on every read.
    /// </summary>
    private static float Fill => GameObject.Find("CuttingGame_ui/Bar/Fill").GetComponent<Image>().fillAmount;

    [Fact]
    public void BeginGameBuildsTheLevelFromItsRows()
    {
        // Chapter 2: the cat, a rope holding the fish, and a plank fixed in place at 15 degrees.
        GameFixture.Enter(2);
        ChapterConfigData rows = MonoSingleton<ChapterDataTools>.instance.Get(2);

        // Checks every top-level item plus each item's attach (items with none are dropped). Each
        // needs a SceneGoods child whose name starts with the item name, so suffixes such as
        // "(Clone)" still match, and which sits within 1e-3 units of the row's position.
        foreach (GameItemConfig.ItemInfo item in rows.itemConfig.items.Concat(rows.itemConfig.items.Select(i => i.attach)).Where(i => i != null))
        {
            Assert.Contains(GameObject.Find("SceneGoods").transform.Cast<Transform>(), t => t.name.StartsWith(item.itemName)
                && Vector2.Distance(t.position, item.position) < 1e-3f);
        }
        Transform cat = GameFixture.Goods("Cat").Single();
        Assert.Equal(GoodsType.AnotherLayer, cat.GetComponent<VanishGameGoods>().type);
        Assert.Equal(Slicing2DLayer.Layer2, cat.GetComponent<Slicer2D>().slicingLayer);
        Assert.NotNull(cat.Find("head"));
        Assert.Equal(RigidbodyType2D.Kinematic, GameFixture.Goods("Rope").Single().GetComponent<Rigidbody2D>().bodyType);
        // One segment every 0.25 units from the nail (1, 3.5) until within 0.25 of the fish (1, 1).
        Assert.Equal(9, GameFixture.RopeSegments);
        Transform plank = GameFixture.Goods("Plank").Single();
        Assert.Equal(15f, plank.eulerAngles.z, 3);
        Assert.Equal(RigidbodyConstraints2D.FreezePosition, plank.GetComponent<Rigidbody2D>().constraints);
        Assert.Equal(0.6f, plank.GetComponent<Rigidbody2D>().mass, 3);

        // The HUD: level number, gold, a full bar, and the line allowance of the row (x 7).
        Assert.Equal("Level 3", GameObject.Find("LevelText").GetComponent<Text>().text);
        Assert.Equal(Data.Gold.ToString(), GameObject.Find("CuttingGameGoldText").GetComponent<Text>().text);
        Assert.Equal(rows.basicConfig.lineLimit * 7, Slicer.drawingLenthLimit, 3);
        Assert.Equal(1f, Fill);
        Assert.True(GameObject.Find("Boundary").activeSelf);
    }

    [Fact]
    public void AChapterWithoutRowsShowsComingSoon()
    {
        // No SceneGoods is built for this chapter, only the coming-soon text.
        GameFixture.Enter(CSVTools.totalChapterCount);
        Assert.NotNull(GameObject.Find("CuttingGame_ui/CommingSoonText"));
        Assert.Null(GameObject.Find("SceneGoods"));
        GameFixture.BackToMainMenu();
        // Puts the chapter index back so the shared user data does not carry this chapter into
        // later tests.
        Data.UserNowChapterIndex = 0;
    }

    [Fact]
    public void ACutSplitsTheBoxAndTheRopeAndUsesLineLength()
    {
        // Chapter 1: the box sits at (-1.5, -3.5), the rope hangs from (-0.5, 3.5) to the fish at (-0.5, 1.5).
        GameFixture.Enter(1);
        Rigidbody2D box = GameFixture.Goods("Box").Single().GetComponent<Rigidbody2D>();
        float mass = box.mass;

        // The line from (-2.5, -3.5) to (-0.5, -3.25) crosses the box at (-1.5, -3.5). The two
        // pieces must share the original mass.
        GameFixture.Cut(-2.5f, -3.5f, -0.5f, -3.25f);
        Transform[] pieces = GameFixture.Goods("Box");
        Assert.Equal(2, pieces.Length);
        Assert.Equal(mass, pieces.Sum(p => p.GetComponent<Rigidbody2D>().mass), 3);
        // sqrt(2² + 0.25²) = sqrt(4.0625) ≈ 2.016 units. With the allowance of 7, the bar should
        // read about 1 - 2.016/7 ≈ 0.712.
        float length = Vector2.Distance(new Vector2(-2.5f, -3.5f), new Vector2(-0.5f, -3.25f));
        Assert.Equal(length, (float)Slicer.curDrawingLenth, 2);
        Assert.Equal(1 - length / Slicer.drawingLenthLimit, Fill, 2);

        // Across the rope: the cut segment and the ones below it go, the part on the nail stays.
        GameFixture.Cut(-1.5f, 2.5f, 0.5f, 2.5f);
        // Lets 0.1 s pass so the cut rope segments are gone before they are counted.
        EngineLoop.Run(0.1f);
        Assert.Equal(4, GameFixture.RopeSegments);
        // The second line spends more length, so the bar must drop below its value after the first
        // cut.
        Assert.True(Fill < 1 - length / Slicer.drawingLenthLimit);
    }

    [Fact]
    public void PastTheLimitTheLineStopsAndTheRedBarBlinks()
    {
        GameFixture.Enter(1);
        // 5.6 units along the bottom of the screen, twice: the allowance (7) runs out in the second line.
        GameFixture.Cut(-2.8f, -4.8f, 2.8f, -4.8f);
        // The first line leaves 1.4 units. The second stops after 1.4, so the drawn length equals
        // the limit exactly.
        GameFixture.Cut(-2.8f, -4.9f, 2.8f, -4.9f);
        Assert.Equal(Slicer.drawingLenthLimit, (float)Slicer.curDrawingLenth, 3);
        Assert.Equal(0f, Fill);
        // An empty bar leaves no stars.
        Assert.Equal(0, Utils.GetNowStar());

        // The red bar switches on and off every 0.3 s, and every star has played its loss.
        GameObject red = Level.ViewRoot.transform.Find("Bar/bar_red").gameObject;
        bool before = red.activeSelf;
        // Exactly one 0.3 s blink period, so the red bar must have flipped once.
        EngineLoop.Run(0.3f);
        Assert.NotEqual(before, red.activeSelf);
        Assert.All(new[] { 1, 2, 3 }, i => Assert.True(GameObject.Find("CuttingGame_ui/Bar/Star" + i).GetComponent<UGUIAnimation>().isFinish));

        // A line drawn now cuts nothing.
        GameFixture.Cut(-2.5f, -3.5f, -0.5f, -3.25f);
        // The box is still whole because no cutting happens once the allowance is spent.
        Assert.Single(GameFixture.Goods("Box"));
    }

    [Fact]
    public void PauseFreezesAndItsButtonsContinueRestartOrLeave()
    {
        GameFixture.Enter(1);
        GameFixture.Click("pause_btn");
        Assert.NotNull(GameObject.Find("PauseView_ui"));
        // Play is frozen both by time and by switching the slicer off.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Slicer.enabled);
        GameFixture.Click("ContinueButton");
        Assert.Null(GameObject.Find("PauseView_ui"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Level.isOpenView);

        GameFixture.Cut(-1.5f, 2.5f, 0.5f, 2.5f);
        GameFixture.Click("pause_btn");
        GameFixture.Click("RestartButton", 0.5f);
        Assert.Null(GameObject.Find("PauseView_ui"));
        // Restart rebuilds the level, so the rope cut before it is whole again.
        Assert.Equal(7, GameFixture.RopeSegments);
        Assert.Equal(1f, Time.timeScale);

        GameFixture.Click("pause_btn");
        GameFixture.Click("ChapterButton");
        Assert.NotNull(GameObject.Find("ChooseChapter_ui"));
        // Leaving through the chapter button closes the level and removes its goods. Time must run
        // again so later steps are not frozen.
        Assert.False(Level.isOpenView);
        Assert.Null(GameObject.Find("SceneGoods"));
        Assert.Equal(1f, Time.timeScale);

        GameFixture.Enter(1);
        GameFixture.Click("pause_btn");
        GameFixture.Click("HomeButton");
        Assert.True(GameFixture.MainMenuOpen);
        Assert.False(Level.isOpenView);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void SoundAndMusicTogglesAreSavedAndReadBack()
    {
        // The settings file sits in the persistent data folder and is rewritten on each toggle.
        string saved = Path.Combine(Application.persistentDataPath, "GameSetting.json");
        try
        {
            // Settings, from the main menu: the version, and the sound switch.
            GameFixture.BackToMainMenu();
            GameFixture.Click("Setting");
            Assert.Equal(ConfigSettings.Configs.instance.GetVersion, GameObject.Find("SettingView_ui/versionText").GetComponent<Text>().text);
            Assert.True(AudioManager.instance.UseSounds);
            GameFixture.Click("SettingView_ui/Sounds");
            Assert.False(AudioManager.instance.UseSounds);
            // Reading the file itself shows the switch was saved right away and not only held in
            // memory.
            Assert.False(JsonTools.Deserialize<GameSetting>(File.ReadAllText(saved)).UseSounds);
            GameFixture.Click("SettingView_ui/Back");

            // Pause shows the saved switch and turns the music off.
            GameFixture.Enter(1);
            GameFixture.Click("pause_btn");
            Assert.False(GameObject.Find("ToggleGrid/Sound").GetComponent<Toggle>().isOn);
            GameFixture.Click("ToggleGrid/Music");
            Assert.False(AudioManager.instance.UseMusic);
            Assert.False(JsonTools.Deserialize<GameSetting>(File.ReadAllText(saved)).UseMusic);

            // The next start reads them back from the saved file.
            GameSetting.InitConfig();
            GameFixture.Load(new GameConfigLoaderByJson());
            Assert.False(AudioManager.instance.UseSounds);
            Assert.False(AudioManager.instance.UseMusic);
        }
        finally
        {
            // Turns both switches back on and returns to the main menu even when an assertion
            // fails, so later tests start with sound and music on.
            AudioManager.instance.UseSounds = true;
            AudioManager.instance.UseMusic = true;
            GameFixture.BackToMainMenu();
        }
    }
}
