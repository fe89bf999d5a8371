/*
 * Runs the coin shop popup. Opening freezes the game when CuttingGame reports an open view, logs
 * the view, and wires close, a rewarded video for free coins and five item buttons. Item clicks
 * only log to statistics. Closing unfreezes, broadcasts OnShopClose to every IBaseView, then runs
 * the base close. OnOpenShop and OnCloseShop send their message to each view object and need no
 * receiver.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.manager;
using com.puzzle.minigame.bases;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.model;

namespace com.puzzle.minigame.views
{
    public class ShopView : BaseView<ShopView>
    {
        #region override
        public override void OnDestroyInstance()
        {
        }

        public override void OnCreateInstance()
        {
        }

        public override void CloseView()
        {
            // Unfreeze, broadcast, then the base close, so other views hear of the close before
            // this view shuts.
            FreezeGame(false);

            OnCloseShop();

            base.CloseView();
        }

        void FreezeGame(bool enable)
        {
            // When this flag is false neither freezing nor unfreezing happens.
            if (!CuttingGame.instance.isOpenView)
            {
                return;
            }

            Utils.FreezeGame(enable);
        }

        #endregion

        private Transform viewRoot;
        private GameObject close_btn;
        private Button[] items;

        protected override void InitView()
        {
            FreezeGame(true);
            MonoSingleton<StatisticsTools>.instance.OnOpenView(ViewType.ShopView);

            PopView();

            viewRoot = GameObject.Find("ShopView_ui").transform;

			close_btn = viewRoot.Find("bg/Close").gameObject;
			close_btn.GetComponent<Button>().onClick.AddListener(CloseView);

			// Added with +=, so any reward handler already on the button still runs.
			viewRoot.Find("WatchAds").GetComponent<RewardButton>().callBackReward += GetFreeCoin;
			viewRoot.Find("WatchAds").GetComponent<RewardButton>().button.onClick.AddListener(() => {
                MonoSingleton<StatisticsTools>.instance.OnButtonClick(ButtonType.ShopFreeCoin);
            });

            items = new Button[5];
            // Indices 0 to 3 come from Item0 to Item3; slot 4 is SuperBundle, filled below.
            for (int index = 0, count = 4; index < count; index++)
            {
                items[index] = viewRoot.Find("Item" + index).GetComponent<Button>();
                // A copy made per pass, so each listener reports its own item index.
                int number = index;
                items[index].onClick.AddListener(() =>
                {
                    OnClickItem(number);
                });
            }
            items[4] = viewRoot.Find("SuperBundle").GetComponent<Button>();
            items[4].onClick.AddListener(() =>
            {
                OnClickItem(4);
            });

            AdaptScaleFunction();

            UpdateText();
            Purchase.AddListener();
        }

        void OnClickItem(int index)
        {
            Debug.LogError("you are click " + index);

            switch (index)
            {
                case 0:
                    MonoSingleton<StatisticsTools>.instance.OnButtonClick(ButtonType.Shop_Item1);
                    break;
                case 1:
                    MonoSingleton<StatisticsTools>.instance.OnButtonClick(ButtonType.Shop_Item2);
                    break;
                case 2:
                    MonoSingleton<StatisticsTools>.instance.OnButtonClick(ButtonType.Shop_Item3);
                    break;
                case 3:
                    MonoSingleton<StatisticsTools>.instance.OnButtonClick(ButtonType.Shop_Item4);
                    break;
                case 4:
                    MonoSingleton<StatisticsTools>.instance.OnButtonClick(ButtonType.Shop_Item5_Bundle);
                    break;
            }
        }

        void UpdateText()
        {
            GoldBtn.UpdateTexts();
        }

		void GetFreeCoin()
		{
			Debug.LogError("[ShopView]获得免费金币");
            // Adds the configured free coin amount, saves to the CSV file, then refreshes the gold
            // texts.
            int coin = ConfigSettings.Configs.instance.shopSetting.ShopViewFreeCoin;
            Model<MyUserData>.Instance.AddGold(coin,
                new CoinGetArgs(coin, FromType.Free, ViewType.ShopView));
            MonoSingleton<tools.CSVTools>.instance.WriteFile();
			GoldBtn.UpdateTexts();
		}
        #region 适配
        void AdaptScaleFunction()
        {
            // On this layout the ad and bundle buttons shrink to 86%, the items to 90%, and Close
            // moves 50 left; Item0 and Item2 move 30 right and Item1 and Item3 move 30 left.
            if (Adaptation.screenPer == 2)
            {
                var root = GameObject.Find("ShopView_ui").transform;

                root.Find("WatchAds").transform.localScale = new Vector3(0.86f, 0.86f, 1);
                root.Find("SuperBundle").transform.localScale = new Vector3(0.86f, 0.86f, 1);

                root.Find("bg/Close").transform.localPosition = new Vector3(root.Find("bg/Close").transform.localPosition.x - 50, root.Find("bg/Close").transform.localPosition.y, 0);

                root.Find("Item0").transform.localScale = new Vector3(0.9f, 0.9f, 1);
                root.Find("Item1").transform.localScale = new Vector3(0.9f, 0.9f, 1);
                root.Find("Item2").transform.localScale = new Vector3(0.9f, 0.9f, 1);
                root.Find("Item3").transform.localScale = new Vector3(0.9f, 0.9f, 1);

                root.Find("Item0").transform.localPosition = new Vector3(root.Find("Item0").transform.localPosition.x + 30, root.Find("Item0").transform.localPosition.y, 0);
                root.Find("Item1").transform.localPosition = new Vector3(root.Find("Item1").transform.localPosition.x - 30, root.Find("Item1").transform.localPosition.y, 0);

                root.Find("Item3").transform.localPosition = new Vector3(root.Find("Item3").transform.localPosition.x - 30, root.Find("Item3").transform.localPosition.y, 0);
                root.Find("Item2").transform.localPosition = new Vector3(root.Find("Item2").transform.localPosition.x + 30, root.Find("Item2").transform.localPosition.y, 0);
            }
        }
        #endregion

		public static void OnOpenShop()
		{
			var views = FindObjectsOfType<IBaseView>();
			foreach (var v in views)
			{
				v.gameObject.SendMessage("OnShopOpen", SendMessageOptions.DontRequireReceiver);
			}
		}

		public static void OnCloseShop()
		{
			var views = FindObjectsOfType<IBaseView>();
			foreach (var v in views)
			{
				v.gameObject.SendMessage("OnShopClose", SendMessageOptions.DontRequireReceiver);
			}
		}
    }
}
