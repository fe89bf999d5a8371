using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.manager;
using com.puzzle.minigame.model;
using com.puzzle.minigame.tools;
using com.puzzle.minigame.views;
using ConfigSettings;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsTests
{
    private static MyUserData Data => Model<MyUserData>.Instance;

    /// <summary>Back on the main menu with every ad loaded and the rule count at 0.</summary>
    private static void ResetAds()
    {
        GameFixture.BackToMainMenu();
        RewindAdClocks();
        typeof(AdTools).GetField("Victory_Fail_PlayInter_Times", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(AdTools.instance, 0);
        EngineLoop.Run(1.5f);
        Assert.True(AdTools.enable && AdTools.instance.IsRewardReady());
    }

    /// <summary>The stand-in's ads play at once, but AdTools' limits run on the wall clock (a cooldown after a
    /// show, MinLoadTimeDelay between reloads): this moves the stamps of the last show and load an hour back, as
    /// if the time had passed, and reloads the reward ads if a refused reload left none.</summary>
    internal static void RewindAdClocks()
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        foreach (object info in ((IDictionary)typeof(AdTools).GetField("_adPlayInfo", Private).GetValue(AdTools.instance)).Values)
        {
            foreach (string stamp in new[] { "_lastShowTimeStamp", "_lastLoadTimeStamp" })
            {
                FieldInfo field = info.GetType().GetField(stamp, Private);
                field.SetValue(info, (int)field.GetValue(info) - 3600);
            }
        }
        if (!AdTools.instance.IsRewardReady())
        {
            AdTools.instance.ShowRewardAd(() => { }); // finds none, and loads them
        }
    }

    /// <summary>One victory or fail at that stage (1-based); true when an interstitial started.</summary>
    private static bool Interstitial(int stage, bool fail)
    {
        Data.UserNowChapterIndex = stage - 1;
        bool shown = fail ? AdTools.instance.OnFail() : ShowsOnVictory();
        EngineLoop.Run(1.5f); // closed, and reloaded 1 s later
        return shown;
    }

    private static bool ShowsOnVictory()
    {
        AdTools.instance.OnVictory();
        return AdTools.IsShownAD();
    }

    private static List<bool> Interstitials(int stage, bool fail, int times)
    {
        var shown = new List<bool>();
        for (int i = 0; i < times; i++)
        {
            shown.Add(Interstitial(stage, fail));
        }
        return shown;
    }

    [Fact]
    public void InterstitialsStartAfterStage10AtTheConfiguredCounts()
    {
        ResetAds();
        int stage = Data.UserNowChapterIndex;
        try
        {
            // Stages 1-10: none, and the count does not move.
            Assert.DoesNotContain(true, Interstitials(10, false, 6));
            // Stages 11-20: every 5th victory (Victory_ShowInter_Stage_10_20), no fails (Fail_..._10_20 is 0).
            Assert.Equal(new[] { false, false, false, false, true }, Interstitials(11, false, 5));
            ResetAds();
            Assert.DoesNotContain(true, Interstitials(12, true, 6));
            // Stages 21 on: every 3rd victory or fail, counted together.
            ResetAds();
            Assert.Equal(new[] { false, false }, Interstitials(21, false, 2));
            Assert.True(Interstitial(21, true));
        }
        finally
        {
            Data.UserNowChapterIndex = stage;
        }
    }

    [Fact]
    public void NoInterstitialWithinTheCooldownNorForVipOrNoAdsPlayers()
    {
        ResetAds();
        int stage = Data.UserNowChapterIndex;
        try
        {
            Assert.Equal(new[] { false, false, true }, Interstitials(21, true, 3));
            // Within InterstitialShowTimeLimit (25 s of wall clock) the count is reached again, but nothing shows.
            Assert.DoesNotContain(true, Interstitials(21, true, 6));

            ResetAds();
            Data.IsRemoveAD = true;
            Assert.DoesNotContain(true, Interstitials(21, true, 6));
            Data.IsRemoveAD = false;
            ResetAds();
            Data.ChangeVipState(true);
            Assert.DoesNotContain(true, Interstitials(21, true, 6));
        }
        finally
        {
            Data.UserNowChapterIndex = stage;
            Data.IsRemoveAD = false;
            Data.ChangeVipState(false);
        }
    }

    [Fact]
    public void AFailWithAnInterstitialRestartsTheLevelWhenTheAdCloses()
    {
        ResetAds();
        AdSetting settings = ConfigSettings.Configs.instance.adSetting;
        int failCount = settings.Fail_ShowInter_Stage_10_20;
        int stage = Data.UserNowChapterIndex;
        try
        {
            settings.Fail_ShowInter_Stage_10_20 = 1;
            GameFixture.Enter(10);
            // The restart button's handler, without the frames of a click: the ad is up and the level waits.
            GameObject.Find("game_restart").GetComponent<Button>().onClick.Invoke();
            Assert.True(AdTools.IsShownAD());
            Assert.Equal(PlayState.Fail, CuttingGame.instance.PlayState);

            EngineLoop.Run(0.5f);
            Assert.False(AdTools.IsShownAD());
            Assert.True(CuttingGame.instance.isOpenView);
            Assert.Equal(PlayState.Playing, CuttingGame.instance.PlayState);
        }
        finally
        {
            settings.Fail_ShowInter_Stage_10_20 = failCount;
            Data.UserNowChapterIndex = stage;
        }
    }

    private static GameObject Find(string path)
    {
        return GameObject.Find("MainView_ui/" + path);
    }

    private static string GiftText => Find("GiftButton/Time").GetComponent<Text>().text;

    [Fact]
    public void DailyGiftCountsDownAndPaysOncePerDelay()
    {
        ResetAds();
        int delay = ConfigSettings.Configs.instance.shopSetting.DailyGiftSecondDelay;
        Data.LastGetDailyGiftCoinTimeStamp = Utils.GetNowTimeStamp() - delay;
        EngineLoop.Run(1.1f);
        Assert.Equal("READY", GiftText);

        int gold = Data.Gold;
        Assert.True(EngineLoop.Click(Find("GiftButton")));
        Assert.Equal("GET 100 COINS", Find("GiftPopUp/PopUpMessage").GetComponent<Text>().text);
        Assert.True(EngineLoop.Click(Find("GiftPopUp/GetButton")));
        Assert.Equal(gold + 100, Data.Gold);
        // Nine coins appear around the gift (within half a unit), then fly to the balance.
        Vector3 gift = Find("GiftButton").transform.position;
        Transform[] coins = Object.FindObjectsOfType<Image>().Where(i => i.name == "Effect").Select(i => i.transform).ToArray();
        Assert.Equal(9, coins.Length);
        Assert.All(coins, c => Assert.InRange(Vector2.Distance(c.position, gift), 0f, 0.75f));
        Assert.Null(Find("GiftPopUp"));
        // Saved: the claim's time stamp is read back from the player's file, as at the next start.
        int stamp = Data.LastGetDailyGiftCoinTimeStamp;
        Assert.True(Utils.GetNowTimeStamp() - stamp <= 1);
        Data.LastGetDailyGiftCoinTimeStamp = 0;
        GameFixture.Load(new UserDataLoaderByJson());
        Assert.Equal(stamp, Data.LastGetDailyGiftCoinTimeStamp);

        // The countdown runs from the full delay and the open button no longer answers.
        EngineLoop.Run(1.1f);
        Assert.Matches("^(60:00|59:[0-5][0-9])$", GiftText);
        Assert.True(EngineLoop.Click(Find("GiftButton")));
        Assert.Null(Find("GiftPopUp"));
        Assert.Equal(gold + 100, Data.Gold);
    }

    [Fact]
    public void DailyGiftPaysDoubleAfterTheAdAndDoubleAgainForVip()
    {
        ResetAds();
        int delay = ConfigSettings.Configs.instance.shopSetting.DailyGiftSecondDelay;
        try
        {
            foreach (bool vip in new[] { false, true })
            {
                Data.ChangeVipState(vip);
                Data.LastGetDailyGiftCoinTimeStamp = Utils.GetNowTimeStamp() - delay;
                ResetAds();
                int gold = Data.Gold;
                Assert.True(EngineLoop.Click(Find("GiftButton")));
                Assert.Equal(vip ? "GET 100 x 2(vip) COINS" : "GET 100 COINS", Find("GiftPopUp/PopUpMessage").GetComponent<Text>().text);
                Assert.True(EngineLoop.Click(Find("GiftPopUp/DoubleButton")));
                EngineLoop.Run(0.5f); // the ad plays, then its reward
                Assert.Equal(gold + (vip ? 400 : 200), Data.Gold);
            }
            ResetAds(); // a reward ad loaded again for the next test
        }
        finally
        {
            Data.ChangeVipState(false);
        }
    }
}
