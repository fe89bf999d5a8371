/*
 * Runs one level of a line-cutting mini game. InitView builds the UI, loads the chapter's config
 * and spawns its items, then hooks the shared Slicer2DController. Each frame the view decides
 * whether a press may draw a line, and it refreshes the line-length bar and the stars. A polling
 * coroutine raises a bulb once the active Cat's ThinkTime reaches AutoHintDelay; the bulb leads to
 * an ad or a free hint. The hint coroutine replays the stored hint lines, freezing time until each
 * stroke is released. The finish, restart, next-level and return paths clear the spawned items and
 * fire events that switch views.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using ChapterConfig;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.manager;
using com.puzzle.minigame.model;
using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.bases;
using com.puzzle.minigame.game;
using com.puzzle.minigame.tools;

namespace com.puzzle.minigame.views
{
    /// <summary>
    /// Inherits from BaseView&lt;CuttingGame&gt;, which supplies isOpenView, ViewRoot and the
    /// static instance that the static CreateItem writes into.
    /// </summary>
    public class CuttingGame : BaseView<CuttingGame>
    {
        /// <summary>
        /// Returned by NoviceGuide and read by InitGame. FirstLevel and StilHint both reset the
        /// chapter and start the hint at once; NoGuid only resets the chapter.
        /// </summary>
        enum GuidType
        {
            NoGuid, FirstLevel, StilHint
        }
        #region Properties
        ChapterConfig.ChapterConfigData _currentChapterData;
        /// <summary>
        /// Falls back to Food while no chapter data is loaded, either before InitGame runs or when
        /// the chapter lookup returned null.
        /// </summary>
        public ChapterTargetType GetTargetType
        {
            get { return _currentChapterData == null ? ChapterTargetType.Food : _currentChapterData.basicConfig.targetType; }
        }
        /// <summary>
        /// Holds the result of OnEnterGame in InitView; when true, a second Enter statistics event
        /// is sent with the extra flag.
        /// </summary>
        public bool FirstEnter { get; private set; }

        /// <summary>
        /// Chapter index where the hint last ran; -1 means none. NoviceGuide compares against it,
        /// so re-entering the same chapter after a hint replays the hint.
        /// </summary>
        private int _lastHintChapterIndex = -1;

        /// <summary>
        /// Set to Playing in InitView. RestartFunction sets it to Fail on a first restart, and a
        /// second restart while it is Fail re-enters the level. PauseFunction only acts while it is
        /// Playing.
        /// </summary>
        public PlayState PlayState { get; set; }
        /// <summary>
        /// Added to the user's chapter index when ResetChapterConfig looks up chapter data. Because
        /// it is static, every instance shares it.
        /// </summary>
        public static int ChapterIdOffset;
        #endregion
        /// <summary>
        /// Set by Update when a press lands off any Button. GetLineInputUp consumes it on release,
        /// so the hint replay only advances after a stroke that began outside the buttons.
        /// </summary>
        private bool _sliceDown;

        /// <summary>
        /// True while a hint sequence runs. It blocks a second StartHintHelper and disables the
        /// slicer on every press in Update. It is cleared at the end of IStartHintHelper or by
        /// BrokenHint.
        /// </summary>
        private bool _inHintModel = false;

        private Transform _hintAdBtn;

        private Transform _viewRoot;

        #region UI

        private Image _evaluateFillBar;
        /// <summary>
        /// Multiplier applied to the config lineLimit: a lineLimit of 10 gives a drawingLenthLimit
        /// of 70.
        /// </summary>
        private const float ScaleLimitLength = 7;
        /// <summary>
        /// Null in editor mode or when HintAd has no RewardButton. Below FreeHintLevel it exists
        /// but has no callback attached, which StartWatchAd relies on.
        /// </summary>
        RewardButton _reward;

        /// <summary>
        /// Holds Star1..StarN from under Bar, with index 0 being Star1, in the order UpdateStars
        /// animates them.
        /// </summary>
        Image[] _stars;

        #endregion

        /// <summary>
        /// Counts restarts per chapter index for the lifetime of this view object; RestartFunction
        /// reports each new count.
        /// </summary>
        readonly Dictionary<int, int> _failTimes = new Dictionary<int, int>();

        /// <summary>
        /// The result is clamped at 0, so before OnChapterFinish sets _endTime (still 0 against a
        /// positive _startTime) the cost reads 0 rather than a negative value.
        /// </summary>
        public float CostTime
        {
            get { return Mathf.Max(0, _endTime - _startTime); }
        }

        /// <summary>
        /// Position of the Enemy item, written by CreateItem during InitGame and read afterwards by
        /// PlayMaskEnter. If a chapter has several enemies, the last one created wins.
        /// </summary>
        Vector3 _maskAppear;
        float _startTime;
        float _endTime;

        /// <summary>
        /// Last star score shown. It restarts at the maximum in InitView, so stars animate only
        /// when Utils.GetNowStar drops below it.
        /// </summary>
        int curStar = MyUserData.MAX_STAR_PER_CHAPTER;
        #region extentions

        public override void OnDestroyInstance()
        {
        }

        public override void OnCreateInstance()
        {
        }

        /// <summary>
        /// Decides on each left press, while the view is open, whether the slicer may draw. In hint
        /// mode it is always disabled; otherwise it is disabled only when the pointer is over a
        /// Button. For example, a press on pause_btn gives onObject true, so the slicer is disabled
        /// and _sliceDown stays false.
        /// </summary>
        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (!isOpenView)
                    return;
                if (null != Slicer2DController.instance)
                {
                    var onObject = IsPointerOverUIObject<Button>();

                    if (_inHintModel)
                    {
                        Slicer2DController.instance.enabled = false;
                    }
                    else
                    {
                        Slicer2DController.instance.enabled = !onObject;
                    }

                    if (!onObject)
                    {
                        _sliceDown = true;
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the line-length bar and the stars at the physics step rate rather than once
        /// per rendered frame.
        /// </summary>
        void FixedUpdate()
        {
            //执行帧检测UI
            if (isOpenView)
            {
                UpdateLineLimitUI();
            }
        }

        /// <summary>
        /// Serves as the WaitUntil predicate in IStartHintHelper. It returns true once per stroke
        /// and clears the flag, so the next hint line needs a fresh press and release.
        /// </summary>
        bool GetLineInputUp()
        {
            if (_sliceDown && Input.GetMouseButtonUp(0))
            {
                _sliceDown = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Order matters here. _viewRoot must be set before InitBoundary and the Find calls, and
        /// _reward must be resolved before InitGame, which may start a hint. InitGame must run
        /// before PlayMaskEnter, because CreateItem fills _maskAppear.
        /// </summary>
        protected override void InitView()
        {
            PlayState = PlayState.Playing;
            _startTime = Time.time;
            MonoSingleton<StatisticsTools>.instance.OnGameEvent(GameEvent.Enter);
            FirstEnter = Model<MyUserData>.Instance.GetUserChapterData().OnEnterGame(Model<MyUserData>.Instance.UserNowChapterIndex);
            if (FirstEnter)
            {
                MonoSingleton<StatisticsTools>.instance.OnGameEvent(GameEvent.Enter, true);
            }
            _inHintModel = false;
            curStar = MyUserData.MAX_STAR_PER_CHAPTER;
            KnifeEffectController.instance.UpdateKnife();

            _viewRoot = ViewRoot.transform;
            InitBoundary();
            //star init
            List<Image> starlist = new List<Image>();
            for (int i = 1; i <= MyUserData.MAX_STAR_PER_CHAPTER; i++)
            {
                starlist.Add(_viewRoot.Find("Bar/Star" + i).GetComponent<Image>());
            }
            _stars = starlist.ToArray();

            //暂停游戏
            _viewRoot.Find("pause_btn").GetComponent<Button>().onClick.AddListener(() => { PauseFunction(); });
            _viewRoot.Find("GameGoldBtn").GetComponent<Button>().onClick.AddListener(() =>
            {
                CSharpSingletion<EventManager>.Instance.TriggerMiniGameEvent("ShopView");
            });

            _viewRoot.Find("game_restart").GetComponent<Button>().onClick.AddListener(() => { RestartFunction(); });

            _hintAdBtn = _viewRoot.Find("HintAd");

            // In editor mode, or when RewardCanUse refuses, HintAd falls back to a plain click
            // that gives the hint for free. If HintAd has no RewardButton, createReward stays true
            // and no listener is added.
            var createReward = true;
            if (ConfigSettings.Configs.EDITOR_MODEL)
            {
                createReward = false;
            }
            else
            {
                _reward = _hintAdBtn.GetComponent<RewardButton>();
                if (null != _reward)
                {
                    createReward = RewardCanUse(_reward);
                    if (createReward)
                    {
                        // A completed reward starts the hint through the same StartHintHelper used
                        // by the bulb and the novice guide.
                        _reward.callBackReward += StartHintHelper;
                    }
                }
            }

            if (!createReward)
            {
                SetNoRewardBtn();
            }

            _evaluateFillBar = _viewRoot.Find("Bar/Fill").GetComponent<Image>();

            _sliceDown = false;
            if (null != Slicer2DController.instance)
            {
                Slicer2DController.instance.AddResultEvent(OnSliceEnd);
            }

            InitGame();
            PlayMaskEnter();
            // Started by name. StartHintHelperIEnum's StopAllCoroutines also ends this poll, so no
            // bulb appears once a hint has begun.
            StartCoroutine("CatStateFunction");
            AdaptScaleFunction();
            // Delayed 0.3 s so the snow swap happens after the rest of the view has been set up.
            Invoke("Snow_Function", 0.3f);
        }

        /// <summary>
        /// Plays the mask entrance toward the enemy position recorded while the chapter's items
        /// were spawned.
        /// </summary>
        void PlayMaskEnter()
        {
            CuttingGameMask mask = ViewRoot.GetComponentInChildren<CuttingGameMask>();
            mask.Play(_maskAppear, true, true, null);
        }
        
        /// <summary>
        /// Hides the object named cuting_Snow that GameObject.Find returns, which can only be an
        /// active one, then activates the child of the same name under ViewRoot.
        /// </summary>
        void Snow_Function()
        {
            GameObject.Find("cuting_Snow").SetActive(false);
            ViewRoot.transform.Find("cuting_Snow").gameObject.SetActive(true);
        }

        /// <summary>
        /// Without a usable reward, clicking HintAd starts the hint directly.
        /// </summary>
        void SetNoRewardBtn()
        {
            if (null == _hintAdBtn)
            {
                return;
            }
            _hintAdBtn.GetComponent<Button>().onClick.AddListener(StartHintHelper);
        }

        /// <summary>
        /// Below FreeHintLevel, swaps in the plain hint sprite, disables the reward and returns
        /// false, so InitView wires a free click instead. For example, with FreeHintLevel 3,
        /// chapter index 1 gets a free hint and index 3 gets the reward button.
        /// </summary>
        bool RewardCanUse(RewardButton reward)
        {

            //计算等级是否可以显示提示按钮
            if (Model<MyUserData>.Instance.UserNowChapterIndex < ConfigSettings.Configs.instance.gameSetting.FreeHintLevel)
            {
                var hintSprite = Resources.Load<Sprite>("views/UI_GAME_01/UI_game_hint@3x");
                if (null != hintSprite && null != reward.button && null != reward.button.image)
                {
                    reward.button.image.sprite = hintSprite;
                }
                reward.DisableReward();
                return false;
            }
            else
            {
                reward.enabled = true;
                return true;
            }
        }

        /// <summary>
        /// Every branch reloads the chapter; the two guide cases also start the hint immediately.
        /// CSVTools.WriteFile runs after the items are spawned.
        /// </summary>
        void InitGame()
        {
            var guideType = this.NoviceGuide();

            switch (guideType)
            {
                case GuidType.FirstLevel:
                    ResetChapterConfig();
                    StartHintHelper();
                    break;

                case GuidType.StilHint:
                    ResetChapterConfig();
                    StartHintHelper();
                    break;

                default:
                    ResetChapterConfig();
                    break;
            }

            MonoSingleton<CSVTools>.instance.WriteFile();
        }

        /// <summary>
        /// Restores timeScale because the hint replay may have frozen it at 0. BrokenHint then
        /// stops CatStateFunction and any hint coroutine.
        /// </summary>
        public override void CloseView()
        {
            base.CloseView();
            Time.timeScale = 1;
            BrokenHint();
        }

        /// <summary>
        /// Only for Adaptation.screenPer 2. It moves the four buttons to fixed x values, shrinks
        /// Bar to 0.86, pulls each wall in by 18 and raises the floor by 130 while narrowing it by
        /// one unit. It runs after InitBoundary, so it adjusts the positions computed there.
        /// </summary>
        void AdaptScaleFunction()
        {
            if (Adaptation.screenPer == 2)
            {
                gameObject.transform.Find("CuttingGame_ui").Find("pause_btn").transform.localPosition =
                        new Vector3(-284, gameObject.transform.Find("CuttingGame_ui").Find("pause_btn").transform.localPosition.y, 0);
                gameObject.transform.Find("CuttingGame_ui").Find("game_restart").transform.localPosition =
                        new Vector3(-225, gameObject.transform.Find("CuttingGame_ui").Find("game_restart").transform.localPosition.y, 0);
                gameObject.transform.Find("CuttingGame_ui").Find("GameGoldBtn").transform.localPosition =
                        new Vector3(245, gameObject.transform.Find("CuttingGame_ui").Find("GameGoldBtn").transform.localPosition.y, 0);
                gameObject.transform.Find("CuttingGame_ui").Find("HintAd").transform.localPosition =
                        new Vector3(229, gameObject.transform.Find("CuttingGame_ui").Find("HintAd").transform.localPosition.y, 0);

                gameObject.transform.Find("CuttingGame_ui").Find("Bar").transform.localScale = new Vector3(0.86f, 0.86f, 1f);

                Transform wallLeft = _viewRoot.Find("Boundary/wall/wall_left");
                Transform wallRight = _viewRoot.Find("Boundary/wall/wall_right");
                Transform floor = _viewRoot.Find("Boundary/floor");
                wallLeft.transform.localPosition = new Vector3(wallLeft.localPosition.x + 18f, wallLeft.transform.localPosition.y, 0);
                wallRight.transform.localPosition = new Vector3(wallRight.localPosition.x-18f, wallRight.transform.localPosition.y, 0);
                floor.transform.localPosition = new Vector3(floor.localPosition.x, floor.transform.localPosition.y+130, 0);
                floor.transform.localScale = new Vector3(floor.transform.localScale.x-1, floor.transform.localScale.y, 1);
            }
        }

        /// <summary>
        /// Shows the level one-based: chapter index 0 displays as "Level 1".
        /// </summary>
        void UpdateTexts()
        {
            GameObject.Find("CuttingGameGoldText").GetComponent<Text>().text = Model<MyUserData>.Instance.Gold.ToString();
            GameObject.Find("LevelText").GetComponent<Text>().text = "Level "+(Model<MyUserData>.Instance.UserNowChapterIndex+1).ToString();
        }

        #region fuction

        /// <summary>
        /// Divides each boundary piece's scale by the root scale so the pieces keep their world
        /// size. It then pins the floor to the bottom centre of the screen and the walls to the
        /// left and right middles, and finally nudges each by fixed local offsets. The floor's
        /// offset also adds its own y scale.
        /// </summary>
        void InitBoundary()
        {
            Vector2 _scaleFactor = _viewRoot.transform.localScale;
            Transform floor = _viewRoot.Find("Boundary/floor");
            Transform wallLeft = _viewRoot.Find("Boundary/wall/wall_left");
            Transform wallRight = _viewRoot.Find("Boundary/wall/wall_right");

            SetScale(floor, _scaleFactor);
            SetScale(wallLeft, _scaleFactor);
            SetScale(wallRight, _scaleFactor);

            floor.position = Screen2WorldPos(new Vector3(Screen.width / 2, 0));
            floor.localPosition = new Vector3(floor.localPosition.x, floor.localPosition.y - 150 + floor.localScale.y, 0);

            wallLeft.position = Screen2WorldPos(new Vector3(0, Screen.height / 2));
            wallLeft.localPosition = new Vector3(wallLeft.localPosition.x - 110, wallLeft.localPosition.y - 50, 0);

            wallRight.position = Screen2WorldPos(new Vector3(Screen.width, Screen.height / 2));
            wallRight.localPosition = new Vector3(wallRight.localPosition.x + 120, wallRight.localPosition.y - 50, 0);
            
        }

        /// <summary>
        /// Uses the negated local z of the UI camera as the depth. For a camera at local z -10, the
        /// screen point is placed 10 units in front of it.
        /// </summary>
        Vector3 Screen2WorldPos(Vector3 screenPos)
        {
            Vector3 pos = new Vector3(screenPos.x, screenPos.y, -CameraManager.getUICamera.transform.localPosition.z);
            return CameraManager.getUICamera.ScreenToWorldPoint(pos);
        }

        /// <summary>
        /// Only x and y are divided; z keeps its value. A zero component in the factor would
        /// produce an infinite scale.
        /// </summary>
        void SetScale(Transform trans, Vector3 scaleFactor)
        {
            Vector3 newScale = trans.localScale;
            newScale.x /= scaleFactor.x;
            newScale.y /= scaleFactor.y;
            trans.localScale = newScale;
        }

        /// <summary>
        /// Polls every 0.5 s while the view is open. With AutoHintDelay 10, the bulb appears within
        /// about half a second after ThinkTime reaches 10. UserNeedHelp runs at most once per run
        /// of this coroutine.
        /// </summary>
        IEnumerator CatStateFunction()
        {
            int hintTime = ConfigSettings.Configs.instance.gameSetting.AutoHintDelay;
            while (isOpenView)
            {
                yield return new WaitForSeconds(0.5f);
                Cat cat = Cat.GetActiveInstance();
                if (null != cat && cat.ThinkTime() >= hintTime)
                {
                    // While the bulb's ad button is disabled the loop keeps polling rather than
                    // ending, so help can still be offered later. _reward is null in editor mode
                    // or when HintAd has no RewardButton: the bulb then gives the hint for free.
                    if (null != _reward && !_reward.button.enabled)
                    {
                        continue;
                    }

                    UserNeedHelp();
                    break;
                }
            }
        }

        /// <summary>
        /// The fill shows the remaining line length: if 25% of the limit has been drawn, fillAmount
        /// is 0.75. The star check runs even without the fill bar.
        /// </summary>
        void UpdateLineLimitUI()
        {
            if (null == Slicer2DController.instance)
            {
                return;
            }

            if (null != _evaluateFillBar)
            {
                _evaluateFillBar.fillAmount = 1 - Slicer2DController.instance.getDrawingLimitPercent;
                // The IsInvoking guard makes sure the blinking starts only once; it stops once line
                // length is available again.
                if (_evaluateFillBar.fillAmount <= 0 && !IsInvoking("RedBarShake"))
                {
                    ViewRoot.transform.Find("Bar").Find("bar_red").gameObject.SetActive(true);
                    InvokeRepeating("RedBarShake", 0, 0.3f);
                }
                else if (_evaluateFillBar.fillAmount > 0 && IsInvoking("RedBarShake"))
                {
                    CancelInvoke("RedBarShake");
                    ViewRoot.transform.Find("Bar").Find("bar_red").gameObject.SetActive(false);
                }
            }
            // Star animations replay only when the score changes, which avoids restarting them
            // every physics step.
            int starScore = Utils.GetNowStar();
            if (starScore != curStar)
            {
                curStar = starScore;
                UpdateStars(starScore);
            }
        }

        /// <summary>
        /// Called every 0.3 s once the bar is empty; flipping bar_red's active state makes it
        /// blink.
        /// </summary>
        private void RedBarShake()
        {
            if(ViewRoot.transform.Find("Bar").Find("bar_red").gameObject.activeSelf==false)
            {
                ViewRoot.transform.Find("Bar").Find("bar_red").gameObject.SetActive(true);
            }
            else
            {
                ViewRoot.transform.Find("Bar").Find("bar_red").gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Plays the animation on the first (max - starScore) stars, starting from Star1. With a
        /// maximum of 3 and a score of 1, Star1 and Star2 play. Stars already lost are replayed on
        /// each later drop.
        /// </summary>
        void UpdateStars(int starScore)
        {
            int max = MyUserData.MAX_STAR_PER_CHAPTER;
            int min = max - starScore;
            for (int i = 0; i < min; i++)
            {
                Utils.DebugTest("starScore", starScore, "i", i);
                _stars[i].GetComponent<UGUIAnimation>().Play(true);
            }
        }

        /// <summary>
        /// Only called from ResetChapterConfig after the chapter data has loaded, so
        /// _currentChapterData is set. It shows or hides the scene object named Boundary per
        /// hasBoundary.
        /// </summary>
        void BondaryCheck()
        {
            GameObject bondary = GameObject.Find("Boundary");
            if (null != bondary)
            {
                bondary.SetActive(_currentChapterData.basicConfig.hasBoundary);
            }
        }

        void OnSliceEnd(Slice2D slice)
        {

        }

        /// <summary>
        /// Moves the bulb in and enlarges it over 1 s, then drains its yellow fill over 5 s and
        /// calls BulbBack if it was never clicked. A click kills both tweens, starts the ad or free
        /// hint and sends the bulb back. DOKill first stops any tweens still running on the bulb.
        /// </summary>
        void UserNeedHelp()
        {
            var bulbTrans = _viewRoot.Find("bulb");
            bulbTrans.DOKill();
            var seq = DOTween.Sequence();
            seq.Append(bulbTrans.DOLocalMove(new Vector3(10, -390.5f), 1))
                .Join(bulbTrans.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 1));

            var back = seq.Append(bulbTrans.Find("bulb_yellow").GetComponent<Image>().DOFillAmount(0, 5).OnComplete(BulbBack));

            bulbTrans.GetComponent<Button>().onClick.AddListener(() =>
            {
                seq.Kill();
                back.Kill();
                StartWatchAd();
                BulbBack();
            });
        }

        /// <summary>
        /// Moves the bulb away and scales it to zero. The yellow fill is refilled only if some
        /// remains, meaning the bulb was clicked early; after the full 5 s drain it stays at 0
        /// until StartHintHelper sets it back to 1.
        /// </summary>
        void BulbBack()
        {
            var bulbTrans = _viewRoot.Find("bulb");
            var bulb = bulbTrans.Find("bulb_yellow");
            if (null == bulbTrans || null == bulb)
            {
                return;
            }

            bulbTrans.DOLocalMove(new Vector3(230, 515), 1);
            bulbTrans.transform.DOScale(Vector3.zero, 1);

            var yellowImage = bulb.GetComponent<Image>();
            if (null != yellowImage && yellowImage.fillAmount > 0)
            {
                yellowImage.fillAmount = 1;
            }
        }

        void StartWatchAd()
        {
            // Below FreeHintLevel the reward button has no callback: the hint is free, as on HintAd.
            if (null != _reward && null != _reward.callBackReward)
            {
                _reward.OnClickRewardButton();
            }
            else
            {
                StartHintHelper();
            }
        }

        /// <summary>
        /// Several entries can reach this method: the reward callback, the free HintAd click, the
        /// bulb and InitGame. The flag is set at once so only the first one runs, while the replay
        /// itself starts 0.5 s later. The bulb pops to scale 2, then shrinks to zero after a 0.5 s
        /// delay.
        /// </summary>
        void StartHintHelper()
        {
            if (_inHintModel)
            {
                return;
            }

            _inHintModel = true;


            this.StartCoroutine("StartHintHelperIEnum");
            if (GameObject.Find("pop_content") != null)
            {
                GameObject.Destroy(GameObject.Find("pop_panel"));
                GameObject.Destroy(GameObject.Find("pop_content"));
            }

            var bulb = _viewRoot.Find("bulb");
            bulb.transform.Find("bulb_yellow").GetComponent<Image>().fillAmount = 1;
            bulb.DOLocalMove(new Vector3(5, 5), 0.01f);
            bulb.transform.DOScale(new Vector3(2f, 2f, 2f), 0.3f).OnComplete(() => { bulb.transform.DOScale(new Vector3(0, 0, 0), 0.3f).SetDelay(0.5f); }
             );

        }

        /// <summary>
        /// StopAllCoroutines ends CatStateFunction and any other coroutine on this view before the
        /// replay starts. timeScale is reset first so the replay's timed waits run at normal speed.
        /// </summary>
        IEnumerator StartHintHelperIEnum()
        {
            yield return new WaitForSeconds(0.5f);
            Time.timeScale = 1;
            StopAllCoroutines();
            this.StartCoroutine("IStartHintHelper");
        }

        /// <summary>
        /// Records the chapter so NoviceGuide replays the hint on re-entry. ResetChapterConfig
        /// respawns all items so the stored hint lines match a fresh layout.
        /// </summary>
        IEnumerator IStartHintHelper()
        {
            _lastHintChapterIndex = Model<MyUserData>.Instance.UserNowChapterIndex;
            MonoSingleton<StatisticsTools>.instance.OnButtonClick(ButtonType.LineHint);
            ResetChapterConfig();

            var i = 0;
            // A chapter without data (never saved in the editor) or with an empty hint list shows
            // no hint and leaves hint mode.
            var iMax = null == _currentChapterData ? 0 : _currentChapterData.hintConfig.lines.Count;
            var lastTime = 0f;
            var lines = null == _currentChapterData ? null : _currentChapterData.hintConfig.lines;
            while (i < iMax)
            {
                // timeLine values are cumulative, so each wait is the difference from the previous
                // line: timeLines 1 and 3 give waits of 1 s, then 2 s.
                yield return new WaitForSeconds(_currentChapterData.hintConfig.lines[i].timeLine - lastTime);

                // 显示提示
                HintTools.ShowHint(lines[i]);
                HintTools.AnimFollowHint(lines[i].points, "views/UI_GAME_01", "UI_game_finger@3x");

                // Freezes physics and scaled timers while the player traces the line. WaitUntil is
                // still checked every frame at timeScale 0, so the stroke can complete.
                Time.timeScale = 0;
                if (GameObject.Find("pop_content") != null)
                {
                    GameObject.Destroy(GameObject.Find("pop_panel"));
                    GameObject.Destroy(GameObject.Find("pop_content"));
                }

                yield return new WaitUntil(GetLineInputUp);

                HintTools.Clear();
                // Cuts along the hint line's points once the player has released the stroke; time
                // resumes afterwards so the pieces can fall.
                HintTools.CutHint(_currentChapterData.hintConfig.lines[i].points.ToList());
                Time.timeScale = 1;
                lastTime = _currentChapterData.hintConfig.lines[i].timeLine;

                ++i;
                if (i >= iMax)
                {
                    break;
                }
            }

            // Removes any remaining hint visuals and waits one frame before leaving hint mode, so
            // the release that ended the last line is not treated as a new press.
            HintTools.Clear();
            yield return null;

            _inHintModel = false;
        }

        #region network item

        /// <summary>
        /// Spawns the chapter's items in config order through CreateItem.
        /// </summary>
        static void InitGoods(ChapterConfigData datas)
        {
            foreach (var t in datas.itemConfig.items)
            {
                CreateItem(t);
            }
        }

        /// <summary>
        /// Player items use Cat.InitCat as the template; every other type loads
        /// prefabs/goods/&lt;type path&gt;/&lt;itemName&gt; from Resources. The copy is registered
        /// with CutGameGit so DestroySceneAllThings can remove it. It is then placed, layered and
        /// given physics settings according to the config.
        /// </summary>
        public static GameObject CreateItem(GameItemConfig.ItemInfo i)
        {
            var subPath = Utils.GetTypePath(i.type);
            GameObject origin;
            if (i.type == GameItemConfig.ItemType.Player)
            {
                origin = Cat.InitCat();
            }
            else
            {
                origin = Resources.Load("prefabs/goods/" + subPath + "/" + i.itemName) as GameObject;
            }
            if (i.type == GameItemConfig.ItemType.Enemy)
            {
                instance._maskAppear = i.position;
            }
            var item = GameObject.Instantiate(origin);
            MonoSingleton<CutGameGit>.instance.AddGoods(item);

            item.transform.position = i.position;
            item.transform.localScale = i.localScale;
            item.transform.rotation = Quaternion.Euler(new Vector3(0, 0, i.angleZ));
            item.gameObject.name = i.itemName;
            Model<LayerManager>.Instance.SetLayer(item.GetComponent<SpriteRenderer>(), LayerGroup.Default, i.sortInLayer);

            var vgg = item.GetComponent<VanishGameGoods>();

            var r2d = item.GetComponent<Rigidbody2D>();
            //为没有Rigibody2D的物体加组件
            if (null == r2d)
            {
                r2d = item.AddComponent<Rigidbody2D>();
            }
            // Items tagged FixedItem and JointParent items are kinematic, so they are not moved by
            // gravity or collisions.
            if (item.tag == "FixedItem" || i.type == GameItemConfig.ItemType.JointParent)
            {
                r2d.bodyType = RigidbodyType2D.Kinematic;
            }
            // A fixed position freezes movement. AnotherLayer goods go further and become static
            // bodies.
            if (i.fixedPosition)
            {
                r2d.constraints = RigidbodyConstraints2D.FreezePosition;
                if (null != vgg && vgg.type == GoodsType.AnotherLayer)
                {
                    r2d.bodyType = RigidbodyType2D.Static;
                }
            }

            // The Gear speed is applied only when it is non-zero and the item has a Gear
            // component.
            if (i.selfRotateSpeed != 0 && item.GetComponent<Gear>())
            {
                item.GetComponent<Gear>().rotatespeed = i.selfRotateSpeed;
            }

            if (i.patrolEnable)
            {
                item.AddComponent<Patrol>().Init(i);
            }

            if (i.type == GameItemConfig.ItemType.Enemy || i.type == GameItemConfig.ItemType.Player)
            {
                //方块原本就有质量
            }
            else
            {
                //设置物体的质量，随着面积同步等比变化
                r2d.mass *= Utils.GetMassScale(r2d.transform);
            }

            // Decorate items are visual only. Destroy removes the components at the end of the
            // frame, so the mass change above has no effect for them.
            if (i.type == GameItemConfig.ItemType.Decorate)
            {
                Destroy(item.GetComponent<Rigidbody2D>());
                Destroy(item.GetComponent<Collider2D>());
            }

            //连接
            if (i.attach != null)
            {
                // The attached item is created recursively only when this item has a MyRope, and
                // nested attachments recurse again. Clearing the attached body's constraints lets
                // it swing even if its own config froze its position.
                var rope = item.GetComponent<MyRope>();
                GameObject attachObj =null;
                if(null!=rope)
                {
                    attachObj = CreateItem(i.attach);
                }
               
                if (null != attachObj)
                {
                    rope.connectedBody = attachObj;
                    rope.Init();
                    var rb2d = attachObj.GetComponent<Rigidbody2D>();
                    if(null!=rb2d)
                    {
                        rb2d.constraints = RigidbodyConstraints2D.None;
                    }
                }

            }

            return item;
        }

        #endregion

        /// <summary>
        /// Clears the items and closes the view before firing EnterGameCut, then resets timeScale
        /// in case a hint had left it at 0.
        /// </summary>
        void ReEnterGame()
        {
            MonoSingleton<CutGameGit>.instance.DestroySceneAllThings();
            CloseView();
            CSharpSingletion<EventManager>.Instance.TriggerMiniGameEvent("EnterGameCut");
            Time.timeScale = 1;
        }
        /// <summary>
        /// Destroys the current items first, so the repeated calls from InitGame and
        /// IStartHintHelper never duplicate them. With no data it shows ComingSoon and returns,
        /// leaving the slicer limit and the texts untouched.
        /// </summary>
        void ResetChapterConfig()
        {
            MonoSingleton<CutGameGit>.instance.DestroySceneAllThings();
            _currentChapterData = MonoSingleton<ChapterDataTools>.instance.Get(Model<MyUserData>.Instance.UserNowChapterIndex + ChapterIdOffset);
            if (_currentChapterData != null)
            {
                InitGoods(_currentChapterData);
            }
            else
            {
                ComingSoon();
                return;
            }
            var limit = _currentChapterData.basicConfig.lineLimit;
            Slicer2DController.instance.drawingLenthLimit = limit * ScaleLimitLength;
            Slicer2DController.instance.ResetDraingLenth();
            BondaryCheck();
            UpdateTexts();
        }

        /// <summary>
        /// Shows CommingSoonText with raycastTarget off, so the image does not catch pointer
        /// raycasts.
        /// </summary>
        void ComingSoon()
        {
            Transform coming = _viewRoot.Find("CommingSoonText");
            if (null != coming)
            {
                if (null != coming.GetComponent<Image>())
                {
                    coming.GetComponent<Image>().raycastTarget = false;
                }

                if (null != coming.gameObject)
                {
                    coming.gameObject.SetActive(true);
                }
            }

        }
        #endregion

        #region finish
        /// <summary>
        /// RewindAll(true) rewinds every running tween, BrokenHint stops the coroutines, and
        /// _endTime fixes CostTime for the finished run.
        /// </summary>
        public void OnChapterFinish()
        {
            DOTween.RewindAll(true);
            BrokenHint();
            _endTime = Time.time;
           
        }

        void BrokenHint()
        {
            StopAllCoroutines();
            _inHintModel = false;
        }

        
        /// <summary>
        /// Closes the view, clears the spawned items, then asks for the chapter selection view.
        /// </summary>
        public void ReturnChooseFunction()
        {
            CloseView();
            MonoSingleton<CutGameGit>.instance.DestroySceneAllThings();
            CSharpSingletion<EventManager>.Instance.TriggerMiniGameEvent("ChooseChapter");
        }

        /// <summary>
        /// Same teardown as ReturnChooseFunction, but fires MainView instead.
        /// </summary>
        public void ToMainMenu()
        {
            CloseView();
            MonoSingleton<CutGameGit>.instance.DestroySceneAllThings();
            CSharpSingletion<EventManager>.Instance.TriggerMiniGameEvent("MainView");
        }

        /// <summary>
        /// Pausing is ignored while the view is closed or once PlayState has left Playing, for
        /// example after a first restart.
        /// </summary>
        public void PauseFunction()
        {
            if (!isOpenView)
            {
                return;
            }
            if (PlayState != PlayState.Playing)
            {
                return;
            }
            CSharpSingletion<EventManager>.Instance.TriggerMiniGameEvent("PauseView");
        }

        /// <summary>
        /// Stops the hint and tweens at once, then restarts after a 0.1 s Invoke, which counts in
        /// scaled time.
        /// </summary>
        public void GameOver()
        {
            OnChapterFinish();
            Invoke("RestartFunction", 0.1f);
        }

        /// <summary>
        /// If the next chapter is unlocked, advances the index and re-enters the level. Otherwise
        /// it queues the unlock window on ChooseChapter's open callback and returns to chapter
        /// selection, keeping the current index.
        /// </summary>
        public void NextPassFunction()
        {
            if (Utils.CheckUnlockChapter(Model<MyUserData>.Instance.UserNowChapterIndex + 1))
            {
                Model<MyUserData>.Instance.UserNowChapterIndex += 1;
            }
            else//关卡未开放:关掉此界面，转到选择关卡界面
            {
                BaseView<ChooseChapter>.instance.OnOpenView(() =>
                {
                    BaseView<ChooseChapter>.instance.ToggleUnlockWindow(true);
                });

                ReturnChooseFunction();
                return;
            }
            ReEnterGame();
        }

        /// <summary>
        /// In editor mode, or on a second restart while PlayState is Fail, it re-enters at once.
        /// Otherwise it marks Fail and lets AdTools.OnFail decide; a false result re-enters
        /// immediately. In both non-editor first-restart cases the fail count is updated.
        /// </summary>
        public void RestartFunction()
        {
            if (!isOpenView)
            {
                return;
            }
            //编辑器模式
            if (ConfigSettings.Configs.EDITOR_MODEL)
            {
                ReEnterGame();
                return;
            }
            if (PlayState == PlayState.Fail)
            {
                ReEnterGame();
                return;
            }
            PlayState = PlayState.Fail;

            if (!MonoSingleton<AdTools>.instance.OnFail())
            {
                ReEnterGame();
            }

            var chapterIndex = Model<MyUserData>.Instance.UserNowChapterIndex;
            if (!_failTimes.ContainsKey(chapterIndex))
            {
                _failTimes.Add(chapterIndex, 0);
            }
            // The compound assignment yields the new value, so the first restart on chapter 4
            // stores and reports 1.
            MonoSingleton<StatisticsTools>.instance.OnGameEvent(GameEvent.Reset, _failTimes[chapterIndex] += 1);
        }



        /// <summary>
        /// 判断鼠标是否在UI上
        /// </summary>
        public static bool IsPointerOverUIObject()
        {
            // This variant reports any UI raycast hit under the mouse, not only Buttons; Update
            // uses the generic overload.
            if (EventSystem.current == null)
            {
                return false;
            }

            PointerEventData pointData = new PointerEventData(EventSystem.current);//EventSystem.current代表当前的Event system  

            pointData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);//指定鼠标的点击为屏幕点击点  

            List<RaycastResult> raycastResults = new List<RaycastResult>();

            EventSystem.current.RaycastAll(pointData, raycastResults);
            //判断raycastResults隐含就是当前鼠标是否在UI上，一系列的判断  

            return raycastResults.Count > 0;
        }

        /// <summary>
        /// Checks each hit's own GameObject for T; parent objects are not searched. With no
        /// EventSystem it reports false, so Update then lets the slicer draw.
        /// </summary>
        public static bool IsPointerOverUIObject<T>() where T : MonoBehaviour
        {
            if (EventSystem.current == null)
            {
                return false;
            }

            PointerEventData pointData = new PointerEventData(EventSystem.current);//EventSystem.current代表当前的Event system  

            pointData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);//指定鼠标的点击为屏幕点击点  
            List<RaycastResult> raycastResults = new List<RaycastResult>();

            EventSystem.current.RaycastAll(pointData, raycastResults);
            //判断raycastResults隐含就是当前鼠标是否在UI上，一系列的判断  
            foreach (RaycastResult r in raycastResults)
            {
                if (r.gameObject.GetComponent<T>())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Editor mode never guides. The same chapter as the last hint gives StilHint; otherwise
        /// the memory is cleared and chapter 0 gives FirstLevel. For example, after a hint on
        /// chapter 5, a restart of chapter 5 replays it, while moving on to chapter 6 resets the
        /// memory to -1.
        /// </summary>
        GuidType NoviceGuide()
        {
            if (ConfigSettings.Configs.EDITOR_MODEL)
            {
                return GuidType.NoGuid;
            }
            if (Model<MyUserData>.Instance.UserNowChapterIndex == _lastHintChapterIndex)
            {
                return GuidType.StilHint;
            }
            _lastHintChapterIndex = -1;

            if (Model<MyUserData>.Instance.UserNowChapterIndex == 0)
            {
                return GuidType.FirstLevel;
            }

            return GuidType.NoGuid;
        }

        #endregion
        #endregion
    }
}
