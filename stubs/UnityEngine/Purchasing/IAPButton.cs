// Stand-in for Unity IAP's IAPButton: a codeless purchase button; a press asks the store, which declines.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public class IAPButton : MonoBehaviour
    {
        [Serializable]
        public class OnPurchaseCompletedEvent : UnityEvent<Product>
        {
        }

        [Serializable]
        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason>
        {
        }

        public string productId;

        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();

        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        private void OnEnable()
        {
            CodelessIAPStoreListener.Instance.AddButton(this);
        }

        private void OnDisable()
        {
            CodelessIAPStoreListener.Instance.RemoveButton(this);
        }

        private void Start()
        {
            Button button = GetComponent<Button>();
            if (button != null)
            {
                // Every press buys here, whereas Unity's IAPButton also has a restore button type,
                // which restores transactions instead of buying.
                button.onClick.AddListener(PurchaseProduct);
            }
        }

        private void PurchaseProduct()
        {
            CodelessIAPStoreListener.Instance.InitiatePurchase(productId);
        }
    }
}
