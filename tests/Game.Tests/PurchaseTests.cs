/*
 * Runs one purchase through PurchaserManager with Unity IAP. The store controller is cleared as at
 * a fresh start, one bank product is registered, and a first buy must fail with no receipt. With
 * PayingReceipt set, the next buy gets a GooglePlay receipt whose payload is empty JSON; it must
 * log an error and never log the receipt as valid. Both the receipt setting and the log hook are
 * undone in finally.
 */
using System.Collections.Generic;
using System.Reflection;
using Game.Network.SerializableData;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class PurchaseTests
{
    [Fact]
    public void BankPurchaseEndsUnpaidAndAPaidReceiptIsRefused()
    {
        EngineLoop.Reset();
        // A fresh app start: the game keeps its store connection in a static field.
        typeof(PurchaserManager).GetField("_storeController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        var logs = new List<string>();
        Application.LogCallback log = (text, stack, type) => logs.Add(type + ": " + text);
        Application.logMessageReceived += log;
        try
        {
            var purchaser = PurchaserManager.Instance;
            // Bank item 7 maps the common id gold_1 to the store product gold_pack_1 on platform
            // "and".
            purchaser.Init(new[] { new BankLibData { id = 7, commonId = "gold_1",
                platformId = new[] { new PlatformLibData { platform = "and", data = "gold_pack_1" } } } });
            purchaser.BuyConsumable("gold_1", "7");
            Assert.Contains(logs, l => l.Contains("OnPurchaseFailed"));
            // A failed purchase leaves the product with no receipt.
            Assert.Null(purchaser.StoreController.products.WithID("gold_1").receipt);

            StandInStore.PayingReceipt = "{\"Store\":\"GooglePlay\",\"Payload\":\"{}\"}";
            purchaser.BuyConsumable("gold_1", "7");
            Assert.Contains(logs, l => l.StartsWith("Error: "));
            Assert.DoesNotContain(logs, l => l.Contains("Receipt is valid"));
        }
        finally
        {
            StandInStore.PayingReceipt = null;
            Application.logMessageReceived -= log;
        }
    }
}
