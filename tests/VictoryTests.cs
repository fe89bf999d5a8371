using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.model;
using com.puzzle.minigame.views;
using GameItem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Winning a level: the fish reaches the cat, the victory view with its stars, the saved progress, next
/// level, replay, and the reward spin after a rewarded ad.</summary>
public class VictoryTests
{
    private static MyUserData Data => Model<MyUserData>.Instance;

    private static Transform Bg => GameObject.Find("VictoryView_ui/Bg").transform;

    /// <summary>Begin_Game on that chapter, a line of that length along the empty bottom of the screen (the line
    /// allowance is 7 units), then the fish touches the cat and the victory view opens and plays its stars.</summary>
    private static void Win(int chapterIndex, float lineUnits = 0f)
    {
        Data.UserNowChapterIndex = chapterIndex;
        // The level's entry wipe takes 0.6 s; the exit wipe of the win cannot start while it runs.
        GameFixture.Click("Begin_Game", 1f);
        if (lineUnits > 0f)
        {
            Host.Drag(new Vector3(100, 40), new Vector3(100 + lineUnits * 192f, 40));
            EngineLoop.Run(0.1f);
        }
        EngineLoop.Contact(GameObject.Find("fish(Clone)"), GameObject.Find("Cat"));
        GameFixture.RunUntil(() => VictoryView.instance.isOpenView, 5f);
        EngineLoop.Run(2f);
    }

    private static bool Lit(int star)
    {
        Image image = Bg.Find("Stars/star" + star).GetComponent<Image>();
        return null != image.sprite && image.sprite.name == "UI_STAR_01";
    }

    [Fact]
    public void AWinShowsThreeStarsSavesThemWithTheSnapshotAndTheChooserShowsThem()
    {
        GameFixture.ResetProgress(0, 200);
        string snapshot = CameraManager.ScreenShotPath(1);
        File.Delete(snapshot);
        Win(1);

        Assert.Equal(PlayState.Victory, CuttingGame.instance.PlayState);
        Assert.Equal("Level 2", Bg.Find("LevelText").GetComponent<Text>().text);
        Assert.Equal("Perfect", Bg.Find("Stars/Text").GetComponent<Text>().text);
        // All three stars played, then they gave way to the crown; the player's pet cheers.
        Assert.False(Bg.Find("Stars/star1").gameObject.activeSelf);
        Assert.Equal(Vector3.one, Bg.Find("Stars/crown_Image").localScale);
        Assert.True(Bg.Find("GetReward/shenglimiao").gameObject.activeSelf);
        Assert.True(File.Exists(snapshot));
        Assert.Equal(3, Data.GetUserStars(1));
        Assert.Equal(1, Data.UserGoChapterIndex);
        Assert.Equal(3, GameFixture.Saved<UserChapterData>("UserChapterData.json").GetStars(1));
        Assert.Equal(1, GameFixture.Saved<MyUserDataBasic>("UserDataJson.json").userGoChapterIndex);

        // Back to the chooser, which shows the stars.
        GameFixture.Click("VictoryBackBtn", 0.5f);
        Assert.True(ChooseChapter.instance.isOpenView);
        Assert.False(CuttingGame.instance.isOpenView);
        Transform won = GameObject.Find("Page0/ChapterBtns/ChapterBtn1").transform;
        Assert.Equal(new[] { "12", "12", "12" }, new[] { 1, 2, 3 }.Select(i => won.Find("Star" + i).GetComponent<Image>().sprite.name));
        Assert.False(won.parent.Find("ChapterBtn2/lock").gameObject.activeSelf);
    }

    [Fact]
    public void AWorseReplayShowsItsOwnStarsButKeepsTheBestAndTheFurthestChapter()
    {
        GameFixture.ResetProgress(4, 200);
        Data.UserNowChapterIndex = 1;
        Data.UpdateStar(3);
        // 2.8 of the 7 units used: 60% of the bar left, two stars.
        Win(1, 2.8f);

        Assert.Equal("Success", Bg.Find("Stars/Text").GetComponent<Text>().text);
        Assert.True(Lit(1) && Lit(2));
        Assert.False(Lit(3));
        Assert.Equal(0f, Bg.Find("Stars/crown_Image").localScale.x);
        Assert.Equal(3, GameFixture.Saved<UserChapterData>("UserChapterData.json").GetStars(1));
        Assert.Equal(4, GameFixture.Saved<MyUserDataBasic>("UserDataJson.json").userGoChapterIndex);

        // Replay: the same level again, from the start.
        GameFixture.Click("RePlayBtn", 0.5f);
        Assert.False(VictoryView.instance.isOpenView);
        Assert.Equal(PlayState.Playing, CuttingGame.instance.PlayState);
        Assert.Equal("Level 2", GameObject.Find("CuttingGame_ui/LevelText").GetComponent<Text>().text);
        Assert.Equal(0, Slicer2DController.instance.curDrawingLenth);
        Assert.Single(GameObject.Find("SceneGoods").transform.Cast<Transform>(), t => t.name == "fish(Clone)");
    }

