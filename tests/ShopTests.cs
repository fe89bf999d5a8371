/*
 * Drives the shop and sale views by clicks, and store purchases through CodelessIAPStoreListener's
 * CompletePurchaseForTest, then checks gold, locked knives, VIP and no-ads in the MyUserData
 * model, in the saved JSON files and on screen. The tests share the one live game from
 * GameFixture, so each begins with BackToMainMenu. The purchase test undoes VIP, no-ads and the
 * subscription receipt in a finally block and writes the files again, since later tests expect a
 * player with neither. Ad clocks are rewound around the rewarded video so that the next test can
 * show one at once.
 */
using System.Linq;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.model;
using com.puzzle.minigame.views;
using GameItem;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Read on each use, so every check sees the live model instance.
    /// </summary>
    private static MyUserData Data => Model<MyUserData>.Instance;

    private static CodelessIAPStoreListener Store => CodelessIAPStoreListener.Instance;

    private static bool ShopOpen => null != GameObject.Find("ShopView_ui");

    /// <summary>
    /// Counted through Utils.Get with true; the superbundle purchase below is expected to lower
    /// this count by exactly one.
    /// </summary>
    private static int LockedKnives => Utils.Get(GameItemClassType.KnifeLight, true).Count();

    [Fact]
    public void GoldButtonOpensTheShopOverAFrozenLevelAndTheAdGivesCoins()
    {
        GameFixture.BackToMainMenu();
        GameFixture.Click("MainView_ui/GoldBtn");
        Assert.True(ShopOpen);
        // Opened from the main menu, the shop leaves time running; opened from a level (below), it
        // freezes it.
        Assert.Equal(1f, Time.timeScale);
        int gold = Data.Gold;
        // AdTools spaces videos by wall-clock time; the button is greyed out until one is loaded.
        AdsTests.RewindAdClocks();
        // Waits up to 2 s for the button to be enabled again, which marks a loaded video.
        GameFixture.RunUntil(() => GameObject.Find("ShopView_ui/WatchAds").GetComponent<Button>().enabled, 2f);
        GameFixture.Click("ShopView_ui/WatchAds", 0.5f);
        AdsTests.RewindAdClocks(); // so the next test may show a video at once
        // The video's reward is 100 gold, checked in three places: the model, the saved file and
        // the shop's gold label.
        Assert.Equal(gold + 100, Data.Gold);
        Assert.Equal(gold + 100, GameFixture.Saved<MyUserDataBasic>("UserDataJson.json").gold);
        Assert.Equal((gold + 100).ToString(), GameObject.Find("ShopView_ui/GoldBtn/Text").GetComponent<Text>().text);
        GameFixture.Click("ShopView_ui/bg/Close");
        Assert.False(ShopOpen);

        // Chapter index 1; the shop over a level sets timeScale to 0 and disables the slicer, and
        // closing it must restore both and leave the level open.
        GameFixture.Enter(1);
        GameFixture.Click("CuttingGame_ui/GameGoldBtn");
        Assert.True(ShopOpen);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Slicer2DController.instance.enabled);
        GameFixture.Click("ShopView_ui/bg/Close");
        Assert.False(ShopOpen);
        Assert.True(CuttingGame.instance.isOpenView);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Slicer2DController.instance.enabled);
    }

    [Fact]
    public void AnUnpaidPressGrantsNothingAndReportsTheFailure()
    {
        GameFixture.BackToMainMenu();
        // Snapshot taken before the presses, so equal values afterwards show that nothing was
        // granted.
        int gold = Data.Gold, locked = LockedKnives;
        bool vip = Data.IsVip, noAds = Data.IsRemoveAD;
        GameFixture.Click("MainView_ui/GoldBtn");
        // Console output is captured while the buttons are pressed, so the statistics lines can be
        // searched afterwards.
        string log = GameFixture.Logged(() =>
        {
            // Five shop buttons here plus the sale view's FreeButton make six presses, matching
            // the six product ids checked below.
            foreach (string item in new[] { "Item0", "Item1", "Item2", "Item3", "SuperBundle" })
            {
                GameFixture.Click("ShopView_ui/" + item);
            }
            GameFixture.Click("ShopView_ui/bg/Close");
            GameFixture.Click("MainView_ui/Hot");
            GameFixture.Click("SaleView_ui/BackGround/FreeButton");
        });
        foreach (string id in new[] { "hc.coin900", "hc.coin5000", "hc.coin11000", "hc.coin24000", "hc.superbundle", "hc.vipweekly" })
        {
            Assert.Contains("[Statistics] PurchaseFail " + id, log);
        }
        Assert.Equal(gold, Data.Gold);
        Assert.Equal(locked, LockedKnives);
        Assert.Equal(vip, Data.IsVip);
        Assert.Equal(noAds, Data.IsRemoveAD);
        // SyncVip must succeed and report no VIP, so the failed weekly purchase left no
        // subscription.
        Assert.True(VIP.SyncVip(out vip));
        Assert.False(vip);
    }

    [Fact]
    public void EachCompletedProductGrantsItsGoodsAndSavesThem()
    {
        GameFixture.BackToMainMenu();
        try
        {
            GameFixture.Click("MainView_ui/GoldBtn");
            int gold = Data.Gold;
            // Gold is a running total: from 0 it would read 900, 5900, 16900 and then 40900, each
            // also checked in the saved file.
            foreach (var pack in new[] { ("hc.coin900", 900), ("hc.coin5000", 5000), ("hc.coin11000", 11000), ("hc.coin24000", 24000) })
            {
                Store.CompletePurchaseForTest(pack.Item1);
                gold += pack.Item2;
                Assert.Equal(gold, Data.Gold);
                Assert.Equal(gold, GameFixture.Saved<MyUserDataBasic>("UserDataJson.json").gold);
            }
            Assert.Equal(gold.ToString(), GameObject.Find("ShopView_ui/GoldBtn/Text").GetComponent<Text>().text);

            // Cleared before the purchase, so a true value afterwards can only come from this
            // product.
            Data.IsRemoveAD = false;
            Store.CompletePurchaseForTest("hc.remove_ads");
            Assert.True(Data.IsRemoveAD);

            Data.IsRemoveAD = false;
            int locked = LockedKnives;
            Store.CompletePurchaseForTest("hc.superbundle");
            // The superbundle grants 1000 gold, one knife and no-ads together.
            Assert.Equal(gold + 1000, Data.Gold);
            Assert.Equal(locked - 1, LockedKnives);
            Assert.True(Data.IsRemoveAD);
            Assert.Equal(gold + 1000, GameFixture.Saved<MyUserDataBasic>("UserDataJson.json").gold);
            // An item counts as owned in the saved item file when its itemNumber is above 0; at
            // least one owned id must be a KnifeLight item.
            var owned = GameFixture.Saved<PlayerGameItemStateDataBase>("PlayerGameItemData.json").state.Where(s => s.itemNumber > 0).Select(s => s.itemID);
            Assert.Contains(owned, id => Utils.Get(GameItemClassType.KnifeLight, false).Any(k => k.ID == id));

            GameFixture.Click("ShopView_ui/bg/Close");
            GameFixture.Click("MainView_ui/Hot");
            // Bought from the sale view; after going back, Hot shows Vip instead of Sale and its
            // button is disabled.
            Store.CompletePurchaseForTest("hc.vipweekly");
            Assert.True(Data.IsVip);
            Assert.True(VIP.SyncVip(out bool vip) && vip);
            GameFixture.Click("SaleView_ui/BackGround/BackButton");
            Assert.NotNull(GameObject.Find("MainView_ui/Hot/Vip"));
            Assert.Null(GameObject.Find("MainView_ui/Hot/Sale"));
            Assert.False(GameObject.Find("MainView_ui/Hot").GetComponent<Button>().enabled);
        }
        finally
        {
            // Other tests expect a player without VIP or no-ads, and a store holding no subscription.
            typeof(Product).GetProperty("receipt").SetValue(Store.GetProduct("hc.vipweekly"), null);
            Data.ChangeVipState(false);
            Data.IsRemoveAD = false;
            // Writes the reset state, so the saved files match the model for later tests.
            com.puzzle.minigame.tools.CSVTools.instance.WriteFile();
            // The VIP state changed without the menu noticing, so its button is refreshed by hand.
            BaseView<MainView>.instance.UpdateVIPButtonState();
        }
    }
}
