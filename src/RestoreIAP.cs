/*
 * Restores App Store purchases and reads subscription details through Unity IAP's codeless store
 * listener. RestoreTransactions asks the Apple extension to restore, on Apple platforms only, and
 * its callback raises an event for listeners. A static helper builds a SubscriptionInfo for a
 * product after checking that its unified receipt has enough data. The check decodes the receipt's
 * Store and Payload. Google Play receipts must carry trial flags inside nested JSON; Apple, Amazon
 * and Mac store receipts pass without inspection. Every failed check logs a message and the helper
 * returns null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class RestoreIAP : MonoBehaviour
{
    /// <summary>
    /// Raised whenever the restore callback runs, whether or not the restore succeeded; subscribers
    /// do not receive the success flag.
    /// </summary>
    public event EventHandler<EventArgs> OnRestoreIAPSucceed;
    /// <summary>
    /// On any platform other than iPhone, macOS player or tvOS, nothing is requested, so the
    /// callback never runs and the event is not raised.
    /// </summary>
    public void RestoreTransactions()
    {
        Debug.Log("RestoreIAP RestoreTransactions");
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.tvOS)
        {
            Debug.Log("RestoreIAP RestoreTransactions 1");
            CodelessIAPStoreListener nn = CodelessIAPStoreListener.Instance;
            nn.ExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions(OnTransactionsRestored);
        }
    }

    /// <summary>
    /// 当恢复购买成功时执行的回调
    /// </summary>
    /// <param name="success"></param>
    void OnTransactionsRestored(bool success)
    {
        if (OnRestoreIAPSucceed != null)
        {
            OnRestoreIAPSucceed(this, new EventArgs());
        }
        Debug.Log("RestoreIAP Transactions restored " + success.ToString());
    }

    /// <summary>
    /// 用于 订阅类型的商品，获取订阅信息；
    /// 如果没有有效的 receipt、不是订阅商品或者无法获得订阅信息，则返回 null
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public static SubscriptionInfo GetSubscriptionManager(Product item)
    {
        CodelessIAPStoreListener nn = CodelessIAPStoreListener.Instance;
        // The introductory price data comes from the Apple extension and is fetched before any of
        // the product checks.
        Dictionary<string, string> introductory_info_dict =
                nn.ExtensionProvider.GetExtension<IAppleExtensions>().GetIntroductoryPriceDictionary();
        if (item.receipt != null)
        {
            if (item.definition.type == ProductType.Subscription)
            {
                if (checkIfProductIsAvailableForSubscriptionManager(item.receipt) == true)
                {
                    // The introductory price JSON is looked up by the product's store-specific ID;
                    // it stays null when the dictionary is missing or lacks that ID.
                    string intro_json = (introductory_info_dict == null || !introductory_info_dict.ContainsKey(item.definition.storeSpecificId)) ? null : introductory_info_dict[item.definition.storeSpecificId];
                    SubscriptionManager sub_manager = new SubscriptionManager(item, intro_json);
                    SubscriptionInfo info = sub_manager.getSubscriptionInfo();
                    return info;
                }
                else
                {
                    Debug.Log("This product is not available for SubscriptionManager class, only products that are purchase by 1.19+ SDK can use this class.");
                }
            }
            else
            {
                Debug.Log("the product is not a subscription product");
            }
        }
        else
        {
            Debug.Log("the product should have a valid receipt");
        }
        return null;
    }   

    private static bool checkIfProductIsAvailableForSubscriptionManager(string receipt)
    {
        // The receipt must decode to a JSON object with Store and Payload keys; a missing key
        // gives false.
        var receipt_wrapper = (Dictionary<string, object>)MiniJson.JsonDecode(receipt);
        if (!receipt_wrapper.ContainsKey("Store") || !receipt_wrapper.ContainsKey("Payload"))
        {
            Debug.Log("The product receipt does not contain enough information");
            return false;
        }
        var store = (string)receipt_wrapper["Store"];
        var payload = (string)receipt_wrapper["Payload"];
        
        // A null payload gives false for every store.
        if (payload != null)
        {
            switch (store)
            {
                // Google Play data is nested three deep: the payload's "json" string holds the
                // purchase JSON, and its "developerPayload" string must decode to an object
                // carrying both trial flags.
                case GooglePlay.Name:
                    {
                        var payload_wrapper = (Dictionary<string, object>)MiniJson.JsonDecode(payload);
                        if (!payload_wrapper.ContainsKey("json"))
                        {
                            Debug.Log("The product receipt does not contain enough information, the 'json' field is missing");
                            return false;
                        }
                        var original_json_payload_wrapper = (Dictionary<string, object>)MiniJson.JsonDecode((string)payload_wrapper["json"]);
                        if (original_json_payload_wrapper == null || !original_json_payload_wrapper.ContainsKey("developerPayload"))
                        {
                            Debug.Log("The product receipt does not contain enough information, the 'developerPayload' field is missing");
                            return false;
                        }
                        var developerPayloadJSON = (string)original_json_payload_wrapper["developerPayload"];
                        var developerPayload_wrapper = (Dictionary<string, object>)MiniJson.JsonDecode(developerPayloadJSON);
                        if (developerPayload_wrapper == null || !developerPayload_wrapper.ContainsKey("is_free_trial") || !developerPayload_wrapper.ContainsKey("has_introductory_price_trial"))
                        {
                            Debug.Log("The product receipt does not contain enough information, the product is not purchased using 1.19 or later");
                            return false;
                        }
                        return true;
                    }
                // These stores are accepted without looking inside the payload.
                case AppleAppStore.Name:
                case AmazonApps.Name:
                case MacAppStore.Name:
                    {
                        return true;
                    }
                // Any store not listed gives false.
                default:
                    {
                        return false;
                    }
            }
        }
        return false;
    }
}
