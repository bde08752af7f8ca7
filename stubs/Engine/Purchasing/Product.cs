// Stands in for Unity IAP's product types (Product, ProductDefinition, ProductMetadata, ProductCollection, PurchaseEventArgs).
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }

        internal ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }
    }

    /// <summary>
    /// The stand-in store has no price list, so the prices are empty.
    /// </summary>
    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; } = string.Empty;
        public decimal localizedPrice { get; private set; }
        public string isoCurrencyCode { get; private set; } = string.Empty;
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; } = new ProductMetadata();
        public bool availableToPurchase { get; private set; }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            // Every product is offered as buyable here, whereas in Unity IAP this depends on what
            // the store reports.
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> _products = new List<Product>();

        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (var definition in definitions)
                _products.Add(new Product(definition));
        }

        public Product WithID(string id)
        {
            return _products.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }
}
