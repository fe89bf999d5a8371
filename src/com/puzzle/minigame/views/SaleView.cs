/*
 * Opens the sale popup, logs it as a subscribe view, and wires the back, free and policy buttons.
 * It shrinks and shifts parts of the layout on the screenPer 2 layout, then refreshes the gold
 * texts and registers purchase listeners. Needs SaleView_ui/BackGround with the named children in
 * the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.manager;
using com.puzzle.minigame.bases;
using com.puzzle.minigame.framework.models;

namespace com.puzzle.minigame.views
{
    public class SaleView : BaseView<SaleView>
    {
        #region override
        public override void OnDestroyInstance()
        {
        }

        public override void OnCreateInstance()
        {
        }
        #endregion

        protected override void InitView()
        {
            MonoSingleton<StatisticsTools>.instance.OnOpenView(ViewType.SubscribeView);

            PopView();

            var root = GameObject.Find("SaleView_ui/BackGround").transform;
            Button backButton = root.Find("BackButton").GetComponent<Button>();
			backButton.onClick.AddListener(CloseView);

            root.Find("FreeButton").GetComponent<Button>().onClick.AddListener(OnClickFreeButton);
            root.Find("test_Button").GetComponent<Button>().onClick.AddListener(OpenPolicyFunction);

            AdaptScaleFunction();
            GoldBtn.UpdateTexts();
            Purchase.AddListener();
        }
        #region 适配函数
        void OpenPolicyFunction()
        {
            Application.OpenURL("https://policy.example/v1/privacy");
        }

        /// <summary>
        /// Only logs the click to statistics.
        /// </summary>
        void OnClickFreeButton()
        {
            MonoSingleton<StatisticsTools>.instance.OnButtonClick(ButtonType.Subscribe);
        }

        void AdaptScaleFunction()
        {
            // Only on this layout is the sale text scaled to 80% and the policy button moved 10
            // units down.
            if (Adaptation.screenPer == 2)
            {
                GameObject.Find("SaleView_ui/BackGround").transform.Find("SaleTextBackGround").transform.localScale = new Vector3(0.8f, 0.8f, 1);
                GameObject.Find("SaleView_ui/BackGround").transform.Find("test_Button").transform.localPosition = new Vector3(GameObject.Find("SaleView_ui/BackGround").transform.Find("test_Button").transform.localPosition.x, GameObject.Find("SaleView_ui/BackGround").transform.Find("test_Button").transform.localPosition.y - 10, 0);
            }
        }
        #endregion
    }
}
