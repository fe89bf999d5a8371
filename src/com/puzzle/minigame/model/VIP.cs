/*
 * Reads the player's subscription status through Unity IAP's codeless store listener. SyncVip
 * returns false while the listener is missing or not yet initialized. Otherwise it returns true
 * and sets vip to true only when the configured subscribe product's subscription manager reports
 * Result.True.
 */
using System;
using UnityEngine;

namespace com.puzzle.minigame.model
{
    /// <summary>
    /// VIP订阅状态管理
    /// </summary>
    public class VIP
    {
        /// <summary>
        /// 是否初始化完成
        /// </summary>
        /// <returns></returns>
        public static bool IsReady()
        {
            return UnityEngine.Purchasing.CodelessIAPStoreListener.initializationComplete;
        }
        /// <summary>
        /// 同步VIP状态
        /// </summary>
        /// <param name="vip"></param>
        /// <returns></returns>
        public static bool SyncVip(out bool vip)
        {
            if (UnityEngine.Purchasing.CodelessIAPStoreListener.Instance == null || !IsReady())
            {
                vip = false;
                return false;
            }
            // vip starts false, so a missing product, a missing manager, Unsupported or False all
            // report not subscribed.
            vip = false;
            var product = ConfigSettings.Configs.instance.GetProduct(ConfigSettings.ProductType.Subscribe);
            if (product != null)
            {
                var _subscriptionManager = RestoreIAP.GetSubscriptionManager(product);
                if (_subscriptionManager != null)
                {
                    var info = _subscriptionManager.isSubscribed();
                    if (info != UnityEngine.Purchasing.Result.Unsupported)
                    {
                        if (info == UnityEngine.Purchasing.Result.True)
                        {
                            vip = true;
                        }
                        if (info == UnityEngine.Purchasing.Result.False)
                        {
                            vip = false;
                        }
                    }
                }
            }
            // A true result means the check ran, not that the player is subscribed.
            return true;
        }
    }
}
