/*
 * Sets up AppsFlyer tracking and sends its purchase and id events. Setup happens only once a
 * unique user id exists, and that id becomes the customer user id. Both event methods send nothing
 * until setup has succeeded, and each logs what it does.
 */
using System.Collections.Generic;
using Game.Network.RuntimeData;
using Garmerel.Native.Crossplatform;
using Garmerel.Utils;
using UnityEngine;

namespace Game.Managers
{
    public class AppsFlyerManager : Singleton<AppsFlyerManager>
    {
        private bool _isInited;

        ///<summary> Initializes the AppsFlyer service once a unique id is known </summary>
        public void Initialize()
        {
            // Repeated calls after a successful setup do nothing.
            if (_isInited)
                return;

            // With no unique id yet, setup is skipped without setting _isInited, so a later call
            // can try again.
            if (string.IsNullOrEmpty(SharedPrefs.UniqueId))
            {
                Debug.Log("AppsFlyer SharedPrefs.UniqueId is empty!");
                return;
            }

            Debug.Log("Start AppsFlyer initialization");
            // The flag is set before the SDK calls, so a second Initialize never repeats them.
            _isInited = true;

            AppsFlyer.setAppsFlyerKey("APPSFLYER_DEV_KEY");
            // Debug logging in the SDK follows whether this is a debug build.
            AppsFlyer.setIsDebug(Debug.isDebugBuild);

            AppsFlyer.setCustomerUserID(SharedPrefs.UniqueId);
            Debug.Log("AppsFlyer CustomerUserID = " + SharedPrefs.UniqueId);

            Debug.Log("AppsFlyer unique install ID = " + AppsFlyer.getAppsFlyerId());

            AppsFlyer.setAppID("APPSFLYER_APP_ID");
        }

        /// <summary>Registers purchase event with specified price and currency</summary>
        public void SendRevenue(string storeSpecificId, string price, string currencyIso)
        {
            if (!isEnable())
                return;

            // Only a three-character currency code is sent. A null code or one of any other length
            // is just logged, and no event is sent.
            if (currencyIso != null && currencyIso.Length == 3)
            {
                var eventValue = new Dictionary<string, string>
                {
                    {AFInAppEvents.CURRENCY, currencyIso},
                    {AFInAppEvents.REVENUE, price},
                    {AFInAppEvents.QUANTITY, "1"},
                    {AFInAppEvents.CONTENT_ID, storeSpecificId}
                };

                AppsFlyer.trackRichEvent(AFInAppEvents.PURCHASE, eventValue);
                Debug.Log("AppsFlyer_purchase: " + price + " " + currencyIso + " " + storeSpecificId);
            }
            else
            {
                Debug.Log("Currency is not in a legal format");
            }
        }

        public void SendUniqueIdGenerated()
        {
            // Initialize runs first, so this event can be the first thing sent right after the
            // unique id is created.
            Initialize();

            if (!isEnable())
                return;

            var eventValue = new Dictionary<string, string>
            {
                {"platform", DeviceInfo.Platform}
            };

            AppsFlyer.trackRichEvent("unique_id_generated", eventValue);

            Debug.Log("==== AppsFlyer UniqueIdGenerated has sent");
        }

        /// <summary>
        /// Events are allowed exactly when setup has succeeded.
        /// </summary>
        private bool isEnable()
        {
            var result = _isInited;
            return result;
        }
    }
}
