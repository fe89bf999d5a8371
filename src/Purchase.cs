/*
 * Routes in-app purchase completions by product id through two handler tables. Completions that an
 * IAPButton reports go to _onPurchase, which mostly records statistics; AddListener wires these.
 * Completions that the scene's IAPListener reports go to _purchaseApply, which grants gold, items,
 * VIP state or ad removal; InitPurchase wires these. InitPurchase must run before either path
 * fires, because both look up the dictionaries it creates. After a grant, OnPurchaseFinish saves
 * data and refreshes in-scene views. Product ids with no entry are ignored.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using com.puzzle.minigame.bases;
using com.puzzle.minigame.model;
using com.puzzle.minigame.framework.models;

using com.puzzle.minigame.manager;
using System.Collections;

using System.Collections.Generic;
using com.puzzle.minigame.tools;

public class Purchase : MonoSingleton<Purchase>
{
    //购买后回调

    private Dictionary<string, OnPurchaseHandler> _onPurchase;
    /// <summary>
    /// Analytics handler, given the purchased product and the button whose completion event raised
    /// it.
    /// </summary>
    private delegate void OnPurchaseHandler(Product produce, IAPButton clickFrom);

    /// <summary>
    /// Grant handlers keyed by product definition id; OnPurchaseApply runs them and then
    /// OnPurchaseFinish.
    /// </summary>
    private Dictionary<string, PurchaseApplyHandler> _purchaseApply;
    private delegate void PurchaseApplyHandler(Product produce);

    protected override void DisInit() {
    }

    protected override void Init() {
    }

    private UnityEngine.Purchasing.IAPListener _IAPListener;
    public void InitPurchase() {
        // Only one IAPListener is looked up; if the scene has none, this method wires no grant
        // callbacks.
        _IAPListener = GameObject.FindObjectOfType<IAPListener>();

        if (null != _IAPListener) {
            _IAPListener.onPurchaseComplete.AddListener(OnPurchaseApply);
            _IAPListener.onPurchaseFailed.AddListener(OnNoConsumeFail);
        }

        // The tables exist only after this runs, and OnPurchase and OnPurchaseApply index them
        // directly.
        _onPurchase = new Dictionary<string, OnPurchaseHandler>();
        _purchaseApply = new Dictionary<string, PurchaseApplyHandler>();

        // Remove-ads has an empty analytics handler, so a button completion for it records
        // nothing.
        _onPurchase["hc.remove_ads"] = (p, a) => {
        };
        _purchaseApply["hc.remove_ads"] = (p) => {

            //去广告
            AdTools.instance.BuyRemovedAD();
        };

        _onPurchase["hc.superbundle"] = (p, a) => {

            // The 1000 coins reported here match the gold granted by the apply handler below; the
            // 3.99 price is a fixed literal, not read from the product.
            CoinGetArgs a1 = new CoinGetArgs(1000, FromType.PaidMoney, ViewType.ShopView);
            StatisticsTools.instance.OnGetCoin(a1);

            StatisticsTools.instance.OnPurchaseSuccess(new PurchaseArgs(ButtonType.Shop_Item5_Bundle, 3.99f, a1, p, EventConfigJsonItemType.IAP));
        };
        _purchaseApply["hc.superbundle"] = (p) => {

            //加钱！
            Model<MyUserData>.Instance.AddGold(1000);

            //加随机钥匙
            IEnumerable temp = Utils.Get(GameItem.GameItemClassType.KnifeLight, true);
            // basicTemp ends as the last non-null item of the enumeration, then a random pick
            // replaces it when the list has items; if nothing is found, no item is granted.
            GameItem.BasicGameItemsData basicTemp = null;

            List<GameItem.BasicGameItemsData> list = new List<GameItem.BasicGameItemsData>();
            foreach (GameItem.BasicGameItemsData item in temp) {
                basicTemp = item;
                if (null != basicTemp) {
                    list.Add(item);
                }
            }

            if (list.Count > 0) {
                // Random.Range with int arguments excludes the upper bound, so with 3 items index
                // is 0, 1 or 2.
                int index = UnityEngine.Random.Range(0, list.Count);
                basicTemp = list[index];
            }

            if (null != basicTemp) {
                Model<MyUserData>.Instance.AddItem(new ItemGetArgs(1, basicTemp, FromType.PaidMoney, ViewType.ShopView));
            }

            //去广告
            AdTools.instance.BuyRemovedAD();
        };

        _onPurchase["hc.vipweekly"] = (p, a) => {

            // VIP state is set on both the analytics and the grant path for this product, and the
            // statistics call passes no coin data.
            Model<MyUserData>.Instance.ChangeVipState(true);

            StatisticsTools.instance.OnPurchaseSuccess(new PurchaseArgs(ButtonType.Subscribe, 4.99f, null, p, EventConfigJsonItemType.IAP));
        };
        _purchaseApply["hc.vipweekly"] = (p) => {
            Model<MyUserData>.Instance.ChangeVipState(true);
        };

        _onPurchase["hc.coin900"] = (p, a) => {

            CoinGetArgs a1 = new CoinGetArgs(900, FromType.PaidMoney, ViewType.ShopView);
            StatisticsTools.instance.OnGetCoin(a1);

            StatisticsTools.instance.OnPurchaseSuccess(new PurchaseArgs(ButtonType.Shop_Item1, 0.99f, a1, p, EventConfigJsonItemType.IAP));
        };
        _purchaseApply["hc.coin900"] = (p) => {

            //加钱！
            Model<MyUserData>.Instance.AddGold(900);

        };

        _onPurchase["hc.coin5000"] = (p, a) => {

            CoinGetArgs a1 = new CoinGetArgs(5000, FromType.PaidMoney, ViewType.ShopView);
            StatisticsTools.instance.OnGetCoin(a1);

            StatisticsTools.instance.OnPurchaseSuccess(new PurchaseArgs(ButtonType.Shop_Item2, 4.99f, a1, p, EventConfigJsonItemType.IAP));
        };
        _purchaseApply["hc.coin5000"] = (p) => {

            //加钱！
            Model<MyUserData>.Instance.AddGold(5000);

        };

        _onPurchase["hc.coin11000"] = (p, a) => {

            CoinGetArgs a1 = new CoinGetArgs(11000, FromType.PaidMoney, ViewType.ShopView);
            StatisticsTools.instance.OnGetCoin(a1);

            StatisticsTools.instance.OnPurchaseSuccess(new PurchaseArgs(ButtonType.Shop_Item3, 9.99f, a1, p, EventConfigJsonItemType.IAP));
        };
        _purchaseApply["hc.coin11000"] = (p) => {

            //加钱！
            Model<MyUserData>.Instance.AddGold(11000);

        };

        _onPurchase["hc.coin24000"] = (p, a) => {

            CoinGetArgs a1 = new CoinGetArgs(24000, FromType.PaidMoney, ViewType.ShopView);
            StatisticsTools.instance.OnGetCoin(a1);

            StatisticsTools.instance.OnPurchaseSuccess(new PurchaseArgs(ButtonType.Shop_Item4, 19.99f, a1, p, EventConfigJsonItemType.IAP));
        };
        _purchaseApply["hc.coin24000"] = (p) => {

            //加钱！
            Model<MyUserData>.Instance.AddGold(24000);

        };

    }

    //给场景中的购买按钮绑定购买回调
    public static void AddListener() {
        // Only buttons present when this is called are bound, and each call adds another listener
        // to every button found, so calling it twice runs OnPurchase twice per completion.
        IAPButton[] buttons = GameObject.FindObjectsOfType<IAPButton>();
        foreach (var button in buttons) {
            button.onPurchaseComplete.AddListener((p) => {
                // The lambda captures the per-iteration button, so each handler reports the button
                // it was attached to.
                Purchase.instance.OnPurchase(p, button);
            });
        }
    }

    public void OnPurchase(Product p, IAPButton clickFrom) {
        // An unknown product id returns without recording any statistics.
        if (!_onPurchase.ContainsKey(p.definition.id)) {
            return;
        }

        if (_onPurchase[p.definition.id] != null) {
            _onPurchase[p.definition.id](p, clickFrom);
        }
    }

    public void OnPurchaseApply(Product p) {
        if (!_purchaseApply.ContainsKey(p.definition.id)) {
            return;
        }

        if (_purchaseApply[p.definition.id] == null) {
            return;
        }

        _purchaseApply[p.definition.id](p);

        // This is reached only when a grant handler exists for the id and has run.
        OnPurchaseFinish();
    }

    public void OnNoConsumeFail(Product p, PurchaseFailureReason reason) {
        string id = string.Empty;

        if (null != p) {
            id = p.definition.id;
        }

        StatisticsTools.instance.OnPurchaseFail(p);
    }


    private void OnPurchaseFinish() {
        // The data is written to file before in-scene listeners are notified and the gold button
        // texts are refreshed.
        CSVTools.instance.WriteFile();
        //刷新非持久化的数据
        IPurchaseCompletely[] arrayProgress = GameObject.FindObjectsOfType<IPurchaseCompletely>();
        foreach (IPurchaseCompletely element in arrayProgress) {
            element.OnPurchaseCompletely();
        }
        GoldBtn.UpdateTexts();
    }
}
