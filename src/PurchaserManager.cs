using System;
using Game.Managers;
using Game.Network.SerializableData;

using Garmerel.Utils;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class PurchaserManager : Singleton<PurchaserManager>, IStoreListener
{
    /// <summary>
    /// Static so the store connection outlives this instance; Init skips setup once a controller is
    /// stored.
    /// </summary>
    private static IStoreController _storeController;
    private static IExtensionProvider _storeExtensionProvider;

    /// <summary>
    /// Only the latest purchase is remembered, and ProcessPurchase reports a purchase only if its
    /// id matches this one.
    /// </summary>
    private string _lastConsumableProduct;
    private string _lastServerBankId;

    private BankLibData[] _items;

    // Returns the current Store Controller.
    public IStoreController StoreController => _storeController;

    /// <summary>
    /// Must run before InitializePurchasing, which reads _items and fails if it is null.
    /// </summary>
    public void Init(BankLibData[] items) {
        
        _items = items;
        
        if (_storeController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        for (int i = 0; i < _items.Length; i++)
        {
            var andId = string.Empty;
            var iosId = string.Empty;
            
            // Tags are compared case-sensitively. Entries other than "and" and "ios" are ignored,
            // and a later entry for the same tag overwrites an earlier one.
            for (int j = 0; j < _items[i].platformId.Length; j++)
            {
                if (_items[i].platformId[j].platform == "and")
                {
                    andId = _items[i].platformId[j].data;
                }
                else if (_items[i].platformId[j].platform == "ios")
                {
                    iosId = _items[i].platformId[j].data;
                }
            }

            // commonId is the cross-store id that BuyProductId looks up and ProcessPurchase
            // matches. Consumable lets the same pack be bought again.
            builder.AddProduct(_items[i].commonId, ProductType.Consumable, new IDs
            {
                { iosId, AppleAppStore.Name }, // Apple App Store Bundle ID
                { andId, GooglePlay.Name } // Android Bundle ID
            });
        }

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return _storeController != null && _storeExtensionProvider != null;
    }

    /// <summary>
    /// The ids are stored before buying so the callback can report with the server bank id. A
    /// second call before that callback replaces them.
    /// </summary>
    public void BuyConsumable(string commonProductId, string serverBankId)
    {
        _lastConsumableProduct = commonProductId;
        _lastServerBankId = serverBankId;
        
        BuyProductId(commonProductId);
    }

    void BuyProductId(string productId)
    {
        // Every failure here is only logged, and the caller gets no result.
        try
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = _storeController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
             
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    _storeController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Always returns Complete, even when validation throws or the product does not match, so the
    /// store does not deliver that purchase again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, _lastConsumableProduct, StringComparison.Ordinal))
        {
            Debug.Log("Package name : com.garmerel.balls");
            Debug.Log("Purchase SKU " + args.purchasedProduct.definition.storeSpecificId);
            Debug.Log("Purchase TransactionID " + args.purchasedProduct.transactionID);
            Debug.Log("Purchase localizedPrice : " + args.purchasedProduct.metadata.localizedPrice);

            try
            {
                // Validate throws on a receipt that fails the check. The catch below then skips
                // all reporting but still completes the purchase.
                var validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
                    AppleTangle.Data(), Application.identifier);
                IPurchaseReceipt[] result = validator.Validate(args.purchasedProduct.receipt);

                Debug.Log("Receipt is valid. Contents:");
                foreach (IPurchaseReceipt productReceipt in result)
                {
                    // Only Google Play receipts are reported. Other receipts pass validation here
                    // but send nothing.
                    var googleReceipt = productReceipt as GooglePlayReceipt;
                    
                    if (googleReceipt != null)
                    {
                        Debug.Log(googleReceipt.transactionID);
                        Debug.Log(googleReceipt.purchaseState);
                        // The three reports run in order inside the try, so an exception in one
                        // skips the ones after it.
                        NetworkClientManager.Instance.ReportPurchase(_lastServerBankId, args.purchasedProduct.definition.storeSpecificId, googleReceipt.purchaseToken);
                        AppsFlyerManager.Instance.SendRevenue(args.purchasedProduct.definition.storeSpecificId, args.purchasedProduct.metadata.localizedPriceString, args.purchasedProduct.metadata.isoCurrencyCode);
                        FacebookManager.Instance.ReportPurchase(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }

            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Or ... an unknown product has been purchased by this user.
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating wither this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Is useful when saving purchased products to the 
        // cloud, and when that save is delayed.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has initialized with the store. Retain a reference to the system.
        _storeController = controller;
        _storeExtensionProvider = extensions;

        // Raised after both references are set, so listeners can call BuyConsumable right away.
        EventManager.Instance.CallOnBillingInitialized();
    }
}
