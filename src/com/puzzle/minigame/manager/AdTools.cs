/*
 * Loads, pools and shows ads on top of AdController. InitTools starts a coroutine that waits for
 * CSV data, adds and subscribes to the controller, builds one pool and one ADPlayInfo per AdType,
 * then requests an interstitial and a rewarded video. Controller messages drive the pools: READY
 * adds a unit, CLOSED removes it and schedules a reload, and ERROR retries after a configured
 * wait. Game-flow hooks such as OnVictory, OnFail, OnPause and OnExit call ShowAD, which picks the
 * first named unit that is pooled and passes CanShow's removal, time-limit and readiness checks. A
 * rewarded video's callback is stored when it starts and runs only on the REWARDED message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.puzzle.minigame.bases;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.model;
using com.puzzle.minigame.tools;
using com.puzzle.minigame.views;
using ConfigSettings;
using UnityEngine;

namespace com.puzzle.minigame.manager
{
    public class AdTools : MonoSingleton<AdTools>
    {
        /// <summary>
        /// 广告调用规则接口
        /// </summary>
        public interface IADPlayRule
        {
            /// <summary>
            /// Each method receives the shared check counter by ref, may increment or reset it, and
            /// returns whether an interstitial should be attempted.
            /// </summary>
            bool OnVictory(AdType adType, ref int ruleCheckTimes);
            bool OnFail(AdType adType, ref int ruleCheckTimes);
        }

        /// <summary>
        /// 广告调用规则
        /// </summary>
        public class ADPlayRule : IADPlayRule
        {
            public ADPlayRule() { }

            /// <summary>
            /// Shared gate for wins and fails. Stages 1–10 (chapter index 0–9) return false without
            /// counting. Later stages count every check and return true when the count reaches the
            /// threshold configured for the stage band and event, resetting the count to 0.
            /// Example: with threshold 3 at stage 15, checks return false, false, true, and then
            /// counting starts over.
            /// </summary>
            private static bool ShowInterLogicCheck(GameEvent eventType, AdType adType, ref int ruleCheckTimes)
            {
                //检测插屏广告
                bool can_ShowInter = false;

                if (adType != AdType.INTERSTITIAL)
                {
                    return false;
                }

                var curStage = Model<MyUserData>.Instance.UserNowChapterIndex + 1;
                if (curStage <= 10)//取消前几关的插屏
                    return can_ShowInter;

                int showInterTimes = 0;
                if (eventType == GameEvent.Victory)
                {
                    if (curStage <= 20) { showInterTimes = ConfigSettings.Configs.instance.adSetting.Victory_ShowInter_Stage_10_20; }
                    else { showInterTimes = ConfigSettings.Configs.instance.adSetting.Victory_ShowInter_Stage_20_Infinity; }
                }
                else if (eventType == GameEvent.Reset)
                {
                    if (curStage <= 20) { showInterTimes = ConfigSettings.Configs.instance.adSetting.Fail_ShowInter_Stage_10_20; }
                    else { showInterTimes = ConfigSettings.Configs.instance.adSetting.Fail_ShowInter_Stage_20_Infinity; }
                }

                // The count grows before the threshold test, so it also rises while a threshold of
                // 0 or less keeps interstitials off.
                ruleCheckTimes++;
                if (showInterTimes <= 0)
                {
                    return false;
                }

                can_ShowInter = (ruleCheckTimes >= showInterTimes);

                if (!can_ShowInter)
                {
                    return false;
                }

                ruleCheckTimes = 0;
                return can_ShowInter;
            }

            #region IADPlayRule 实现

            /// <summary>
            /// 游戏失败时
            /// </summary>
            public bool OnFail(AdType adType, ref int ruleCheckTimes)
            {
                return ShowInterLogicCheck(GameEvent.Reset, adType, ref ruleCheckTimes);
            }

            /// <summary>
            /// 游戏胜利时
            /// </summary>
            public bool OnVictory(AdType adType, ref int ruleCheckTimes)
            {
                return ShowInterLogicCheck(GameEvent.Victory, adType, ref ruleCheckTimes);
            }

            #endregion
        }

        /// <summary>
        /// 广告播放信息类
        /// </summary>
        private class ADPlayInfo
        {
            /// <summary>
            /// Per-type timing state. Timestamps come from Utils.GetNowTimeStamp and stay 0 until
            /// the first play or load.
            /// </summary>
            private readonly AdType _adType;
            //广告最近一次显示时间戳
            private int _lastShowTimeStamp;
            //广告最近一次加载时间戳
            private int _lastLoadTimeStamp;
            //广告自上次播放后的再次播放时间延迟
            private int _timeLimitFromLastPlay;

            public ADPlayInfo(AdType adType)
            {
                _adType = adType;
            }

            /// <summary>
            /// 当前已显示 广告
            /// </summary>
            public static AdUnit CurShownAd { get; private set; }

            /// <summary>
            /// 广告播放
            /// </summary>
            /// <param name="lastPlay">播放的AD信息</param>
            public void OnPlay(AdUnit lastPlay)
            {
                // Records this type's show time and marks the unit as on screen. CurShownAd is
                // static, so one marker is shared by all types, and IsShownAD reads it.
                _lastShowTimeStamp = Utils.GetNowTimeStamp();

                if (null != CurShownAd) { Debug.LogError("you are call ADPlayInfo.OnPlay but  ,curShownAd isn't null"); }
                CurShownAd = lastPlay;
            }

            /// <summary>
            /// 广告关闭
            /// </summary>
            /// <param name="lastClose"></param>
            public void OnClose(AdUnit lastClose)
            {
                // A close without a unit clears whatever is marked as shown; otherwise only the
                // matching unit clears the marker.
                if (null == lastClose)
                {
                    CurShownAd = null;
                    return;
                }

                if (null != CurShownAd && CurShownAd.Equals(lastClose))
                {
                    CurShownAd = null;
                }
            }

            /// <summary>
            /// 广告加载
            /// </summary>
            public void OnLoad()
            {
                _lastLoadTimeStamp = Utils.GetNowTimeStamp();
            }

            #region 时间限制操作

            public void SetTimeLimit(int timeLimit)
            {
                var nowTimeStamp = Utils.GetNowTimeStamp();
                // Adding the time already passed since the last show makes CanShow, which measures
                // from the last show, effectively count timeLimit from this call. Example: last
                // show at 100 and a call at 160 with 30 give 90, so CanShow turns true once the
                // timestamp passes 190.
                var showDiff = nowTimeStamp - _lastShowTimeStamp;

                _timeLimitFromLastPlay = timeLimit + showDiff;
                Debug.Log(String.Format("timeLimitFromLastPlay {0},lastShowTimeStamp {1}", _timeLimitFromLastPlay, _lastShowTimeStamp));
            }

            public bool CanShow()
            {
                // Clamped at 0, so a last-show stamp ahead of the current time yields no negative
                // offset.
                var timeOff = Mathf.Max(0, Utils.GetNowTimeStamp() - _lastShowTimeStamp);

                //无限制项
                if (0 == _timeLimitFromLastPlay)
                {
                    //如果未设置,直接使用读取的配置
                    switch (_adType)
                    {
                        case AdType.INTERSTITIAL:
                            // Only interstitials have a configured default. Other types keep 0, so
                            // any positive elapsed time lets them show.
                            _timeLimitFromLastPlay = ConfigSettings.Configs.instance.adSetting.InterstitialShowTimeLimit;
                            break;
                        case AdType.BANNER:
                            break;
                        case AdType.REWARDVIDEO:
                            break;
                        case AdType.NATIVE:
                            break;
                        case AdType.UNKNOWN:
                            break;
                    }
                }
                bool enable = timeOff > _timeLimitFromLastPlay;
                if (enable)
                {
                    Debug.Log(String.Format("show too fast {0},{1}", _timeLimitFromLastPlay, timeOff));
                    // Once a show is allowed, the limit is cleared, so the next check falls back
                    // to the configured default rather than a limit set by SetTimeLimit.
                    _timeLimitFromLastPlay = 0;
                }

                return enable;
            }

            public bool CanLoad()
            {
                // Throttles load requests: the result is true only when more than MinLoadTimeDelay
                // has passed since OnLoad last ran. OnLoad runs only for named loads in
                // TryReloadAD.
                var timeOff = Mathf.Max(0, Utils.GetNowTimeStamp() - _lastLoadTimeStamp);

                var timeLimit = ConfigSettings.Configs.instance.adSetting.MinLoadTimeDelay;

                return timeOff > timeLimit;
            }

            #endregion
        }

        private AdController _adController = null;

        /// <summary>
        /// One rule instance serves both outcomes. The counter it updates,
        /// Victory_Fail_PlayInter_Times, is shared by wins and fails.
        /// </summary>
        private readonly AdTools.IADPlayRule adRule = new AdTools.ADPlayRule();
        private bool firstTimeEnterMainView = true;

        private int curWinNumber = 0;
        private int fallTimeStamp = 0;

        /// <summary>
        /// Set by the first InitBanner call that passes the enable and removal checks, so the
        /// banner lookup and show happen at most once.
        /// </summary>
        private bool initBanner = false;

        //胜/败后的插屏规则计数
        private int Victory_Fail_PlayInter_Times = 0;

        /// <summary>
        /// Holds the units reported READY, per type. The pools are built in InitLoad, and
        /// IsRewardReady is the only reader here that checks for null.
        /// </summary>
        private Dictionary<AdType, List<AdUnit>> adPools;
        private Dictionary<AdType, AdTools.ADPlayInfo> _adPlayInfo;

        /// <summary>
        /// 是否开启广告功能
        /// </summary>
        public static bool enable
        {
            get
            {
                // Each show path checks this first. It stays false in editor mode and until the
                // controller exists and reports ready.
                return (null != AdTools.instance) && !ConfigSettings.Configs.EDITOR_MODEL
                       && (null != AdTools.instance._adController)
                       && AdTools.instance._adController.IsAdControllerReady();
            }
        }

        #region 初始化 和  销毁资源

        protected override void Init()
        {
        }

        protected override void DisInit()
        {
        }

        public void InitTools()
        {
            // Queued to the main thread, where the coroutine is started on Loom.Current rather
            // than on this component.
            Loom.QueueOnMainThread(() =>
            {
                Loom.Current.StartCoroutine(InitLoad());
            });
        }

        private IEnumerator InitLoad()
        {
            if (!ConfigSettings.Configs.EDITOR_MODEL)
            {
                // Waits for CSV data before the controller, pools or play info are created.
                yield return new WaitUntil(() => CSVTools.isReady);

                if (null == _adController) { _adController = gameObject.AddComponent<AdController>(); }
                // From here on, every controller message goes through DoAdMessageEvent.
                _adController.OnAdMessageEvent += this.DoAdMessageEvent;

                adPools = new Dictionary<AdType, List<AdUnit>>();
                adPools.Add(AdType.BANNER, new List<AdUnit>());
                adPools.Add(AdType.INTERSTITIAL, new List<AdUnit>());
                adPools.Add(AdType.NATIVE, new List<AdUnit>());
                adPools.Add(AdType.REWARDVIDEO, new List<AdUnit>());
                adPools.Add(AdType.UNKNOWN, new List<AdUnit>());

                _adPlayInfo = new Dictionary<AdType, AdTools.ADPlayInfo>();
                _adPlayInfo.Add(AdType.BANNER, new AdTools.ADPlayInfo(AdType.BANNER));
                _adPlayInfo.Add(AdType.INTERSTITIAL, new AdTools.ADPlayInfo(AdType.INTERSTITIAL));
                _adPlayInfo.Add(AdType.NATIVE, new AdTools.ADPlayInfo(AdType.NATIVE));
                _adPlayInfo.Add(AdType.REWARDVIDEO, new AdTools.ADPlayInfo(AdType.REWARDVIDEO));
                _adPlayInfo.Add(AdType.UNKNOWN, new AdTools.ADPlayInfo(AdType.UNKNOWN));

                // The initial loads wait until the controller reports both ready and successfully
                // initialised.
                yield return new WaitUntil(() => _adController.IsAdControllerReady() && _adController.IsInitSuccessfull());

                _adController.LoadInterstitial();
                _adController.LoadRewardedVideo();
            }
            else
            {
                yield return null;
            }
        }

        #endregion

        #region AD - Banner广告服务

        /// <summary>
        /// 初始化Banner
        /// </summary>
        private void InitBanner()
        {
            if (!enable) { return; }
            if (IsAdRemoved) { return; }

            if (initBanner)
            {
                return;
            }

            initBanner = true;
            // Uses the first ad network that has any units and that network's first banner unit.
            // Because initBanner is already set, a missing network or banner is not looked up
            // again.
            AdNetwork unityAD = AdConfigLoaderByJson.adConfig.ads.FirstOrDefault(x => x.units.Count > 0);
            if (unityAD == null) { return; }
            AdUnit fbAD = unityAD.units.FirstOrDefault(x => x.AdType == AdType.BANNER);
            if (fbAD != null)
            {
                _adController.ShowBanner(fbAD.name);
            }
        }

        public void RemoveBanner()
        {
            if (!enable) { return; }
            // The banner is looked up as InitBanner shows it: in the first network that has units.
            AdNetwork network = AdConfigLoaderByJson.adConfig.ads.FirstOrDefault(x => x.units.Count > 0);
            if (network == null) { return; }
            AdUnit unityAD = network.units.FirstOrDefault(x => x.AdType == AdType.BANNER);
            if (unityAD != null)
            {

                string adName = unityAD.name;
                _adController.RemoveBanner(adName);
            }
        }
        #endregion

        #region 广告池操作

        private AdUnit GetAvaliableAD(AdType type)
        {
            return GetAvaliableAD(type, string.Empty);
        }

        private AdUnit GetAvaliableAD(AdType type, string findName)
        {
            // A type without a pool gets an empty one on demand, so the indexing below always
            // finds a key.
            if (!adPools.ContainsKey(type))
            {
                adPools.Add(type, new List<AdUnit>());
            }

            // An empty pool returns null without requesting a load. Refilling then depends on the
            // READY, CLOSED and ERROR handling.
            if (adPools[type].Count == 0)
            {
                return null;
            }

            AdUnit unityAD = null;
            if (findName == string.Empty)
            {
                // With no name, null entries are dropped and the last remaining unit is taken,
                // because the loop keeps overwriting unityAD.
                adPools[type] = Utils.RemoveNull(adPools[type]);
                foreach(AdUnit oneVal in adPools[type])
                {
                    unityAD = oneVal;
                }
            }
            else
            {
                unityAD = adPools[type].FirstOrDefault(x => x.name == findName);
            }

            if (unityAD == null)
            {
                // A named unit that is missing from the pool triggers a reload request for that
                // name before null is returned.
                TryReloadAD(type, findName);
                return null;
            }

            return unityAD;
        }

        /// <summary>
        /// 添加到池
        /// </summary>
        /// <param name="ad"></param>
        private void TryAddIntoPool(AdUnit ad)
        {
            // Keeps each unit at most once in its type's pool.
            if (!adPools[ad.AdType].Contains(ad))
            {
                adPools[ad.AdType].Add(ad);
            }
        }

        //from pool
        private void TryRemovePool(AdType type, string adName)
        {
            adPools[type].RemoveAll(x => x.name == adName);
        }
        //pool adUnit
        private void TryReloadAD(AdUnit unityADInfo)
        {
            // TryReloadAD first removes the unit from the pool, so the unit is put back only when
            // the controller still reports it ready.
            if (TryReloadAD(unityADInfo.AdType, unityADInfo.name) == TryLoadResult.HasReady)
            {//if the AD is Loaded, we need add it to list
                TryAddIntoPool(unityADInfo);
            }
        }

        /// <summary>
        /// 检查广告是否失效,和是否需要重载
        /// </summary>
        /// <returns>The reload AD.</returns>
        /// <param name="type">Type.</param>
        /// <param name="adName">Ad name.</param>
        private TryLoadResult TryReloadAD(AdType type, string adName)
        {
            // Named entries are dropped before the load-rate check, so a throttled call still
            // leaves the unit out of the pool.
            TryRemovePool(type, adName);
            if (!_adPlayInfo[type].CanLoad())
            {
                return TryLoadResult.LoadLimit;
            }

            bool whetherLoad = false;

            // Banner, native and unknown types request nothing and end as HasReady.
            switch (type)
            {
                case AdType.INTERSTITIAL:
                    // With no name, the controller's unnamed load is used. whetherLoad stays
                    // false, so the result is HasReady and no load time is recorded.
                    if (adName == string.Empty)
                    {
                        _adController.LoadInterstitial();
                    }
                    else
                    if (!_adController.IsInterstitialReady(adName))
                    {
                        // Only a named unit that is not ready gets loaded and has its load time
                        // recorded through OnLoad, which feeds CanLoad's throttle.
                        _adController.LoadInterstitial(adName);
                        whetherLoad = true;
                    }
                    break;

                case AdType.REWARDVIDEO:
                    if (adName == string.Empty)
                    {
                        _adController.LoadRewardedVideo();
                    }
                    else
                    if (!_adController.IsRewardedVideoReady(adName))
                    {
                        _adController.LoadRewardedVideo(adName);
                        whetherLoad = true;
                    }
                    break;
            }

            if (whetherLoad)
            {
                _adPlayInfo[type].OnLoad();
            }
            else
            {
                return TryLoadResult.HasReady;
            }
            return TryLoadResult.Success;
        }

        /// <summary>
        /// 广告结果
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void DoAdMessageEvent(object sender, AdController.MessageCallBackEventArgs e)
        {
            switch (e.message.action)
            {
                case AdAction.READY:
                    // A ready unit enters its pool. For reward videos, every RewardButton is also
                    // re-enabled on the main thread.
                    TryAddIntoPool(e.message.adUnit);

                    //Reward按钮 监听AdTools的状态,在 Start到Ready后,显示,否则隐藏
                    if (e.message.adUnit.AdType == AdType.REWARDVIDEO) { Loom.QueueOnMainThread(RewardButton.WakeUp); }
                    break;

                case AdAction.SHOWN:
                    break;

                case AdAction.OPENED:
                    break;

                case AdAction.CLOSED:
                    AdUnit adUnit = e.message.adUnit;
                    if (null == adUnit)
                    {
                        Debug.LogError("[AdTools]Null==AdUnit");
                        break;
                    }
                    // Clearing the shown marker first makes IsShownAD turn false as soon as the
                    // close arrives.
                    _adPlayInfo[adUnit.AdType].OnClose(adUnit);

                    TryRemovePool(adUnit.AdType, adUnit.name);
                    // The reload is queued with delay 1f and OnCloseAd with 0.1f.
                    // TryReloadAD(adUnit) re-adds the unit only if the controller still reports it
                    // ready.
                    Loom.QueueOnMainThread(() => TryReloadAD(adUnit), 1f);
                    // An interstitial closed while the game is in the Fail state also queues the
                    // game's restart on the main thread.
                    Loom.QueueOnMainThread(() => OnCloseAd(adUnit), 0.1f);

                    if (adUnit.AdType == AdType.INTERSTITIAL && BaseView<CuttingGame>.instance.PlayState == PlayState.Fail) { Loom.QueueOnMainThread(BaseView<CuttingGame>.instance.RestartFunction); }

                    break;

                case AdAction.ERROR:
                    // Started by name; the coroutine waits ReloadTimeWhenLoadFail seconds before
                    // requesting the same unit again.
                    StartCoroutine("ReloadWhenError", e.message.adUnit);
                    break;

                case AdAction.REWARDED:
                    // Runs the callback stored by ShowRewardAd on the main thread; within this
                    // code, this is the only place a reward is granted.
                    if (null != curRewardCallBack)              //RewardButton 逻辑
                    {
                        Loom.QueueOnMainThread(curRewardCallBack);
                    }
                    break;
            }
        }

        private void OnCloseAd(AdUnit ad)
        {
            if (ad.AdType == AdType.REWARDVIDEO)
            {
                // After a reward video closes, interstitials are held back for
                // ShowInterAfterReward, counted from this call; see SetTimeLimit.
                var time = ConfigSettings.Configs.instance.adSetting.ShowInterAfterReward;
                _adPlayInfo[AdType.INTERSTITIAL].SetTimeLimit(time);
            }
        }

        /// <summary>
        /// Set by ShowRewardAd after a successful start and read when REWARDED arrives; it keeps
        /// the most recently stored callback.
        /// </summary>
        System.Action curRewardCallBack;

        private IEnumerator ReloadWhenError(AdUnit ad)
        {
            yield return new WaitForSeconds(ConfigSettings.Configs.instance.adSetting.ReloadTimeWhenLoadFail);
            TryReloadAD(ad);
        }

        #region 广告判断

        //广告外的道具判断, 以排除 广告信息 以外的干扰
        private bool IsBuyItem
        {
            get
            {
                return false;
            }
        }

        //是否广告已被去除
        private bool IsAdRemoved
        {
            get
            {
                // Either a removal purchase or VIP status suppresses non-reward ads.
                return Model<MyUserData>.Instance.IsRemoveAD || Model<MyUserData>.Instance.IsVip;
            }
        }

        //被 播放广告之前 调用
        private bool CanShow(AdUnit unityAD)
        {
            // Removal purchases block every type except reward videos, which stay available.
            if (!enable) { return false; }
            if (null == unityAD)
            {
                return false;
            }
            //Not REWARD must IsAdRemoved FALSE
            if ((IsAdRemoved && unityAD.AdType != AdType.REWARDVIDEO) || IsBuyItem)
            {
                return false;
            }

            // Banners only check their time limit. Interstitials and reward videos also need the
            // controller to report the named unit ready, and request a reload otherwise. Native
            // units always pass and unknown ones are refused.
            switch (unityAD.AdType)
            {
                case AdType.BANNER:
                    if (!_adPlayInfo[AdType.BANNER].CanShow()) { return false; }
                    break;
                case AdType.INTERSTITIAL:
                    if (!_adPlayInfo[AdType.INTERSTITIAL].CanShow()) { return false; }
                    if (!_adController.IsInterstitialReady(unityAD.name))
                    {
                        TryReloadAD(unityAD);
                        return false;
                    }
                    break;
                case AdType.NATIVE:
                    break;
                case AdType.REWARDVIDEO:
                    if (!_adPlayInfo[AdType.REWARDVIDEO].CanShow()) { return false; }
                    if (!_adController.IsRewardedVideoReady(unityAD.name))
                    {
                        TryReloadAD(unityAD);
                        return false;
                    }
                    break;
                case AdType.UNKNOWN:
                    return false;
            }

            return true;
        }
        #endregion

        #region 对外接口 & IsShownAD , IsRewardReady

        //返 当前 广告是否在 显示中
        public static bool IsShownAD()
        {
            // Reads the static marker that OnPlay sets and a CLOSED message clears.
            return (null != ADPlayInfo.CurShownAd);
        }

        public bool IsRewardReady()
        {
            if (null == adPools) { return false; }

            if (!adPools.ContainsKey(AdType.REWARDVIDEO)) { return false; }

            // True while at least one reward unit has reported READY and has not yet been closed
            // or removed.
            return adPools[AdType.REWARDVIDEO].Count > 0;
        }
        #endregion

        #endregion
        #region 被其他脚本 直接引用的公开方法Start

        public void BuyRemovedAD()
        {
            Model<MyUserData>.Instance.IsRemoveAD = true;
            RemoveBanner();
        }

        /// <summary>
        /// 在 主界面时, 显示 Native广告
        /// </summary>
        public void OnMainView()
        {
            // The first entry to the main view is skipped; every later entry tries a native ad.
            if (firstTimeEnterMainView)
            {
                firstTimeEnterMainView = false;
                return;
            }

            ShowAD(AdType.NATIVE);
        }

        public void OnChooseChapter()
        {
        }

        public void OnStartGame()
        {
            // Example: ShowBannerAfterLevel 3 gives curIndex 2, so the banner is first requested
            // at chapter index 3.
            int curIndex = ConfigSettings.Configs.instance.adSetting.ShowBannerAfterLevel - 1;
            var chapterIndex = Model<MyUserData>.Instance.UserNowChapterIndex;
            if (chapterIndex > curIndex) InitBanner();
        }

        /// <summary>
        /// 游戏胜利 导致 走关时
        /// </summary>
        public void OnVictory()
        {
            var is_Ok = false;

            // The rule counts even when no unit ends up shown. On a successful show the counter is
            // set to 0, which the rule already does whenever it returns true.
            if (adRule.OnVictory(AdType.INTERSTITIAL, ref Victory_Fail_PlayInter_Times))
            {
                // Tries the win unit first and the fail unit as a fallback; OnFail uses the
                // reverse order.
                is_Ok = ShowAD(AdType.INTERSTITIAL, new AdName[] { AdName.Inter_win, AdName.Inter_fail });
            }

            if (is_Ok) { Victory_Fail_PlayInter_Times = 0; }

            var curIndex = ConfigSettings.Configs.instance.adSetting.ShowNativeAfterLevel - 1;
            var pageIndex = Model<MyUserData>.Instance.UserNowPageIndex;
            // Example: ShowNativeAfterLevel 3 gives curIndex 2, so pages at index 2 and up try a
            // native ad.
            if (pageIndex >= curIndex) { ShowAD(AdType.NATIVE); }     //指定页播放
        }

        /// <summary>
        /// 当游戏失败时
        /// </summary>
        public bool OnFail()
        {
            var isOk = adRule.OnFail(AdType.INTERSTITIAL, ref Victory_Fail_PlayInter_Times);
            if (isOk)
            {
                isOk = ShowAD(AdType.INTERSTITIAL, new AdName[] { AdName.Inter_fail, AdName.Inter_win });
            }

            if (isOk) { Victory_Fail_PlayInter_Times = 0; }

            // Returns true only when an interstitial was actually shown.
            return isOk;
        }

        public void OnDailyGift()
        {
        }

        public void OnLottery()
        {
        }

        public void OnChallenge()
        {
        }

        public void OnPause()
        {
            ShowAD(AdType.NATIVE, AdName.Native_pause);
        }

        public void OnSetting()
        {
        }

        public void OnShop()
        {
        }

        public void OnDressing()
        {
        }

        public void OnSaleView()
        {
        }

        public void OnExit()
        {
            ShowAD(AdType.NATIVE, AdName.Native_exit);
        }

        private bool ShowAD(AdType type)
        {
            // A single empty name makes GetAvaliableAD take any pooled unit of the type.
            string[] names = { string.Empty };
            return ShowAD(type, names);
        }
        private bool ShowAD(AdType type, AdName adName)
        {
            string[] names = { adName.ToString() };
            return ShowAD(type, names);
        }
        private bool ShowAD(AdType type, AdName[] adName)
        {
            List<string> curAdsList_Al = new List<string>();
            foreach(AdName o in adName)
            {
                curAdsList_Al.Add(o.ToString());
            }

            return ShowAD(type, curAdsList_Al.ToArray());
        }

        #endregion

        #region 广告展示

        private bool ShowAD(AdType type, string[] names)
        {
            if (!enable) { return false; }
            if (type == AdType.UNKNOWN) { return false; }

            AdUnit unityAD = null;
            // Names are tried in order, and the first unit that is pooled and passes CanShow is
            // used. unityAD is reset after each failed candidate, so a rejected unit is never
            // shown.
            for (int i = 0, j = names.Length; i < j; i++)
            {
                unityAD = GetAvaliableAD(type, names[i]);
                if (unityAD != null && CanShow(unityAD))
                {
                    break;
                }
                unityAD = null;
            }

            if (null != unityAD)
            {
                // Native units get no controller show call but are still counted, timed and marked
                // as shown below.
                switch (unityAD.AdType)
                {
                    case AdType.BANNER:
                        _adController.ShowBanner(unityAD.name);
                        break;
                    case AdType.INTERSTITIAL:
                        _adController.ShowInterstitial(unityAD.name);
                        break;
                    case AdType.NATIVE:
                        break;
                    case AdType.REWARDVIDEO:
                        _adController.ShowRewardedVideo(unityAD.name);
                        break;
                    case AdType.UNKNOWN:
                        break;
                }
                MonoSingleton<StatisticsTools>.instance.OnShowVideo(type);
                // Marks the unit as on screen until its CLOSED message clears it, and timestamps
                // the show for CanShow's time limit.
                _adPlayInfo[type].OnPlay(unityAD);
                AfterShowAdSuccessful(unityAD);

                return true;
            }
            return false;
        }

        private void AfterShowAdSuccessful(AdUnit ad)
        {
        }

        #endregion

        #region 奖励视频封装

        /// <summary>
        /// 显示奖励广告
        /// </summary>
        /// <returns><c>true</c>, if reward AD was shown, <c>false</c> otherwise.</returns>
        /// <param name="callBack">Call back.</param>
        public bool ShowRewardAd(Action callBack)
        {
            // Returns true once a reward video has started. The callback is stored only in that
            // case and runs later on REWARDED, not here.
            if (!enable) { return false; }
            if (null == callBack)
            {
                return false;
            }
            //You can not return weather video play successful, is dirty event. Successful event is OnReward.
            if (ShowAD(AdType.REWARDVIDEO))
            {
                curRewardCallBack = callBack.Invoke;
                return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// 广告加载结果
        /// </summary>
        private enum TryLoadResult
        {
            /// <summary>
            /// The only result compared by callers is HasReady, which also covers unnamed loads and
            /// types that are never loaded here.
            /// </summary>
            LoadLimit = 0,   //加载频率太快
            HasReady = 1,    //已加载可用
            Success = 2      //加载成功
        }

    }//The End.
}
