using System.Linq;
using System.Reflection;
using ChapterConfig;
using com.puzzle.minigame.bases;
using com.puzzle.minigame.views;
using UnityEngine;
using Xunit;

public class HintTests
{
    private static int FreeHintLevel
    {
        get
        {
            GameFixture.Start();
            return ConfigSettings.Configs.instance.gameSetting.FreeHintLevel;
        }
    }

    private static int Goods(string name) => GameFixture.Goods(name).Length;

    /// <summary>The rope segment at that world point, if any.</summary>
    private static bool SegmentAt(float x, float y) => Object.FindObjectsOfType<DistanceJoint2D>().Any(j => Vector2.Distance(j.transform.position, new Vector2(x, y)) < 0.01f);

    /// <summary>The stroke the hint shows now (its line under SceneGoods), or null.</summary>
    private static LineRenderer ShownStroke => null == GameObject.Find("SceneGoods") ? null
        : GameFixture.Goods("lineObj(Clone)").Select(t => t.GetComponent<LineRenderer>()).SingleOrDefault();

    private static int s_Rewarded;
    private static bool s_Counting;

    /// <summary>From the main menu into that chapter (0-based), with the ads loaded and the "hint used here" memory
    /// cleared; rewarded plays are counted from here.</summary>
    private static void Enter(int chapterIndex)
    {
        Leave();
        AdsTests.RewindAdClocks();
        EngineLoop.Run(1.5f);
        if (!s_Counting)
        {
            s_Counting = true;
            Object.FindObjectOfType<AdController>().OnAdMessageEvent += (sender, e) =>
            {
                if (e.message.action == AdAction.REWARDED)
                {
                    s_Rewarded++;
                }
            };
        }
        s_Rewarded = 0;
        GameFixture.Enter(chapterIndex);
    }

    /// <summary>Back on the main menu, with no chapter remembered for a hint after a restart.</summary>
    private static void Leave()
    {
        GameFixture.BackToMainMenu();
        typeof(CuttingGame).GetField("_lastHintChapterIndex", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(CuttingGame.instance, -1);
    }

    private static void WaitForStroke()
    {
        GameFixture.RunUntil(() => null != ShownStroke, 3f);
    }

    /// <summary>The player's line: a press and release away from the buttons.</summary>
    private static void Draw()
    {
        Host.Drag(new Vector3(300, 1200), new Vector3(800, 1250));
        EngineLoop.Run(0.1f);
    }

    [Fact]
    public void TheFirstLevelShowsEachStrokeAndCutsItAfterTheDrawnLine()
    {
        Enter(0);
        GameHintConfig hint = MonoSingleton<ChapterDataTools>.instance.Get(0).hintConfig;
        Assert.Equal(2, hint.lines.Count);

        // Stroke 1 (across the rope): its line and the finger, time frozen until the player draws.
        WaitForStroke();
        Assert.Equal(hint.lines[0].points.Length, ShownStroke.positionCount);
        Assert.Equal(1, Goods("New Game Object"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(7, GameFixture.RopeSegments);
        Assert.True(SegmentAt(0, 2.5f));

        // A press on a button is not the player's line.
        GameFixture.Click("CuttingGame_ui/HintAd");
        Assert.NotNull(ShownStroke);
        Assert.Equal(0f, Time.timeScale);

        // The drawn line itself cuts nothing; the hint cuts along the stroke: the rope at (0, 2.5) and below goes.
        Draw();
        Assert.Null(ShownStroke);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(SegmentAt(0, 2.5f));
        Assert.False(SegmentAt(0, 2f));
        Assert.Equal(1, Goods("Box"));
        Assert.Equal(0, Slicer2DController.instance.curDrawingLenth);

        // Stroke 2 comes 1.5 s later (its time is 2.5 s from the start): the slant across the box.
        WaitForStroke();
        Assert.Equal(0f, Time.timeScale);
        Draw();
        Assert.Equal(2, Goods("Box"));

        // That was the last stroke: the hint ends and the level plays on.
        EngineLoop.Run(1f);
        Assert.Null(ShownStroke);
        Assert.Equal(0, Goods("New Game Object"));
        Assert.Equal(1f, Time.timeScale);
        Leave();
    }

    [Fact]
    public void HintAdIsFreeBelowFreeHintLevelAndPlaysAnAdFromIt()
    {
        // Below: the click starts the hint at once, the level rebuilt for it.
        Enter(FreeHintLevel - 1);
        Assert.Null(ShownStroke);
        GameFixture.Click("CuttingGame_ui/HintAd");
        WaitForStroke();
        Assert.Equal(0, s_Rewarded);

        // At FreeHintLevel: the ad plays first, and its reward starts the hint, whose stroke cuts the rope.
        Enter(FreeHintLevel);
        GameFixture.Click("CuttingGame_ui/HintAd");
        Assert.Equal(1, s_Rewarded);
        WaitForStroke();
        Assert.Equal(0f, Time.timeScale);
        int segments = GameFixture.RopeSegments;
        Draw();
        Assert.True(GameFixture.RopeSegments < segments);

        // A restart on the chapter where the hint was used brings it back by itself, with no ad.
        GameFixture.Click("CuttingGame_ui/game_restart", 0.5f);
        WaitForStroke();
        Assert.Equal(1, s_Rewarded);
        Leave();
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AnIdleCatBringsTheBulbAndItsClickAsksForTheAd()
    {
        Enter(FreeHintLevel);
        Transform bulb = GameObject.Find("CuttingGame_ui/bulb").transform;
        int delay = ConfigSettings.Configs.instance.gameSetting.AutoHintDelay;
        EngineLoop.Run(delay - 1.5f);
        Assert.Equal(Vector3.zero, bulb.localScale);

        // Idle for AutoHintDelay s: the bulb comes to the middle, grown, and its light starts to drain.
        EngineLoop.Run(2.5f);
        Assert.Equal(new Vector3(10, -390.5f), bulb.localPosition);
        Assert.Equal(1.5f, bulb.localScale.x, 3);
        Assert.True(bulb.Find("bulb_yellow").GetComponent<UnityEngine.UI.Image>().fillAmount < 1);

        // Its click plays the ad, whose reward starts the hint; the bulb goes away.
        GameFixture.Click("CuttingGame_ui/bulb");
        Assert.Equal(1, s_Rewarded);
        WaitForStroke();
        Assert.Equal(0f, bulb.localScale.x, 3);

        // Below FreeHintLevel the bulb's click starts the free hint.
        Enter(FreeHintLevel - 1);
        EngineLoop.Run(delay + 1f);
        GameFixture.Click("CuttingGame_ui/bulb");
        WaitForStroke();
        Assert.Equal(0, s_Rewarded);
        Leave();
    }
}
