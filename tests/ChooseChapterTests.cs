/*
 * Exercises the chapter chooser through the running game's UI: each test resets progress with
 * GameFixture.ResetProgress, sets stars or gold on the shared MyUserData model, clicks scene
 * objects by name and then checks both the view's texts and locks and the model behind them. Page
 * one covers the star display and playing an open chapter. The second page, reached with
 * OpenSecondPage, starts locked, and the tests lift that lock by paying gold, by watching a video,
 * or by earning enough stars on page one.
 */
using System.Linq;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.model;
using com.puzzle.minigame.tools;
using com.puzzle.minigame.views;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChooseChapterTests
{
    private static MyUserData Data => Model<MyUserData>.Instance;

    /// <summary>
    /// Read from the shop settings, so the tests follow whatever price the config holds; the buy
    /// test starts the player one coin below it.
    /// </summary>
    private static int Price => ConfigSettings.Configs.instance.shopSetting.UnlockChapterCoin;

    /// <summary>
    /// The unlock window counts as open when it can be found under the chooser's root by this path.
    /// </summary>
    private static bool UnlockWindowOpen => null != GameObject.Find("ChooseChapter_ui/unclock_win");

    /// <summary>The menu's Chapter button, then the right arrow to page 2 (its tween takes 0.5 s).</summary>
    private static void OpenSecondPage()
    {
        GameFixture.Click("Chapter");
        GameFixture.Click("ChapterRightBtn", 0.6f);
        // The page counter confirms that the arrow moved exactly one page.
        Assert.Equal("Chapter 2", GameObject.Find("ChapterCountText").GetComponent<Text>().text);
    }

    private static Transform Button(string page, int index)
    {
        // Pages are named Page0, Page1 and so on, and the index counts buttons within that page.
        return GameObject.Find(page + "/ChapterBtns/ChapterBtn" + index).transform;
    }

    [Fact]
    public void ChapterListShowsPageOneAndPlaysAnUnlockedChapter()
    {
        // The second argument is the starting gold, as the buy test's gold checks show.
        GameFixture.ResetProgress(1, 0);
        // Chapter index 1 gets two stars; with ten levels of three stars on the page, the total
        // reads "2/30" and the button labelled "Level 2" shows them.
        Data.GetUserChapterData().UpdateStars(1, 2);
        GameFixture.Click("Chapter");

        Assert.True(ChooseChapter.instance.isOpenView);
        Assert.Equal("Level 1-10", GameObject.Find("TopicLevelText").GetComponent<Text>().text);
        Assert.Equal("2/30", GameObject.Find("ChapterStarText").GetComponent<Text>().text);
        Transform won = Button("Page0", 1);
        Assert.Equal("Level 2", won.Find("Top/ChapterBtnLevelText").GetComponent<Text>().text);
        Assert.Equal(new[] { "12", "12", "11" }, new[] { 1, 2, 3 }.Select(i => won.Find("Star" + i).GetComponent<Image>().sprite.name));
        // Chapters up to one past the furthest won are open; the next one is locked and does nothing.
        Assert.False(Button("Page0", 2).Find("lock").gameObject.activeSelf);
        Assert.True(Button("Page0", 3).Find("lock").gameObject.activeSelf);
        // A locked chapter ignores the click: the chooser stays open and the current chapter index
        // stays 0.
        GameFixture.Click("Page0/ChapterBtns/ChapterBtn3");
        Assert.True(ChooseChapter.instance.isOpenView);
        Assert.Equal(0, Data.UserNowChapterIndex);

        // Button 2 is one past the furthest won chapter (index 1), so it opens, closes the chooser
        // and starts the cutting game at index 2.
        GameFixture.Click("Page0/ChapterBtns/ChapterBtn2", 0.5f);
        Assert.False(ChooseChapter.instance.isOpenView);
        Assert.Equal(2, Data.UserNowChapterIndex);
        Assert.True(CuttingGame.instance.isOpenView);
    }

    [Fact]
    public void BuyUnlocksTheLockedPageOnlyWithEnoughGoldAndSavesIt()
    {
        GameFixture.ResetProgress(9, Price - 1);
        OpenSecondPage();
        Assert.True(UnlockWindowOpen);
        Assert.Equal(Price.ToString(), GameObject.Find("unclock_win/Buy/Text").GetComponent<Text>().text);

        // With one coin too few, the buy changes nothing: not the gold, not the window, not the
        // saved page lock.
        GameFixture.Click("unclock_win/Buy");
        Assert.Equal(Price - 1, Data.Gold);
        Assert.True(UnlockWindowOpen);
        Assert.False(Utils.CheckUnlockPage(1));

        // Now gold equals the price exactly, so the purchase leaves 0.
        Data.AddGold(1);
        GameFixture.Click("unclock_win/Buy");
        Assert.Equal(0, Data.Gold);
        Assert.False(UnlockWindowOpen);
        Assert.False(Button("Page1", 0).Find("lock").gameObject.activeSelf);

        // As after a restart: the saved files are read back.
        Data.UserChapterDataInit(null);
        // Gold added here is overwritten by the loader, so reading 0 afterwards proves the spent
        // gold was saved.
        Data.AddGold(500);
        GameFixture.Load(new UserChapterDataLoaderByJson());
        GameFixture.Load(new UserDataLoaderByJson());
        Assert.True(Utils.CheckUnlockPage(1));
        Assert.Equal(0, Data.Gold);
    }

    [Fact]
    public void WatchingTheVideoUnlocksTheLockedPageForFree()
    {
        GameFixture.ResetProgress(9, 0);
        AdsTests.RewindAdClocks();
        OpenSecondPage();
        EngineLoop.Run(1.5f); // the reward button re-checks the ads once a second
        Assert.True(UnlockWindowOpen);

        // The shown video is loaded again 1 s later, so the next test finds one.
        GameFixture.Click("unclock_win/WatchVideo", 1.5f);
        Assert.False(UnlockWindowOpen);
        Assert.True(Utils.CheckUnlockPage(1));
        Assert.Equal(0, Data.Gold);
        AdsTests.RewindAdClocks(); // AdTools spaces videos by wall-clock time: the next test may show one at once
    }

    [Fact]
    public void TwentyStarsOnAPageOpenTheNextWithoutTheWindow()
    {
        // Six chapters at three stars make 18, which is still short of opening page 2; two more on
        // chapter 6 reach the 20 needed.
        GameFixture.ResetProgress(9, 0);
        for (int i = 0; i < 6; i++)
        {
            Data.GetUserChapterData().UpdateStars(i, 3);
        }
        Assert.False(Utils.CheckUnlockPage(1));
        Data.GetUserChapterData().UpdateStars(6, 2);

        OpenSecondPage();
        Assert.False(UnlockWindowOpen);
        Assert.False(Button("Page1", 0).Find("lock").gameObject.activeSelf);
    }
}
