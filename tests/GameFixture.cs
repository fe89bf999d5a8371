using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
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

/// <summary>
/// The game as the host starts it, once per test process: the game scene is loaded with Host.LoadScene("game") and
/// frames run until the main menu is open. The views stay alive across tests (BaseView's named mutex allows one
/// live instance per view), so each test starts with BackToMainMenu.
/// </summary>
internal static class GameFixture
{
    private static bool s_Started;

    /// <summary>The loading view's text right after the scene was loaded (its first frame).</summary>
    public static string LoadingTextAtStart { get; private set; }

    /// <summary>True while the main menu is on screen.</summary>
    public static bool MainMenuOpen
    {
        get { return CSVTools.isReady && null != GameObject.Find("MainView_ui"); }
    }

    /// <summary>Loads the game scene and runs frames until the main menu is open (once per process).</summary>
    public static void Start()
    {
        if (s_Started)
        {
            return;
        }
        s_Started = true;
        if (!Directory.Exists(Application.streamingAssetsPath))
        {
            // Built outside the checkout (an artifacts path): the checkout is the folder above tests/.
            Environment.SetEnvironmentVariable("UNITY_PROJECT_ROOT", CheckoutFolder());
        }
        Host.LoadScene("game");
        GameObject loadingText = GameObject.Find("LoadingView/progressBar/LoadingText");
        LoadingTextAtStart = null != loadingText ? loadingText.GetComponent<Text>().text : null;
        RunUntil(() => MainMenuOpen, 10f);
        // The loading view fades out and goes 0.5 s after the menu opens.
        EngineLoop.Run(1f);
    }

    /// <summary>
    /// Back on the main menu, as a player gets there: a level is left through its "home" (CuttingGame.ToMainMenu),
    /// every other open view is closed, time runs again, and the "MainView" event opens the menu if it is not open.
    /// </summary>
    public static void BackToMainMenu()
    {
        Start();
        foreach (IBaseView view in UnityEngine.Object.FindObjectsOfType<IBaseView>())
        {
            if (view is MainView || view is CuttingGame || null == view.ViewRoot)
            {
                continue;
            }
            view.CloseView();
        }
        CuttingGame level = UnityEngine.Object.FindObjectOfType<CuttingGame>();
        if (null != level && level.isOpenView)
        {
            level.ToMainMenu();
        }
        Utils.FreezeGame(false);
        if (!MainMenuOpen)
        {
            CSharpSingletion<EventManager>.Instance.TriggerMiniGameEvent("MainView");
        }
        EngineLoop.Run(0.1f);
        Assert.True(MainMenuOpen, "the main menu is not open");
    }

    /// <summary>Presses and releases the active object at that path (GameObject.Find), then runs frames.</summary>
    public static void Click(string path, float seconds = 0.2f)
    {
        GameObject target = GameObject.Find(path);
        Assert.True(null != target, "no active object " + path);
        Assert.True(EngineLoop.Click(target), "cannot click " + path);
        EngineLoop.Run(seconds);
    }

    /// <summary>Runs frames until done is true, failing after maxSeconds.</summary>
    public static void RunUntil(Func<bool> done, float maxSeconds)
    {
        float end = Time.realtimeSinceStartup + maxSeconds;
        while (!done() && Time.realtimeSinceStartup < end)
        {
            EngineLoop.Frame();
        }
        Assert.True(done(), "not done after " + maxSeconds + " s");
    }

    private static string CheckoutFolder([CallerFilePath] string thisFile = "")
    {
        return Path.GetDirectoryName(Path.GetDirectoryName(thisFile));
    }

    /// <summary>Back on the main menu with the furthest chapter won, that gold, no stars and no page bought.</summary>
    public static void ResetProgress(int goChapterIndex, int gold)
    {
        BackToMainMenu();
        MyUserDataBasic data = Model<MyUserData>.Instance.GetData();
        data.userGoChapterIndex = goChapterIndex;
        data.userNowChapterIndex = 0;
        data.gold = gold;
        Model<MyUserData>.Instance.Init(data);
        Model<MyUserData>.Instance.UserChapterDataInit(null);
    }

    /// <summary>From the main menu, Begin_Game on that chapter (0-based). Chapter 0 starts the novice hint.</summary>
    public static void Enter(int chapterIndex)
    {
        BackToMainMenu();
        Model<MyUserData>.Instance.UserNowChapterIndex = chapterIndex;
        Click("Begin_Game", 0.5f);
        Assert.True(CuttingGame.instance.isOpenView);
    }

    /// <summary>The level's items of that name under SceneGoods, nested ones too.</summary>
    public static Transform[] Goods(string name)
    {
        return GameObject.Find("SceneGoods").GetComponentsInChildren<Transform>().Where(t => t.name == name).ToArray();
    }

    public static int RopeSegments
    {
        get { return UnityEngine.Object.FindObjectsOfType<DistanceJoint2D>().Select(j => j.gameObject).Distinct().Count(); }
    }

    /// <summary>A mouse line between two world points: the main camera shows 10 units on 1920 pixels, centred on
    /// the origin.</summary>
    public static void Cut(float x1, float y1, float x2, float y2)
    {
        Host.Drag(ToScreen(x1, y1), ToScreen(x2, y2));
        EngineLoop.Run(0.1f);
    }

    public static Vector3 ToScreen(float x, float y)
    {
        return new Vector3(540 + x * 192f, 960 + y * 192f);
    }

    /// <summary>A saved player file, read back.</summary>
    public static T Saved<T>(string file)
    {
        return JsonTools.Deserialize<T>(File.ReadAllText(Path.Combine(Application.persistentDataPath, file)));
    }

    /// <summary>What the console shows while the action runs (Debug.Log and the stand-ins print there).</summary>
    public static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    /// <summary>Runs a loader of CSVTools (as the start does) until it is ready.</summary>
    public static void Load(ILoad loader)
    {
        IEnumerator routine = loader.LoadData();
        MonoSingleton<CSVTools>.instance.StartCoroutine(routine);
        RunUntil(() => loader.IsReady, 5f);
    }
}
