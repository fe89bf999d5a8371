/*
 * Runs the level-victory screen: on init it marks the game as won, records statistics, saves
 * progress, animates the earned stars one after another (or a crown for a full set) and prepares a
 * reward spin. InitView finds the UI under VictoryView_ui/Bg and must run before InitLottery,
 * CreateBonus and the star methods, since they read viewRoot, stars or bonusAnchor. CreateBonus
 * rolls the winning tier and a locked skin up front. Watching the rewarded video starts
 * IStartLottery, whose LotteryUpdate loop steps a highlight around the slots until it lands on the
 * winner; GetBonus then grants gold or the skin and saves.
 */
namespace com.puzzle.minigame.views
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using com.puzzle.minigame.bases;
    using com.puzzle.minigame.framework.models;
    using com.puzzle.minigame.framework.view;
    using com.puzzle.minigame.manager;
    using com.puzzle.minigame.model;
    using com.puzzle.minigame.tools;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class VictoryView : BaseView<VictoryView>
    {
        private Transform viewRoot;
        private GameObject[] stars;
        private Transform _crown;
        private Text starText;
        /// <summary>
        /// Pause in seconds between the highlight stopping on the winning slot and GetBonus
        /// granting the reward.
        /// </summary>
        private float makeSureTime = 1f;
        /// <summary>
        /// Passed to ItemGetArgs when the skin prize is won.
        /// </summary>
        private int skinCountDown = 7200;
        /// <summary>
        /// Winning tier from CreateBonus: 0 is the skin, 1 to 3 are 75, 100 and 125 gold, and -1
        /// until rolled.
        /// </summary>
        private int bonusLevel = -1;
        private Sprite hightLightStar;
        private Sprite noSkinBg;
        private Sprite skinBg;
        private Button freeSpinBtn;
        private bool canLottery;
        /// <summary>
        /// Locked skin offered as the tier-0 prize; it is null until CreateBonus finds one, and
        /// IStartLottery waits on it.
        /// </summary>
        private GameItem.SkinData skinBonus;
        /// <summary>
        /// Star count from Utils.GetNowStar; it decides which stars animate and whether the crown
        /// replaces them.
        /// </summary>
        private int curStarToShow;
        /// <summary>
        /// Set once the rewarded video has played, so a won skin is recorded as Rewarded rather
        /// than Free.
        /// </summary>
        private bool showVideo;
        /// <summary>
        /// Reward slots: the children of RewardPanel except the Select highlight. Before the
        /// shuffle in CreateBonus the list index is the tier; after it, the list follows the slots'
        /// on-screen positions.
        /// </summary>
        private List<RectTransform> bonusAnchor;
        /// <summary>
        /// Slot holding the winning tier. It is kept by reference so it still identifies the winner
        /// after the shuffle.
        /// </summary>
        private RectTransform lastBonusAnchor;
        /// <summary>
        /// Filled by CreateBonus with each slot's icon sprite and gold value.
        /// </summary>
        private Dictionary<RectTransform, Sprite> anchorSprite;
        private Dictionary<RectTransform, int> anchorGoldValue;
        /// <summary>
        /// Highlight frame that is moved onto whichever slot the spin currently points at.
        /// </summary>
        private RectTransform selectBonus;

        public override void OnCreateInstance()
        {
            this.hightLightStar = Resources.Load<Sprite>("views/UI_STAR_01");
            // Slot backgrounds used by CreateBonus: coin slots get noSkinBg and the skin slot gets
            // skinBg.
            this.noSkinBg = MonoSingleton<com.puzzle.minigame.manager.PoolManager>.instance.LoadSprite("views/UI_WIN", "UI_WIN_coinbottom");
            this.skinBg = MonoSingleton<com.puzzle.minigame.manager.PoolManager>.instance.LoadSprite("views/UI_WIN", "UI_WIN_skinbottom");
        }

        public override void OnDestroyInstance()
        {
        }

        protected override void InitView()
        {
            // Marks the game as won and finishes the chapter before any UI work. When FirstEnter
            // is set, the extra Victory event is sent in addition to the regular one.
            BaseView<CuttingGame>.instance.PlayState = PlayState.Victory;
            BaseView<CuttingGame>.instance.OnChapterFinish();
            if (BaseView<CuttingGame>.instance.FirstEnter)
            {
                MonoSingleton<StatisticsTools>.instance.OnGameEvent(GameEvent.Victory, true, BaseView<CuttingGame>.instance.CostTime);
            }
            MonoSingleton<StatisticsTools>.instance.OnGameEvent(GameEvent.Victory, BaseView<CuttingGame>.instance.CostTime);
            base.PopView();
            // Resets the spin state each time the view opens; canLottery true lets the first spin
            // run.
            this.skinBonus = null;
            this.canLottery = true;
            this.showVideo = false;
            this.viewRoot = GameObject.Find("VictoryView_ui/Bg").transform;
            this.freeSpinBtn = this.viewRoot.Find("FreeSpin").GetComponent<Button>();
            RewardButton rewardButton = this.freeSpinBtn.GetComponent<RewardButton>();
            if (null != rewardButton)
            {
                // This reward callback is the only place in the shown code that starts the spin,
                // and it marks the prize as earned through the video.
                rewardButton.callBackReward = delegate
                {
                    this.canLottery = true;
                    this.showVideo = true;
                    this.StartLottery();
                    MonoSingleton<StatisticsTools>.instance.OnShowVideo(ViewType.Spin);
                };
                rewardButton.button.onClick.AddListener(delegate
                {
                    MonoSingleton<StatisticsTools>.instance.OnButtonClick(ButtonType.SpinLottery);
                });
            }
            // The chapter index is zero-based, so chapter 0 shows "Level 1".
            this.viewRoot.Find("LevelText").GetComponent<Text>().text = $"Level {Model<MyUserData>.Instance.UserNowChapterIndex + 1}";
            this.viewRoot.Find("NextLevelBtn").GetComponent<Button>().onClick.AddListener(new UnityAction(this.NextPassFunction));
            this.viewRoot.Find("VictoryBackBtn").GetComponent<Button>().onClick.AddListener(new UnityAction(this.GoBackFunction));
            this.viewRoot.Find("RePlayBtn").GetComponent<Button>().onClick.AddListener(new UnityAction(this.GoRestartFunction));
            // Star nodes are named star1 to starN, one per possible star.
            int length = MyUserData.MAX_STAR_PER_CHAPTER;
            this.stars = new GameObject[length];
            for (int i = 0; i < length; i++)
            {
                this.stars[i] = this.viewRoot.Find($"Stars/star{i + 1}").gameObject;
            }
            this._crown = this.viewRoot.Find("Stars/crown_Image");
            this.starText = this.viewRoot.Find("Stars/Text").GetComponent<Text>();
            this.AddPopViewListener();
            Model<MyUserData>.Instance.CheckItemsVisible();
            // JudgeStart must run before SetStart because it fills curStarToShow, which SetStart
            // and the star animation read; its return value is not used here.
            this.JudgeStart();
            this.SetStart(this.curStarToShow);
            // Raises UserGoChapterIndex so it never lags behind the current chapter, then saves to
            // disk.
            if (Model<MyUserData>.Instance.UserGoChapterIndex < Model<MyUserData>.Instance.UserNowChapterIndex)
            {
                Model<MyUserData>.Instance.UserGoChapterIndex = Model<MyUserData>.Instance.UserNowChapterIndex;
            }
            if (Model<MyUserData>.Instance != null)
            {
                MonoSingleton<CSVTools>.instance.WriteFile();
            }
            this.UpdateText();
            // InitLottery needs viewRoot, which is set above, and it rolls the prize now so the
            // prize is ready before the player starts the spin.
            this.InitLottery();
            this.ChangeUserPets();
            // If the chapter after this one falls on the next page, the cleared chapter was the
            // last level of its page, which triggers the achievement.
            int nextPageIndex = Utils.ChapterIndex2PageIndex(Model<MyUserData>.Instance.UserNowChapterIndex + 1);
            if (nextPageIndex == (Model<MyUserData>.Instance.UserNowPageIndex + 1))
            {
                MonoSingleton<StatisticsTools>.instance.OnAchievement(new AchievementArgs(AchievementType.OnClearPageLastLevel, Model<MyUserData>.Instance.UserNowPageIndex));
            }
            this.AdaptationFunction();
        }

        private void UpdateText()
        {
            GoldBtn.UpdateTexts();
        }

        /// <summary>
        /// Keeps the raw star count for display, passes it to UpdateStar and returns that call's
        /// result.
        /// </summary>
        private int JudgeStart()
        {
            int nowStar = Utils.GetNowStar();
            this.curStarToShow = nowStar;
            nowStar = Model<MyUserData>.Instance.UpdateStar(nowStar);
            return nowStar;
        }

        /// <summary>
        /// Labels the result "Perfect" only for the maximum star count, then starts the star
        /// animation after 0.8 s. Invoke looks the method up by name, so PlayStarAnimation must
        /// keep that name.
        /// </summary>
        private void SetStart(int count)
        {
            bool perfect = count == MyUserData.MAX_STAR_PER_CHAPTER;
            if (null != this.starText)
            {
                if (perfect)
                {
                    this.starText.text = "Perfect";
                }
                else
                {
                    this.starText.text = "Success";
                }
            }
            base.Invoke("PlayStarAnimation", 0.8f);
        }

        private void PlayStarAnimation()
        {
            this.PlayStarAnim(0);
        }

        /// <summary>
        /// Animates stars one by one: each earned star's animation calls this method again with the
        /// next index when it completes, and the chain stops at the first unearned star. Once the
        /// index passes the end with every star earned, the stars are hidden and the crown
        /// animation plays instead. Example: with 2 of 3 stars, star 0 plays, then star 1, then the
        /// call for index 2 finds 2 is not below 2 and stops; a click sound plays on each of the
        /// three calls.
        /// </summary>
        private void PlayStarAnim(int indexOfStar)
        {
            MonoSingleton<AudioManager>.instance.PlayEffectMusic("Sfx_Click", true);
            if ((indexOfStar >= this.stars.Length) && (this.curStarToShow >= this.stars.Length))
            {
                foreach (GameObject star in this.stars)
                {
                    star.SetActive(false);
                }
                this._crown.transform.localScale = Vector3.one;
                this._crown.GetComponent<UGUIAnimation>().Play(true, null);
            }
            else
            {
                GameObject star = this.stars[indexOfStar];
                if (null != star)
                {
                    if (indexOfStar < this.curStarToShow)
                    {
                        UGUIAnimation animation = star.GetComponent<UGUIAnimation>();
                        animation.Play(true, () => this.PlayStarAnim(indexOfStar + 1));
                        star.transform.DOScale(1f, 0.6f);
                    }
                }
            }
        }

        /// <summary>
        /// Punches and shakes each star in turn, starting at indexOfStar, and moves on to the next
        /// star from the shake's OnComplete. Earned stars get a stronger punch and shake than
        /// unearned ones.
        /// </summary>
        private void CreateAnimationTween(int indexOfStar = 0, TweenCallback action = null)
        {
            if (indexOfStar < this.stars.Length)
            {
                GameObject star = this.stars[indexOfStar];
                if (null != star)
                {
                    star.transform.localScale = Vector3.one;
                    action = delegate {
                        this.CreateAnimationTween(indexOfStar + 1, action);
                    };
                    if (indexOfStar < this.curStarToShow)
                    {
                        star.transform.DOPunchPosition(new Vector3(1f, 0f, 0f), 0.6f, 10, 1f, false);
                        star.transform.DOShakeScale(0.6f, 1f, 10, 90f).OnComplete(action);
                    }
                    else
                    {
                        star.transform.DOPunchPosition(new Vector3(0.2f, 0.2f, 0.2f), 0.6f, 10, 1f, false);
                        star.transform.DOShakeScale(0.6f, 0.3f, 10, 90f).OnComplete(action);
                    }
                }
            }
        }

        /// <summary>
        /// A Food target plays the character's own node; a name not listed plays nothing. Other
        /// targets pick one of two nodes depending on whether the name contains "Dog".
        /// </summary>
        private void ChangeUserPets()
        {
            if (BaseView<CuttingGame>.instance.GetTargetType == ChapterTargetType.Food)
            {
                switch (Model<MyUserData>.Instance.Character.resourcesName)
                {
                    case "Cat":
                        this.PlayChildDragonBoneAnim("shenglimiao");
                        return;

                    case "02_Cat_Plush":
                        this.PlayChildDragonBoneAnim("shenglibuou");
                        return;

                    case "03_Dog":
                        this.PlayChildDragonBoneAnim("shengligou");
                        return;

                    case "04_Dog_Hashiqi":
                        this.PlayChildDragonBoneAnim("shenglihashiqi");
                        return;

                    case "05_Pig":
                        this.PlayChildDragonBoneAnim("shenglipig");
                        return;

                    case "06_Cat3":
                        this.PlayChildDragonBoneAnim("shenglicat3");
                        return;

                    case "07_Dog_keji":
                        this.PlayChildDragonBoneAnim("shenglikeji");
                        return;

                    case "08_panda":
                        this.PlayChildDragonBoneAnim("shenglipanda");
                        return;

                    case "09_Kaola":
                        this.PlayChildDragonBoneAnim("shenglikaola");
                        return;
                }
            }
            else if (Model<MyUserData>.Instance.Character.resourcesName.Contains("Dog"))
            {
                this.PlayChildDragonBoneAnim("shenglimugou");
            }
            else
            {
                this.PlayChildDragonBoneAnim("shenglimumao");
            }
        }

        /// <summary>
        /// GetReward is looked up by name across the whole scene and the named child is activated;
        /// GameObject.Find only returns active objects.
        /// </summary>
        private void PlayChildDragonBoneAnim(string nodeName)
        {
            GameObject.Find("GetReward").transform.Find(nodeName).gameObject.SetActive(true);
        }

        /// <summary>
        /// When Adaptation.screenPer is 2, scales the background, reward panel and spin button to
        /// 90% and shifts each 26 units left; the spin button also moves 18 up, and z is set to 0.
        /// </summary>
        private void AdaptationFunction()
        {
            if (Adaptation.screenPer == 2)
            {
                GameObject.Find("VictoryView_ui/Bg").transform.Find("back_Image").transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                GameObject.Find("VictoryView_ui/Bg").transform.Find("GetReward").transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                GameObject.Find("VictoryView_ui/Bg").transform.Find("FreeSpin").transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                GameObject.Find("VictoryView_ui/Bg").transform.Find("back_Image").transform.localPosition = new Vector3(GameObject.Find("VictoryView_ui/Bg").transform.Find("back_Image").transform.localPosition.x - 26f, GameObject.Find("VictoryView_ui/Bg").transform.Find("back_Image").transform.localPosition.y, 0f);
                GameObject.Find("VictoryView_ui/Bg").transform.Find("GetReward").transform.localPosition = new Vector3(GameObject.Find("VictoryView_ui/Bg").transform.Find("GetReward").transform.localPosition.x - 26f, GameObject.Find("VictoryView_ui/Bg").transform.Find("GetReward").transform.localPosition.y, 0f);
                GameObject.Find("VictoryView_ui/Bg").transform.Find("FreeSpin").transform.localPosition = new Vector3(GameObject.Find("VictoryView_ui/Bg").transform.Find("FreeSpin").transform.localPosition.x - 26f, GameObject.Find("VictoryView_ui/Bg").transform.Find("FreeSpin").transform.localPosition.y + 18f, 0f);
            }
        }

        /// <summary>
        /// Child order under RewardPanel defines each slot's tier: the first slot is tier 0 (the
        /// skin) and the following slots are tiers 1 to 3.
        /// </summary>
        private void InitLottery()
        {
            RectTransform rewardPanel = this.viewRoot.Find("GetReward/RewardPanel").GetComponent<RectTransform>();
            this.selectBonus = this.viewRoot.Find("GetReward/RewardPanel/Select").GetComponent<RectTransform>();
            this.bonusAnchor = new List<RectTransform>();
            foreach (Transform slot in rewardPanel)
            {
                if (slot == this.selectBonus)
                {
                    continue;
                }
                this.bonusAnchor.Add(slot as RectTransform);
            }
            this.CreateBonus();
            // Highlights the first slot as the starting position of the spin.
            this.ScaleLotteryRectWhenSelect(0);
        }

        /// <summary>
        /// Restarting by name stops any spin already in progress, so only one LotteryUpdate runs.
        /// StopCoroutine with a string only stops coroutines started with a string, so both calls
        /// use the name.
        /// </summary>
        private void StartLottery()
        {
            base.StopCoroutine("IStartLottery");
            base.StartCoroutine("IStartLottery");
        }

        /// <summary>
        /// Waits until CreateBonus has chosen a skin, so the spin does not proceed while no locked
        /// skin has been found.
        /// </summary>
        private IEnumerator IStartLottery()
        {
            if (this.canLottery)
            {
                this.canLottery = false;
            }
            yield return new WaitUntil(delegate {
                return null != this.skinBonus;
            });
            yield return this.LotteryUpdate();
        }

        private void NotFindSkin()
        {
            Debug.LogError("[VictoryView]已经没有皮肤可以抽了");
        }

        /// <summary>
        /// Maps a tier to its gold: 0 gives 0 (the skin prize), 1 gives 75, 2 gives 100, 3 gives
        /// 125, and any other value gives -1. Passing -1 uses the rolled bonusLevel.
        /// </summary>
        private int GetGold(int bonus = -1)
        {
            int gold;
            int tier = (bonus == -1) ? this.bonusLevel : bonus;
            switch (tier)
            {
                case 0:
                    gold = 0;
                    break;

                case 1:
                    gold = 75;
                    break;

                case 2:
                    gold = 100;
                    break;

                case 3:
                    gold = 125;
                    break;

                default:
                    gold = -1;
                    break;
            }
            return gold;
        }

        /// <summary>
        /// Rolls the winning tier, picks a random locked skin, fills every slot with its icon and
        /// gold label, then shuffles which slot sits where. It returns early without filling the
        /// slots when no locked skin exists.
        /// </summary>
        private void CreateBonus()
        {
            this.bonusLevel = -1;
            // Range excludes 13, so roll is 0 to 12: 5 of 13 rolls give tier 1, 4 give tier 2, 3
            // give tier 3, and only roll 12 gives the skin tier 0.
            int roll = UnityEngine.Random.Range(0, 13);
            if ((roll >= 0) && (roll < 5))
            {
                this.bonusLevel = 1;
            }
            if ((roll >= 5) && (roll < 9))
            {
                this.bonusLevel = 2;
            }
            if ((roll >= 9) && (roll < 12))
            {
                this.bonusLevel = 3;
            }
            if ((roll >= 12) && (roll < 13))
            {
                this.bonusLevel = 0;
            }
            this.skinBonus = null;
            IEnumerable lockSkin = Utils.GetLockSkin();
            List<GameItem.BasicGameItemsData> list = new List<GameItem.BasicGameItemsData>();
            foreach (GameItem.BasicGameItemsData item in lockSkin)
            {
                list.Add(item);
            }
            if (list.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, list.Count);
                this.skinBonus = list[index] as GameItem.SkinData;
            }
            else
            {
                this.NotFindSkin();
                return;
            }
            Sprite sprite = MonoSingleton<com.puzzle.minigame.manager.PoolManager>.instance.LoadSprite("views/home", "ui-btn-coin@2x");
            Sprite skinSprite = GameItem.SkinData.LoadIcon(this.skinBonus);
            Transform skinImage = this.viewRoot.Find("WinPopUp/MessageGround/SkinBackGround/SkinImage");
            skinImage.GetComponent<Image>().sprite = skinSprite;
            skinImage.GetComponent<Image>().SetNativeSize();
            this.anchorSprite = new Dictionary<RectTransform, Sprite>();
            this.anchorGoldValue = new Dictionary<RectTransform, int>();
            // bonus counts slots in child order and serves as both the tier and the GetGold
            // argument. Slot 0 shows the skin on the skin background; the rest show the coin on
            // the coin background, with icon and text raised 8 units.
            int bonus = 0;
            foreach (RectTransform anchor in this.bonusAnchor)
            {
                if (bonus == 0)
                {
                    this.anchorSprite.Add(anchor, skinSprite);
                    anchor.GetComponent<Image>().sprite = this.skinBg;
                    anchor.GetChild(0).GetComponent<Image>().sprite = skinSprite;
                }
                else
                {
                    this.anchorSprite.Add(anchor, sprite);
                    anchor.GetComponent<Image>().sprite = this.noSkinBg;
                    anchor.GetChild(0).GetComponent<Image>().sprite = sprite;
                    Vector2 iconRaise = new Vector2(0f, 8f);
                    (anchor.Find("icon") as RectTransform).anchoredPosition += iconRaise;
                    (anchor.Find("Text") as RectTransform).anchoredPosition += iconRaise;
                }
                anchor.GetChild(0).GetComponent<Image>().SetNativeSize();
                int gold = this.GetGold(bonus);
                Text label = anchor.GetComponentInChildren<Text>();
                if (null != label)
                {
                    // The skin slot's gold of 0 shows no label; the other slots show a label such
                    // as "+75".
                    if (gold == 0)
                    {
                        label.text = string.Empty;
                    }
                    else
                    {
                        label.text = "+" + gold.ToString();
                    }
                }
                label.color = Color.black;
                label.fontSize = 20;
                this.anchorGoldValue.Add(anchor, gold);
                bonus++;
            }
            // bonusLevel indexes the list before the shuffle, so the winner is fixed here by
            // reference before the order changes.
            this.lastBonusAnchor = this.bonusAnchor[this.bonusLevel];
            List<object> anchors = new List<object>();
            foreach (RectTransform anchor in this.bonusAnchor)
            {
                anchors.Add(anchor);
            }
            // Positions are captured in the old order and then assigned to the shuffled anchors by
            // index. Slots therefore trade places on screen while the set of positions stays the
            // same, and bonusAnchor afterwards lists slots in on-screen order, which the highlight
            // cycle follows.
            object[] shuffled = Utils.GetDisruptedItems<object>(anchors.ToArray());
            Vector2[] positions = new Vector2[this.bonusAnchor.Count];
            int positionIndex = 0;
            int count = this.bonusAnchor.Count;
            while (positionIndex < count)
            {
                positions[positionIndex] = this.bonusAnchor[positionIndex].anchoredPosition;
                positionIndex++;
            }
            this.bonusAnchor.Clear();
            int shuffledIndex = 0;
            int length = shuffled.Length;
            while (shuffledIndex < length)
            {
                this.bonusAnchor.Add(shuffled[shuffledIndex] as RectTransform);
                shuffledIndex++;
            }
            int anchorIndex = 0;
            int anchorCount = this.bonusAnchor.Count;
            while (anchorIndex < anchorCount)
            {
                this.bonusAnchor[anchorIndex].anchoredPosition = positions[anchorIndex];
                anchorIndex++;
            }
        }

        /// <summary>
        /// Moves the highlight onto a slot, scales that slot to 1.3 by 1.2 and the others back to
        /// normal over 0.2 s, and returns whether it is the winning slot. If the clamped slot is
        /// missing, the view closes and false is returned.
        /// </summary>
        private bool ScaleLotteryRectWhenSelect(int index)
        {
            int highlightIndex = Mathf.Min(this.bonusAnchor.Count - 1, index);
            if (null == this.bonusAnchor[highlightIndex])
            {
                this.CloseView();
                return false;
            }
            this.selectBonus.anchoredPosition = this.bonusAnchor[highlightIndex].anchoredPosition;
            for (int i = 0; i < 4; i++)
            {
                if (i == index)
                {
                    this.bonusAnchor[i].DOScale(new Vector3(1.3f, 1.2f, 1f), 0.2f);
                }
                else
                {
                    this.bonusAnchor[i].DOScale(Vector3.one, 0.2f);
                }
            }
            return (this.lastBonusAnchor == this.bonusAnchor[index]);
        }

        /// <summary>
        /// A gold value of 0 means the skin tier: the skin is added with skinCountDown and the
        /// popup opens. Any other tier adds its gold. In both cases the data is then written to
        /// disk.
        /// </summary>
        private void GetBonus()
        {
            string reward = string.Empty;
            if (this.GetGold(-1) == 0)
            {
                reward = " skin " + this.skinBonus.resourcesName;
                Model<MyUserData>.Instance.AddItem(new ItemGetArgs(1, this.skinBonus, this.showVideo ? FromType.Rewarded : FromType.Free, ViewType.Spin, this.skinCountDown));
                this.ToggleWinPopUpView(true);
            }
            else
            {
                int gold = this.GetGold(-1);
                reward = " gold " + gold.ToString();
                Model<MyUserData>.Instance.AddGold(gold, new CoinGetArgs(gold, FromType.Rewarded, ViewType.Spin), null);
            }
            MonoSingleton<CSVTools>.instance.WriteFile();
            Debug.LogError("[已保存]你获得了奖励:" + reward);
        }

        /// <summary>
        /// The Use button equips the won skin and saves before closing the popup; the Close button
        /// only hides it.
        /// </summary>
        private void AddPopViewListener()
        {
            this.viewRoot.Find("WinPopUp/MessageGround/CloseButton").GetComponent<Button>().onClick.AddListener(() => this.ToggleWinPopUpView(false));
            this.viewRoot.Find("WinPopUp/MessageGround/UseButton").GetComponent<Button>().onClick.AddListener(delegate {
                if (this.skinBonus != null)
                {
                    Model<MyUserData>.Instance.EquipSkin(this.skinBonus.ID);
                    MonoSingleton<CSVTools>.instance.WriteFile();
                }
                this.ToggleWinPopUpView(false);
            });
        }

        /// <summary>
        /// PopView on the popup's Canvas runs only when opening; closing just deactivates the node.
        /// </summary>
        private void ToggleWinPopUpView(bool open)
        {
            if (open)
            {
                BaseView<VictoryView>.PopView(this.viewRoot.Find("WinPopUp").GetComponent<Canvas>());
            }
            this.viewRoot.Find("WinPopUp").gameObject.SetActive(open);
        }

        /// <summary>
        /// Drives the spin. The step delay tweens from 0.5 s down to 0.05 s over 1 s, waits 1 s,
        /// slows to 0.15 s over 2 s, then slows to 0.3 s over 0.5 s. OnComplete is attached to the
        /// Sequence that Append returns, so finish turns true only after all three tweens, about
        /// 4.5 s in.
        /// </summary>
        private IEnumerator LotteryUpdate()
        {
            bool finish = false;
            float finallyDelay = 0.15f;
            float fastDelay = 0.05f;
            float fastTime = 1f;
            float delay = 0.5f;
            Tweener t1 = DOTween.To(() => delay, x => delay = x, fastDelay, 1f);
            Tweener t2 = DOTween.To(() => delay, x => delay = x, finallyDelay, 2f).SetDelay(fastTime);
            Tweener t3 = DOTween.To(() => delay, x => delay = x, finallyDelay * 2f, 0.5f);
            Sequence s = DOTween.Sequence();
            s.Append(t1);
            s.Append(t2).OnComplete(delegate {
                finish = true;
            });
            s.Append(t3);
            int counter = 0;
            // Each pass highlights the next slot (counter mod 4, so counter 5 gives index 1)
            // before testing finish. The spin therefore keeps stepping after finish until it lands
            // on lastBonusAnchor.
            while (!(this.ScaleLotteryRectWhenSelect((int) Mathf.Repeat(counter++, 4f)) && finish))
            {
                yield return new WaitForSeconds(delay);
            }
            int gold = this.GetGold(-1);
            // The counter animation runs from the current balance to balance plus the prize; the
            // gold itself is only added by GetBonus after makeSureTime.
            if (gold > 0)
            {
                GoldAddEffect effect = this.lastBonusAnchor.gameObject.AddComponent<GoldAddEffect>();
                Text textTarget = this.viewRoot.Find("VicGoldBtn/VicGoldText").GetComponent<Text>();
                if (null != textTarget)
                {
                    int startNum = Model<MyUserData>.Instance.Gold;
                    effect.ShowEffect(startNum, startNum + gold, textTarget);
                }
            }
            yield return new WaitForSeconds(this.makeSureTime);
            this.GetBonus();
            Debug.LogError("End");
        }

        private void NextPassFunction()
        {
            this.CloseView();
            BaseView<CuttingGame>.instance.NextPassFunction();
        }

        private void GoBackFunction()
        {
            this.CloseView();
            BaseView<CuttingGame>.instance.ReturnChooseFunction();
        }

        private void GoRestartFunction()
        {
            this.CloseView();
            BaseView<CuttingGame>.instance.RestartFunction();
        }

        /// <summary>
        /// Resets the time scale to normal before the base class closes the view. All three
        /// navigation buttons call this before handing control to CuttingGame.
        /// </summary>
        public override void CloseView()
        {
            Time.timeScale = 1f;
            base.CloseView();
        }
    }
}
