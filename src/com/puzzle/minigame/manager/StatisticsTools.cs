using com.puzzle.minigame.bases;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.model;
using UnityEngine;

namespace com.puzzle.minigame.manager
{
    /// <summary>
    /// Analytics facade: the game reports its events here, and each one is written as a
    /// "[Statistics]" line through Debug.Log (the analytics service itself is a stand-in).
    /// </summary>
    public class StatisticsTools : MonoSingleton<StatisticsTools>
    {
        private const string Tag = "[Statistics] ";

        protected override void Init()
        {
        }

        protected override void DisInit()
        {
        }

        #region 游戏事件

        /// <summary>
        /// A game event of the chapter being played (enter, victory, failure).
        /// </summary>
        public void OnGameEvent(GameEvent gameEvent)
        {
            Report("GameEvent " + gameEvent + " chapter " + CurrentChapter());
        }

        /// <summary>
        /// firstTime is true on the first entry (or first victory) of the chapter.
        /// </summary>
        public void OnGameEvent(GameEvent gameEvent, bool firstTime)
        {
            Report("GameEvent " + gameEvent + " chapter " + CurrentChapter() + " firstTime " + firstTime);
        }

        /// <summary>
        /// value is the play time of a victory, or the failure count of the chapter.
        /// </summary>
        public void OnGameEvent(GameEvent gameEvent, bool firstTime, double value)
        {
            Report("GameEvent " + gameEvent + " chapter " + CurrentChapter() + " firstTime " + firstTime + " value " + value);
        }

        public void OnGameEvent(GameEvent gameEvent, double value)
        {
            Report("GameEvent " + gameEvent + " chapter " + CurrentChapter() + " value " + value);
        }

        public void OnAchievement(AchievementArgs args)
        {
            Report("Achievement " + args.type + " param " + args.param);
        }

        #endregion

        #region 界面与按钮

        public void OnButtonClick(ButtonType button)
        {
            Report("ButtonClick " + button);
        }

        public void OnOpenView(ViewType view)
        {
            Report("OpenView " + view);
        }

        #endregion

        #region 广告

        /// <summary>
        /// An ad of that type was shown.
        /// </summary>
        public void OnShowVideo(AdType adType)
        {
            Report("ShowVideo " + adType);
        }

        /// <summary>
        /// A rewarded video was watched from that view.
        /// </summary>
        public void OnShowVideo(ViewType fromView)
        {
            Report("ShowVideo from " + fromView);
        }

        #endregion

        #region 货币与内购

        public void OnGetCoin(CoinGetArgs args)
        {
            Report("GetCoin " + args.value + " from " + args.fromType + " in " + args.getView);
        }

        public void OnPurchaseSuccess(PurchaseArgs args)
        {
            string product = (null != args.product && null != args.product.definition) ? args.product.definition.id : "none";
            string coin = (null != args.coin) ? args.coin.value.ToString() : "0";
            Report("PurchaseSuccess " + product + " click " + args.clickFrom + " paid " + args.painMoney + " coin " + coin + " event " + args.itemTypeForStatisEvent);
        }

        public void OnPurchaseFail(UnityEngine.Purchasing.Product product)
        {
            string id = (null != product && null != product.definition) ? product.definition.id : "none";
            Report("PurchaseFail " + id);
        }

        #endregion

        private static int CurrentChapter()
        {
            // Shown one-based, as the level labels are.
            return Model<MyUserData>.Instance.UserNowChapterIndex + 1;
        }

        private static void Report(string info)
        {
            Debug.Log(Tag + info);
        }
    }
}
