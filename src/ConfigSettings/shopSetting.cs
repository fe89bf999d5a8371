/*
 * Serializable shop prices and free-coin amounts, plus the product entries that Configs matches to
 * IAP catalog items by productID.
 */
using System;
using UnityEngine;

namespace ConfigSettings
{
    [Serializable]
    public class ProductInfoSetting
    {
        [SerializeField]
        public string productID;

        [SerializeField]
        public ProductType type;

        /// <summary>
        /// An auto-property, so Unity does not serialise it; Configs.InitProduct fills it at
        /// startup from the catalog price.
        /// </summary>
        public string Cost { get; set; }
    }

    [Serializable]
    public class ShopSetting
    {
        [Tooltip("shopView的免费金币领取数量")]
        [SerializeField]
        public int ShopViewFreeCoin = 100;

        [SerializeField]
        [Tooltip("dressingView的免费金币领取数量")]
        public int DressingViewFreeCoin = 100;

        [SerializeField]
        [Tooltip("每日金币领取数量")]
        public int DailyGiftCoin = 100;

        [SerializeField]
        [Tooltip("每日金币领取间隔秒数")]
        public int DailyGiftSecondDelay = 3600;//60*60 1 hour

        [SerializeField]
        [Tooltip("解锁章节价格")]
        public int UnlockChapterCoin = 2000;

        public void Init()
        {
        }
    }
}
