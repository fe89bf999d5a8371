/*
 * Drives the main menu. InitView finds the menu's buttons under MainView_ui and wires each to a
 * handler. For game, chapter, challenge and dressing, the handler closes the menu and fires a
 * named EventManager event; settings and sale fire their event and leave the menu open. InitView
 * also schedules a logo swap after two seconds and a screen-ratio scale fix after half a second,
 * and refreshes the gold text and VIP button. Update opens the quit dialog when the Android back
 * key is pressed while the view is open.
 */
using com.puzzle.minigame.bases;
using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.model;
using com.puzzle.minigame.manager;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


namespace com.puzzle.minigame.views
{
    public class MainView : BaseView<MainView>
    {
        private Button start_Button;
        private Button chapter_Button;
        private Button dressing_Button;
        private Button hot_Button;
        private GameObject setting_btn;
        private Button challenge_btn;
        private Button gift_btn;
        private Button gift_get_btn;
        private Button gift_ad_btn;

        /// <summary>
        /// Counts InitView calls on this instance; from the second opening on, RateUsView.Check
        /// runs.
        /// </summary>
        private int enterMainViewTimes;

        public override void OnDestroyInstance()
        {
        }

        /// <summary>
        /// Does nothing while the view is closed or when there is no Hot child. For a VIP user, the
        /// Hot button's image switches state and the button stops taking clicks; for others, it
        /// takes clicks again.
        /// </summary>
        public void UpdateVIPButtonState()
        {
            if (!isOpenView) return;
            Transform hotTrans = ViewRoot.transform.Find("Hot");
            if (null == hotTrans) return;

            var isVIP = Model<MyUserData>.Instance.IsVip;
            var switcher = hotTrans.GetComponent<ImageSwitch>();
            switcher.UpdateState(isVIP);

            var button = hotTrans.GetComponent<Button>();
            button.enabled = !isVIP;
        }

        protected override void InitView()
        {
            enterMainViewTimes++;
            if (enterMainViewTimes > 1)
            {
                EnterMainViewTwice();
            }

            // Animation_Do and AdaptScaleFunction below are started by name, so renaming either
            // method breaks them without a compile error.
            Transform viewRoot = GameObject.Find("MainView_ui").transform;

            //开启放缩动画
            StartCoroutine("Animation_Do");

            start_Button = viewRoot.Find("Begin_Game").GetComponent<Button>();
            start_Button.onClick.AddListener(EnterGame);

            chapter_Button = viewRoot.Find("Chapter").GetComponent<Button>();
            chapter_Button.onClick.AddListener(ChooseChapter);

            dressing_Button = viewRoot.Find("Dressing").GetComponent<Button>();
            dressing_Button.onClick.AddListener(CallDressFunction);

            hot_Button = viewRoot.Find("Hot").GetComponent<Button>();
            hot_Button.onClick.AddListener(CallSaleFunctino);

            setting_btn = viewRoot.Find("Setting").gameObject;
            // The Setting entry is a container, so its button is taken from its children.
            setting_btn.GetComponentInChildren<Button>().onClick.AddListener(CallSettingFunction);

            challenge_btn = viewRoot.Find("ChallengeBtn").GetComponent<Button>();
            challenge_btn.onClick.AddListener(ChallengeModelFunction);

            gift_ad_btn = viewRoot.Find("GiftPopUp/DoubleButton").GetComponent<Button>();
            gift_ad_btn.onClick.AddListener(() => {

            });

            UpdateTexts();

            //3个表情过度变化
            Invoke("AdaptScaleFunction", 0.5f);

            UpdateVIPButtonState();
        }

        void EnterMainViewTwice()
        {
            BaseView<RateUsView>.instance.Check();
        }

        private void Update()
        {
            if (!isOpenView)
            {
                return;
            }
            // On Android the back key arrives as KeyCode.Escape.
            if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
            {
                OpenExitView();
            }
        }

        private void OpenExitView()
        {
            // QuitView is activated first because GameObject.Find returns only active objects.
            transform.Find("MainView_ui").Find("QuitView").gameObject.SetActive(true);
            // The buttons are found by global name, so no other active YesButton or NoButton may
            // exist. A listener added by an earlier press is removed first, so each is added once.
            GameObject.Find("YesButton").gameObject.GetComponent<Button>().onClick.RemoveListener(QuitFunction);
            GameObject.Find("NoButton").gameObject.GetComponent<Button>().onClick.RemoveListener(ReturnMainFunction);
            GameObject.Find("YesButton").gameObject.GetComponent<Button>().onClick.AddListener(QuitFunction);
            GameObject.Find("NoButton").gameObject.GetComponent<Button>().onClick.AddListener(ReturnMainFunction);
        }

        private void QuitFunction()
        {
            Application.Quit();
        }

        private void ReturnMainFunction()
        {
            transform.Find("MainView_ui").Find("QuitView").gameObject.SetActive(false);
        }

        public void UpdateTexts()
        {
            GoldBtn.UpdateTexts();
        }

        /// <summary>
        /// 小怪杂缩放动画
        /// </summary>
        private IEnumerator Animation_Do()
        {
            //放缩动画
            yield return new WaitForSeconds(2);
            // Both lookups go through GameObject.Find, so MainView_ui must still be active when
            // the two seconds end.
            GameObject.Find("MainView_ui").transform.Find("logo-xunhuan").gameObject.SetActive(true);
            GameObject.Find("MainView_ui").transform.Find("logo-yibian").gameObject.SetActive(false);
        }

        private void EnterGame()
        {
            EnterLastGoChapter();
        }

        private void EnterLastGoChapter()
        {
            CloseView();
            CSharpSingletion<EventManager>.Instance.TriggerMiniGameEvent("EnterGameCut");
        }

        private void ChooseChapter()
        {
            CloseView();
            CSharpSingletion<EventManager>.Instance.TriggerMiniGameEvent("ChooseChapter");
        }

        private void ChallengeModelFunction()
        {
            CloseView();
            CSharpSingletion<EventManager>.Instance.TriggerMiniGameEvent("ChallengeView");
        }

        private void CallSettingFunction()
        {
            CSharpSingletion<EventManager>.Instance.TriggerMiniGameEvent("SettingView");
        }

        private void CallDailyGiftFunction()
        {
            CSharpSingletion<EventManager>.Instance.TriggerMiniGameEvent("DailyGiftVeiw");
        }

        private void CallDressFunction()
        {
            CloseView();
            CSharpSingletion<EventManager>.Instance.TriggerMiniGameEvent("DressingView");
        }

        private void CallSaleFunctino()
        {
            CSharpSingletion<EventManager>.Instance.TriggerMiniGameEvent("SaleView");
        }

        private void AdaptScaleFunction()
        {
            // Only when Adaptation.screenPer equals 2 is the gift popup stretched to 1.4 wide and
            // both logos given fixed scales; at other ratios they keep their scene scales.
            if (Adaptation.screenPer == 2)
            {
                GameObject.Find("MainView_ui").transform.Find("GiftPopUp/PopUpMessage").transform.localScale = new Vector3(1.4f, 1, 1);
                GameObject.Find("MainView_ui").transform.Find("logo-xunhuan").transform.localScale = new Vector3(46, 46, 0);
                GameObject.Find("MainView_ui").transform.Find("logo-yibian").transform.localScale = new Vector3(46, 46, 0);
            }
        }
    }
}
