/*
 * Drives the dressing room and its lottery through the UI. The constructor and Dispose both reset
 * every non-eternal item and the worn set on the shared MyUserData model, and gold is put back to
 * what it was after that reset. The tests give items directly, open the room from the main menu,
 * switch pages by toggle and tap cards found by their SkinRect index. They then compare what the
 * cards show with the model (InBag, IsEquipping) and with the JSON files the game saves. Buying on
 * a page with enough gold grants one locked item and, after a delay, opens the lottery reel that
 * presents it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.manager;
using com.puzzle.minigame.model;
using com.puzzle.minigame.views;
using GameItem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The dressing room (pages of cards, equipping on the doll, free coins, expiry) and its lottery.</summary>
public class DressingTests : IDisposable
{
    private static MyUserData Data => Model<MyUserData>.Instance;

    private static Transform Room => GameObject.Find("DressingView_ui").transform;

    private static Transform Doll => Room.Find("Doll");

    /// <summary>
    /// Gold right after the reset, restored in Dispose and expected unchanged after tapping a VIP
    /// card.
    /// </summary>
    private readonly int _gold;

    public DressingTests()
    {
        // The model instance is shared by every test, so the state is reset before the baseline
        // gold is read.
        Restore();
        _gold = Data.Gold;
    }

    /// <summary>Leaves the player as the shipped start has it (only the eternal items: cat, default knife, hat 0 worn).</summary>
    public void Dispose()
    {
        Restore();
        SetGold(_gold);
    }

    [Fact]
    public void EachPageListsItsItemsWithTheirState()
    {
        OpenRoom();
        // Each entry holds the page type, the name of its toggle, the expected page title and the
        // price shown on the buy button.
        var pages = new[]
        {
            (ItemType.Hat, "Hat", "Hat", 500), (ItemType.Face, "Glass", "Glass", 1000),
            (ItemType.Knife, "Knife", "Weapon", 1500), (ItemType.Character, "Character", "Role", 4000),
        };
        foreach (var (page, toggle, topic, price) in pages)
        {
            ShowPage(page, toggle);
            Assert.Equal(topic, Room.Find("Page/Topic").GetComponent<Text>().text);
            Assert.Equal(price.ToString(), Room.Find("Stage/Buy/Gold/Text").GetComponent<Text>().text);
            // The carousel shows three cards at a time: drag it along to see every one.
            var seen = new Dictionary<string, string>();
            // Five 300-pixel drags to the left, each given 0.4 s to settle; keying by icon means a
            // card seen at several steps counts once.
            for (int i = 0; i < 5; i++)
            {
                foreach (SkinRect card in UnityEngine.Object.FindObjectsOfType<SkinRect>().Where(c => c.gameObject.activeInHierarchy))
                {
                    seen[Icon(card)] = State(card);
                }
                Host.Drag(new Vector3(700, 460), new Vector3(400, 460));
                EngineLoop.Run(0.4f);
            }
            // The expected state is worked out from the model: an unowned VIP item reads "VIP
            // GET", any other unowned item "locked" plus the page price, and an owned item is
            // "owned", plus "worn" when equipped.
            var expected = Utils.GetItemData(page).ToDictionary(IconOf, item =>
                item.itemJurisdiction == ItemJurisdictionBelone.VIP && !Data.InBag(item) ? "VIP GET"
                : !Data.InBag(item) ? "locked " + price
                : Data.IsEquipping(item) ? "owned, worn" : "owned");
            // Sorting both sides by icon makes the check independent of carousel order, while
            // still requiring the same set of cards.
            Assert.Equal(expected.OrderBy(x => x.Key), seen.OrderBy(x => x.Key));
        }
    }

    [Fact]
    public void TappingAnOwnedCardPutsItOnOrTakesItOffOnTheDollAndLeavingSavesIt()
    {
        // 20001 is a character and 30001 a knife, as the ID checks below confirm.
        Give(20001);
        Give(30001);
        OpenRoom();

        // The worn hat is the first card: a tap takes it off, another puts it back on.
        ShowPage(ItemType.Hat, "Hat");
        Tap(0);
        Assert.False(Data.IsEquipping(Item(0)));
        // With the hat taken off, the doll's hat sprite is null, and Icon maps that to null.
        Assert.Null(Icon(Doll.GetChild(0).Find("hat").GetChild(0).GetComponent<SpriteRenderer>().sprite));
        Tap(0);
        Assert.True(Data.IsEquipping(Item(0)));
        Assert.Equal("skin_hat_0", Icon(Doll.GetChild(0).Find("hat").GetChild(0).GetComponent<SpriteRenderer>().sprite));
        // A third tap leaves the hat off, which is why the save at the end lists no worn skins.
        Tap(0);

        // The worn default knife comes first, the knife given second; a second tap goes back to the default.
        ShowPage(ItemType.Knife, "Knife");
        Tap(1);
        Assert.Equal(30001, Data.KnifeLight.ID);
        Assert.NotNull(Doll.Find("knife_show/Effects_Knife_1(Clone)/Trail"));
        Tap(1);
        Assert.Equal(30000, Data.KnifeLight.ID);
        Assert.NotNull(Doll.Find("knife_show/Effects_Knife_0(Clone)"));
        // After an odd number of taps the given knife stays equipped, and it is saved as 30001.
        Tap(1);

        ShowPage(ItemType.Character, "Character");
        Tap(1);
        Assert.Equal(20001, Data.Character.ID);
        Assert.Equal("02_Cat_Plush(Clone)", Doll.GetChild(0).name);
        Tap(1);
        Assert.Equal(20000, Data.Character.ID);
        Assert.Equal("Cat(Clone)", Doll.GetChild(0).name);
        // Likewise the plush character 20001 ends up worn and is saved.
        Tap(1);

        // Leaving by Back writes UserDataJson.json, which Saved reads back.
        GameFixture.Click("DressingView_ui/Back");
        Assert.True(GameFixture.MainMenuOpen);
        MyUserDataBasic saved = GameFixture.Saved<MyUserDataBasic>("UserDataJson.json");
        Assert.Equal(20001, saved.characterID);
        Assert.Equal(30001, saved.knifeLightID);
        Assert.Empty(saved.equippingSkinIDs);
    }

    [Fact]
    public void BuyTakesThePagePriceOnlyWhenTheGoldIsThereAndTheLotteryGivesALockedPetThatOkPutsOn()
    {
        OpenRoom();
        ShowPage(ItemType.Character, "Character");
        List<int> locked = Utils.Get(GameItemClassType.Character, true).Select(x => x.ID).ToList();

        // One coin short of the 4000 character price.
        SetGold(3999);
        // The 1.5 s wait is long enough for the lottery to appear if the purchase had gone
        // through.
        GameFixture.Click("Stage/Buy", 1.5f);
        Assert.Equal(3999, Data.Gold);
        Assert.Equal(locked, Utils.Get(GameItemClassType.Character, true).Select(x => x.ID));
        Assert.False(BaseView<LotteryView>.instance.isOpenView);

        // 4100 minus the 4000 price leaves 100.
        SetGold(4100);
        GameFixture.Click("Stage/Buy", 0.1f);
        Assert.Equal(100, Data.Gold);
        // Exactly one of the characters that were locked is now owned, and it is a normal (Simple)
        // one.
        BasicGameItemsData won = Assert.Single(locked.Select(Item), Data.InBag);
        Assert.Equal(ItemJurisdictionBelone.Simple, won.itemJurisdiction);
        Assert.Contains(GameFixture.Saved<PlayerGameItemStateDataBase>("PlayerGameItemData.json").state, x => x.itemID == won.ID && x.itemNumber == 1);

        // A second later the room gives way to the reel, which stops on the prize and shows it.
        GameFixture.RunUntil(() => null != GameObject.Find("LotteryView_ui/PopupView"), 15f);
        Assert.False(BaseView<DressingView>.instance.isOpenView);
        GameFixture.Click("PopupView/MessageBackGround/OKButton", 0.5f);
        Assert.False(BaseView<LotteryView>.instance.isOpenView);
        Assert.Equal(won.ID, Data.Character.ID);
        Assert.Equal(won.resourcesName + "(Clone)", Doll.GetChild(0).name);
        Assert.Equal("Role", Room.Find("Page/Topic").GetComponent<Text>().text);
    }

    [Fact]
    public void ALockedVipCardOpensTheSaleViewAndALockedNormalCardTheLottery()
    {
        OpenRoom();
        ShowPage(ItemType.Hat, "Hat");
        // One drag brings the third hat card (index 2) into view; its VIP button opens the sale
        // view instead of buying.
        Host.Drag(new Vector3(700, 460), new Vector3(400, 460));
        EngineLoop.Run(0.4f);
        EngineLoop.Click(Card(2).SkinNode.Find("VIP/Get").gameObject);
        EngineLoop.Run(0.2f);
        Assert.True(BaseView<SaleView>.instance.isOpenView);
        Assert.False(BaseView<DressingView>.instance.isOpenView);
        Assert.False(Data.InBag(Item(2)));
        Assert.Equal(_gold, Data.Gold);

        OpenRoom();
        ShowPage(ItemType.Hat, "Hat");
        // 500 is the hat page price, so tapping a locked normal card spends all of it.
        SetGold(500);
        Tap(1);
        Assert.Equal(0, Data.Gold);
        // The hat pool is every hat not owned, the VIP one too.
        Assert.Single(new[] { 1, 2 }.Select(Item), Data.InBag);
        GameFixture.RunUntil(() => BaseView<LotteryView>.instance.isOpenView, 2f);
        GameFixture.RunUntil(() => null != GameObject.Find("LotteryView_ui/PopupView"), 15f);
        // Closing the prize popup keeps the lottery open; its own back button returns to the
        // dressing room.
        GameFixture.Click("PopupView/MessageBackGround/CloseButton");
        Assert.True(BaseView<LotteryView>.instance.isOpenView);
        GameFixture.Click("LotteryView_ui/BackGround/BackButton");
        Assert.True(BaseView<DressingView>.instance.isOpenView);
    }

    [Fact]
    public void AnItemWhoseTimeRanOutIsTakenAwayOnOpeningAndWhenItsCountdownEnds()
    {
        // Hat 1 is given for 60 s, then its getTime is moved back 3600, so it has run out before
        // the room opens.
        Give(1, 60);
        Item(1).state.getTime -= 3600;
        Data.EquipSkin(1);
        // The 100 s knife is equipped and still valid when the room opens.
        Give(30001, 100);
        Data.KnifeLight = (KnifeLightData)Item(30001);

        OpenRoom();
        Assert.False(Data.InBag(Item(1)));
        Assert.False(Data.IsEquipping(Item(1)));
        Assert.True(Data.InBag(Item(30001)));

        ShowPage(ItemType.Knife, "Knife");
        EngineLoop.Run(1.1f);
        Text countdown = Card(0).SkinNode.Find("Normal/Item/Text").GetComponent<Text>();
        // About 99 s are left, shown as one minute and some seconds, in red.
        Assert.StartsWith("00:01:", countdown.text);
        Assert.Equal(Color.red, countdown.color);

        // The clock moves past the end: the next tick of the card takes the knife back.
        Item(30001).state.getTime -= 100;
        EngineLoop.Run(1.1f);
        Assert.False(Data.InBag(Item(30001)));
        Assert.Equal(30000, Data.KnifeLight.ID);
        Assert.Equal("locked 1500", State(Card(1)));

        GameFixture.Click("DressingView_ui/Back");
        // The saved knife ID is -1 here, even though the model reports the default knife 30000.
        Assert.Equal(-1, GameFixture.Saved<MyUserDataBasic>("UserDataJson.json").knifeLightID);
    }

    private static void OpenRoom()
    {
        GameFixture.BackToMainMenu();
        GameFixture.Click("MainView_ui/Dressing", 0.5f);
        Assert.True(BaseView<DressingView>.instance.isOpenView);
    }

    /// <summary>Turns the page's toggle on, unless the room is on that page already (it opens on the last one).</summary>
    private static void ShowPage(ItemType page, string toggle)
    {
        if (BaseView<DressingView>.instance.CurrentSelectType != page)
        {
            GameFixture.Click("Page/OnSelect/" + toggle);
        }
        EngineLoop.Run(0.2f);
    }

    private static SkinRect Card(int index)
    {
        // Only active cards count, so inactive ones are skipped; Single throws if none or several
        // share the index.
        return UnityEngine.Object.FindObjectsOfType<SkinRect>().Single(card => card.Id == index && card.gameObject.activeInHierarchy);
    }

    private static void Tap(int index)
    {
        // Click reports whether the button could be clicked, so a hidden or missing button fails
        // here.
        Assert.True(EngineLoop.Click(Card(index).SkinNode.Find("Normal/Get").gameObject));
        EngineLoop.Run(0.2f);
    }

    /// <summary>What a card tells the player: VIP and its label, locked and its price, or owned (and worn).</summary>
    private static string State(SkinRect card)
    {
        Transform node = card.SkinNode;
        if (node.Find("VIP").gameObject.activeSelf)
        {
            return "VIP " + node.Find("VIP/Get/Text").GetComponent<Text>().text;
        }
        if (node.Find("Normal/Get/locked").gameObject.activeSelf)
        {
            return "locked " + node.Find("Normal/Get/locked/Text").GetComponent<Text>().text;
        }
        return node.Find("Normal/Get/unlock/Equip").gameObject.activeSelf ? "owned, worn" : "owned";
    }

    private static string Icon(SkinRect card)
    {
        // A card shows its icon either in its VIP half or in its Normal half, depending on which
        // one is active.
        return Icon(card.SkinNode.Find(card.SkinNode.Find("VIP").gameObject.activeSelf ? "VIP/Item" : "Normal/Item").GetComponent<Image>().sprite);
    }

    private static string Icon(Sprite sprite)
    {
        // Icons are compared by texture name, and a missing sprite becomes null.
        return null == sprite ? null : sprite.texture.name;
    }

    private static string IconOf(BasicGameItemsData item)
    {
        // Builds each type's icon name the way its card names it: characters through LoadIcon,
        // knives as resourcesName plus "-icon", and everything else as resourcesName.
        switch (item.Type)
        {
            case GameItemClassType.Character:
                return Icon(CharacterData.LoadIcon(item));
            case GameItemClassType.KnifeLight:
                return item.resourcesName + "-icon";
            default:
                return item.resourcesName;
        }
    }

    private static BasicGameItemsData Item(int id)
    {
        return Utils.GetItems().First(item => item.ID == id);
    }

    private static void Give(int id, int seconds = -1)
    {
        Data.AddItem(new ItemGetArgs(1, Item(id), FromType.PaidGold, ViewType.DressingView, seconds));
    }

    private static void SetGold(int gold)
    {
        // Gold is set by spending all of it, then adding the target amount.
        Data.ReleaseGold(Data.Gold, null, null);
        Data.AddGold(gold);
    }

    private static void Restore()
    {
        GameFixture.BackToMainMenu();
        // Closing the lottery reopens the dressing room.
        GameFixture.BackToMainMenu();
        // Non-eternal items go back to unowned: a count of 0, a getTime of 0 and a countdown of
        // -1.
        foreach (BasicGameItemsData item in Utils.GetItems().Where(x => x.itemJurisdiction != ItemJurisdictionBelone.Eternal))
        {
            item.state.itemNumber = 0;
            item.state.getTime = 0;
            item.state.countDown = -1;
        }
        // Then the default cat and knife are worn, every worn skin is removed and hat 0 is put
        // back on.
        Data.ChangeCharacter(20000);
        Data.KnifeLight = (KnifeLightData)Item(30000);
        foreach (SkinData skin in Data.EquippingSkins.Values)
        {
            Data.UnEquipSkin(skin.ID);
        }
        Data.EquipSkin(0);
    }
}
