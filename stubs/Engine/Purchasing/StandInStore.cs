// Stands in for the app store behind Unity IAP (Google Play): it takes no payment unless a test tells it to.
using System;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Game.Tests")]

namespace UnityEngine.Purchasing
{
    internal class StandInStore : IStoreController, IExtensionProvider
    {
        internal const string Name = GooglePlay.Name;

        /// <summary>
        /// Set only by a test: the receipt the store pays with. Null (the game never sets it) makes
        /// every purchase fail unpaid.
        /// </summary>
        internal static string PayingReceipt;

        private readonly IStoreListener _listener;

        public ProductCollection products { get; private set; }

        internal StandInStore(IStoreListener listener, ProductCollection products)
        {
            _listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(Product product)
        {
            if (PayingReceipt == null)
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
                return;
            }

            product.transactionID = Guid.NewGuid().ToString();
            product.receipt = PayingReceipt;
            _listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
