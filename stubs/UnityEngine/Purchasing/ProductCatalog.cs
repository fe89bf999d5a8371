// Stand-in for Unity IAP's ProductCatalog and ProductCatalogItem: the codeless catalogue, read from Assets/Resources/IAPProductCatalog.json.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.Purchasing
{
    public class ProductCatalogItem
    {
        public string id;
        public ProductType type;
        public string pricingTemplateID;
    }

    public class ProductCatalog
    {
        private const string k_CatalogRelativePath = "Assets/Resources/IAPProductCatalog.json";

        private readonly List<ProductCatalogItem> m_Products = new List<ProductCatalogItem>();

        public ICollection<ProductCatalogItem> allProducts
        {
            get
            {
                return m_Products;
            }
        }

        /// <summary>
        /// Reads the catalogue file of the project. Its form:
        /// { "products": [ { "id": "...", "type": "Consumable|NonConsumable|Subscription", "pricingTemplateID": "us$0.99" } ] }.
        /// A missing file gives an empty catalogue.
        /// </summary>
        public static ProductCatalog LoadDefaultCatalog()
        {
            var catalog = new ProductCatalog();
            // Unity loads the catalogue as the Resources text asset IAPProductCatalog, while this
            // stub reads the file from disk under Application.ProjectRoot.
            string path = Path.Combine(Application.ProjectRoot, k_CatalogRelativePath);
            if (!File.Exists(path))
            {
                Debug.LogWarning("[IAP] no " + k_CatalogRelativePath + " found: the catalogue is empty");
                return catalog;
            }
            var root = MiniJson.JsonDecode(File.ReadAllText(path)) as Dictionary<string, object>;
            if (root == null)
            {
                Debug.LogError("[IAP] " + path + " is not a JSON object");
                return catalog;
            }
            object products;
            if (!root.TryGetValue("products", out products) || !(products is List<object>))
            {
                return catalog;
            }
            foreach (var entry in (List<object>)products)
            {
                var fields = entry as Dictionary<string, object>;
                if (fields == null)
                {
                    continue;
                }
                var item = new ProductCatalogItem();
                item.id = GetString(fields, "id");
                item.pricingTemplateID = GetString(fields, "pricingTemplateID");
                string type = GetString(fields, "type");
                item.type = string.IsNullOrEmpty(type) ? ProductType.Consumable : (ProductType)Enum.Parse(typeof(ProductType), type, true);
                if (!string.IsNullOrEmpty(item.id))
                {
                    catalog.m_Products.Add(item);
                }
            }
            return catalog;
        }

        private static string GetString(Dictionary<string, object> fields, string key)
        {
            object value;
            return fields.TryGetValue(key, out value) ? value as string : null;
        }
    }
}
