/*
 * Opens the daily gift view: it records the opening for statistics, pops the view, wires the back
 * button to close it, shrinks the reward panel for one screen ratio and refreshes the gold texts.
 */
#region

using com.puzzle.minigame.bases;
using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.manager;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

#endregion



namespace com.puzzle.minigame.views
{
    /// <summary>
    /// 每日转盘视图.KeepSlient
    /// </summary>
    public class DailyGiftView : BaseView<DailyGiftView>
    {
        public override void OnDestroyInstance()
        {
        }

        public override void OnCreateInstance()
        {
        }

        protected override void InitView()
        {
            StatisticsTools.instance.OnOpenView(ViewType.DailyGift);
            PopView();
            Transform viewRoot = GameObject.Find("DailyGiftView_ui/BackGround").transform;
            viewRoot.Find("BackButton").GetComponent<Button>().onClick.AddListener(CloseView);
            AdaptScaleFunction();
            GoldBtn.UpdateTexts();
        }

        //按屏幕比例缩小奖励面板
        private void AdaptScaleFunction()
        {
            // When Adaptation.screenPer equals 2, the reward panel is scaled to 90% in x and y.
            // Otherwise it keeps its scale.
            if (2 == Adaptation.screenPer)
            {
                GameObject.Find("DailyGiftView_ui/BackGround").transform.Find("RwardPanel").transform.localScale = new Vector3(0.9f, 0.9f, 1);
            }
        }
    }
}
