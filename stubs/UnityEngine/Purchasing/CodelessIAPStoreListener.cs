// Stand-in for Unity IAP's CodelessIAPStoreListener: the codeless store. It answers unpaid: a purchase fails unless a test completes it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class CodelessIAPStoreListener
    {
        private static CodelessIAPStoreListener s_Instance;

        /// <summary>
        /// True once the store has read the product catalogue (the first use of Instance).
        /// </summary>
        public static bool initializationComplete;

        private readonly Dictionary<string, Product> m_Products = new Dictionary<string, Product>();
        private readonly List<IAPButton> m_Buttons = new List<IAPButton>();
        private readonly List<IAPListener> m_Listeners = new List<IAPListener>();
        private readonly IExtensionProvider m_ExtensionProvider = new StandInExtensionProvider();

        private CodelessIAPStoreListener()
        {
            foreach (var item in ProductCatalog.LoadDefaultCatalog().allProducts)
            {
                m_Products[item.id] = new Product(new ProductDefinition(item.id, item.id, item.type));
            }
            initializationComplete = true;
        }

        public static CodelessIAPStoreListener Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new CodelessIAPStoreListener();
                }
                return s_Instance;
            }
        }

        public IExtensionProvider ExtensionProvider
        {
            get
            {
                return m_ExtensionProvider;
            }
        }

        public Product GetProduct(string productID)
        {
            Product product;
            if (productID != null && m_Products.TryGetValue(productID, out product))
            {
                return product;
            }
            return null;
        }

        internal void AddButton(IAPButton button)
        {
            if (!m_Buttons.Contains(button))
            {
                m_Buttons.Add(button);
            }
        }

        internal void RemoveButton(IAPButton button)
        {
            m_Buttons.Remove(button);
        }

        internal void AddListener(IAPListener listener)
        {
            if (!m_Listeners.Contains(listener))
            {
                m_Listeners.Add(listener);
            }
        }

        internal void RemoveListener(IAPListener listener)
        {
            m_Listeners.Remove(listener);
        }

        /// <summary>
        /// A purchase asked by a button. The stand-in has no billing: the payment is declined (or the
        /// product is unavailable when the catalogue lacks it) and every matching button and listener hears it.
        /// </summary>
        public void InitiatePurchase(string productID)
        {
            Product product = GetProduct(productID);
            PurchaseFailureReason reason = product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined;
            Debug.Log("[IAP] purchase of " + productID + " failed: " + reason);
            foreach (var button in MatchingButtons(productID))
            {
                button.onPurchaseFailed.Invoke(product, reason);
            }
            foreach (var listener in LiveListeners())
            {
                listener.onPurchaseFailed.Invoke(product, reason);
            }
        }

        /// <summary>
        /// Test hook, the only way a purchase succeeds: the product gets a receipt, then the
        /// onPurchaseComplete of every enabled IAPButton for that product and of every enabled
        /// IAPListener fires, as the store does after a payment.
        /// </summary>
        public void CompletePurchaseForTest(string productId)
        {
            Product product = GetProduct(productId);
            if (product == null)
            {
                throw new ArgumentException("No product '" + productId + "' in the IAP catalogue", "productId");
            }
            product.receipt = Receipt(product);
            Debug.Log("[IAP] purchase of " + productId + " completed");
            foreach (var button in MatchingButtons(productId))
            {
                button.onPurchaseComplete.Invoke(product);
            }
            foreach (var listener in LiveListeners())
            {
                listener.onPurchaseComplete.Invoke(product);
            }
        }

        // A receipt as Google Play writes it (the host plays Android): its payload holds the purchase's json, whose
        // developerPayload tells the trial flags (Unity IAP 1.19 and later).
        private static string Receipt(Product product)
        {
            string json = System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, string>
            {
                ["productId"] = product.definition.storeSpecificId,
                ["developerPayload"] = "{\"is_free_trial\":false,\"has_introductory_price_trial\":false}"
            });
            return System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, string>
            {
                ["Store"] = GooglePlay.Name,
                ["TransactionID"] = Guid.NewGuid().ToString("N"),
                ["Payload"] = System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, string> { ["json"] = json, ["signature"] = "" })
            });
        }

        private List<IAPButton> MatchingButtons(string productID)
        {
            m_Buttons.RemoveAll(b => b == null);
            return m_Buttons.FindAll(b => b.productId == productID);
        }

        private List<IAPListener> LiveListeners()
        {
            m_Listeners.RemoveAll(l => l == null);
            return new List<IAPListener>(m_Listeners);
        }
    }
}
