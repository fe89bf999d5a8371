/*
 * Runs a fail popup: InitView sets the cutting game's play state to Fail, shows the popup, fills
 * in the stage number, wires the Continue and No buttons (both end in CloseView) and arms a
 * five-second countdown. FixedUpdate drains the timer into a radial fill image and, whenever the
 * shown whole second changes, rewrites the seconds label and hides one child of the PointOrStar
 * group. Negative timer values mark finished or closed states.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.model;

namespace com.puzzle.minigame.views
{
    public class FailView : BaseView<FailView>
    {
        private float timer;

        private float maxTime = 5f;

        private int curIntTimer;

        private Text remainTimeText;
        private Image countDownImage;
        private Transform pointOrStar;

        public override void OnDestroyInstance()
        {

        }

        public override void OnCreateInstance()
        {

        }

        protected override void InitView()
        {
            BaseView<CuttingGame>.instance.PlayState = PlayState.Fail;
            PopView();

            Transform t = GameObject.Find("FailView_ui").transform;
            Text stageText = t.Find("BackGround/StageText").gameObject.GetComponent<Text>();
            stageText.text = "Stage " + Model<MyUserData>.Instance.UserNowChapterIndex;              
            remainTimeText = t.Find("BackGround/RemainTimeText").gameObject.GetComponent<Text>();
            countDownImage = t.Find("BackGround/CoutDown").gameObject.GetComponent<Image>();
            t.Find("BackGround/ContinueButton").gameObject.GetComponent<Button>().onClick.AddListener(WatchAd);
            t.Find("BackGround/NoButton").gameObject.GetComponent<Button>().onClick.AddListener(CloseView);
            pointOrStar = t.Find("BackGround/PointOrStar").transform;
            // curIntTimer starts at 5, which matches the first ticks' (int)timer + 1, so the label
            // is first rewritten when the timer drops below 4.
            timer = maxTime;
            curIntTimer = (int)timer;
        }

        private void UpdateText()
        {
            if (null == remainTimeText)
                return;
            remainTimeText.text = (curIntTimer) + " S";
            UpdatePointOrStar();
        }

        private void UpdatePointOrStar()
        {
            if (null == pointOrStar)
                return;
            if (pointOrStar.childCount <= 1)
                return;
            // With five children, seconds 4, 3, 2, 1 hide children 3, 2, 1, 0 and second 0 hides
            // child 4; values above the child count and groups with fewer than two children are
            // skipped.
            if(curIntTimer-1 < pointOrStar.childCount)
            {
                if(curIntTimer == 0)
                {
                    pointOrStar.GetChild(pointOrStar.childCount - 1).gameObject.SetActive(false);
                }
                else
                {
                    pointOrStar.GetChild(curIntTimer-1).gameObject.SetActive(false);
                }
            }
        }

        private void TimerOver()
        {
            UpdateText();
        }

        private void WatchAd()
        {
            CloseView();
        }

        void FixedUpdate()
        {
            if (timer > 0)
            {
                // Inside FixedUpdate Unity reports the fixed timestep as deltaTime, so the
                // countdown advances per physics step.
                timer -= Time.deltaTime;
                countDownImage.fillAmount = (timer / maxTime);
                if ((int)timer + 1 != curIntTimer)
                {
                    curIntTimer = (int)timer + 1;
                    UpdateText();
                }
            }
            else
            {
                // -1 means the countdown finished and -2 means the view closed; both skip
                // TimerOver, so it runs at most once and never after closing.
                if (timer == -1 || timer == -2)
                    return;
                // The first step at or below zero pins the timer to -1 and shows 0 S.
                timer = -1;
                curIntTimer = 0;
                TimerOver();
            }
        }

        public override void CloseView()
        {
            timer = -2;
            base.CloseView();
        }
    }
}
