/*
 * Plain event payload classes for achievements, coin spending, coin gains, item gains and
 * purchases; each constructor only copies its arguments into public fields.
 */
using System;
using UnityEngine;

namespace com.puzzle.minigame.manager {
    /// <summary>
    /// Pairs an achievement type with one integer parameter.
    /// </summary>
    public class AchievementArgs
    {
        public AchievementType type;
        public int param;
        public AchievementArgs(AchievementType type, int param)
        {
            this.type = type;
            this.param = param;
        }
    }
    /// <summary>
    /// 内购货币事件
    /// </summary>
    public class CoinPainForArgs
    { 
        public int cost;
        public PainFor painFor;
        public int painForParam;
        public CoinPainForArgs(int cost,PainFor painFor,int painForParam)
        {
            this.cost = cost;
            this.painFor = painFor;
            this.painForParam = painForParam;
        }
    }
    /// <summary>
    /// 内购货币来源事件
    /// </summary>
    public class CoinGetArgs
    {
        public int value;
        public FromType fromType;
        public ViewType getView;
        public CoinGetArgs(int value, FromType fromType,ViewType getView)
        {
            this.value = value;
            this.fromType = fromType;
            this.getView = getView;
        }
    }
    /// <summary>
    /// Describes items gained; itemType is computed from itemData on each read rather than stored.
    /// </summary>
    public class ItemGetArgs
    {
        public int number;
        public int countDown;
        public GameItem.BasicGameItemsData itemData;
        public FromType fromType;
        public ViewType getView;
        public ItemType itemType
        {
            get {
                // Without item data the type is reported as UNKNOWN, and Utils.ItemTypeConvert is
                // not called.
                if (itemData == null)
                {
                    return ItemType.UNKNOWN;
                }
                return Utils.ItemTypeConvert(itemData.Type);
            }
        }
        /// <summary>
        /// countDown defaults to -1 when the caller omits it.
        /// </summary>
        public ItemGetArgs(int number,GameItem.BasicGameItemsData itemData, FromType fromType, ViewType getView,int countDown = -1)
        {
            this.number = number;
            this.countDown = countDown;
            this.itemData = itemData;
            this.fromType = fromType;
            this.getView = getView;
        }
    }
    /// <summary>
    /// Bundles a purchase: the button it came from, the amount paid, any coin gain as a
    /// CoinGetArgs, the Unity IAP Product and the item type used for statistics events.
    /// </summary>
    public class PurchaseArgs
    {
        public ButtonType clickFrom;
        public float painMoney;
        public CoinGetArgs coin;
        public UnityEngine.Purchasing.Product product;
        public EventConfigJsonItemType itemTypeForStatisEvent;
        public PurchaseArgs(ButtonType clickFrom, float painMoney, CoinGetArgs coin,UnityEngine.Purchasing.Product product,EventConfigJsonItemType itemTypeForStatisEvent)
        {
            this.clickFrom = clickFrom;
            this.painMoney = painMoney;
            this.coin = coin;
            this.product = product;
            this.itemTypeForStatisEvent = itemTypeForStatisEvent;
        }
    }
}