    [Fact]
    public void NextLevelPlaysTheNextChapterWhenItIsOpenElseOpensTheChooserWithItsUnlockWindow()
    {
        GameFixture.ResetProgress(0, 200);
        Win(1);
        GameFixture.Click("NextLevelBtn", 0.5f);
        Assert.False(VictoryView.instance.isOpenView);
        Assert.Equal(2, Data.UserNowChapterIndex);
        Assert.Equal("Level 3", GameObject.Find("CuttingGame_ui/LevelText").GetComponent<Text>().text);
        Assert.NotNull(GameObject.Find("SceneGoods/Plank"));

        // Level 10 is the last of page 1; page 2 needs 20 stars on page 1 (or buying), so level 11 is locked.
        GameFixture.ResetProgress(8, 200);
        Win(9);
        GameFixture.Click("NextLevelBtn", 0.5f);
        Assert.Equal(9, Data.UserNowChapterIndex);
        Assert.False(CuttingGame.instance.isOpenView);
        Assert.Null(GameObject.Find("SceneGoods"));
        Assert.NotNull(GameObject.Find("ChooseChapter_ui/unclock_win"));
    }

    [Fact]
    public void TheSpinAfterTheAdGivesTheCoinsItStopsOnAndSavesThem()
    {
        GameFixture.ResetProgress(0, 300);
        Win(1);
        Spin(2);
        Assert.Equal(400, Data.Gold);
        Assert.Equal(400, GameFixture.Saved<MyUserDataBasic>("UserDataJson.json").gold);
        Assert.Equal("+100", Prize().GetComponentInChildren<Text>().text);
        Assert.Equal("400", Bg.Find("VicGoldBtn/VicGoldText").GetComponent<Text>().text);
    }

    [Fact]
    public void TheSpinsSkinIsLentForTwoHoursAndUseWearsIt()
    {
        GameFixture.ResetProgress(0, 200);
        Win(1);
        SkinData skin = (SkinData)Field("skinBonus").GetValue(VictoryView.instance);
        Assert.False(Data.InBag(skin));
        try
        {
            Spin(0);
            Assert.Equal(200, Data.Gold);
            Assert.True(Data.InBag(skin));
            Assert.Equal(7200, skin.state.countDown);
            Assert.Contains(GameFixture.Saved<PlayerGameItemStateDataBase>("PlayerGameItemData.json").state, s => s.itemID == skin.ID && s.itemNumber == 1 && s.countDown == 7200);
            Assert.NotNull(GameObject.Find("VictoryView_ui/Bg/WinPopUp"));

            GameFixture.Click("WinPopUp/MessageGround/UseButton");
            Assert.Null(GameObject.Find("VictoryView_ui/Bg/WinPopUp"));
            Assert.True(Data.IsEquipping(skin));
            Assert.Contains(skin.ID, GameFixture.Saved<MyUserDataBasic>("UserDataJson.json").equippingSkinIDs);
        }
        finally
        {
            Data.UnEquipSkin(skin.ID);
            skin.state.itemNumber = 0;
            skin.state.countDown = -1;
            Data.EquipSkin(0);
            GameFixture.BackToMainMenu();
        }
    }

    private static FieldInfo Field(string name)
    {
        return typeof(VictoryView).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
    }

    /// <summary>The slot the spin is to stop on.</summary>
    private static RectTransform Prize()
    {
        return (RectTransform)Field("lastBonusAnchor").GetValue(VictoryView.instance);
    }

    /// <summary>Fixes the wheel's roll to that tier (0 = the skin, 1..3 = 75/100/125 coins) in place of the random
    /// one, then watches the ad behind FreeSpin and lets the wheel turn until it has stopped and paid.</summary>
    private static void Spin(int tier)
    {
        var view = VictoryView.instance;
        var slots = (Dictionary<RectTransform, int>)Field("anchorGoldValue").GetValue(view);
        int gold = new[] { 0, 75, 100, 125 }[tier];
        Field("bonusLevel").SetValue(view, tier);
        Field("lastBonusAnchor").SetValue(view, slots.Single(slot => slot.Value == gold).Key);
        AdsTests.RewindAdClocks();
        EngineLoop.Run(1.5f);
        Assert.True(Bg.Find("FreeSpin").GetComponent<Button>().enabled);
        GameFixture.Click("FreeSpin");
        EngineLoop.Run(10f);
        Assert.Equal(Prize().anchoredPosition, Bg.Find("GetReward/RewardPanel/Select").GetComponent<RectTransform>().anchoredPosition);
    }
}
