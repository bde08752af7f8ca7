// Stands in for the AppsFlyer SDK (AppsFlyer, AFInAppEvents; global namespace): accepts calls, sends nothing.
using System.Collections.Generic;

public class AppsFlyer
{
    public static void setAppsFlyerKey(string key) { }

    public static void setIsDebug(bool shouldEnable) { }

    public static void setCustomerUserID(string id) { }

    public static void setAppID(string appleAppId) { }

    /// <summary>
    /// No install is registered with AppsFlyer, so there is no id.
    /// </summary>
    public static string getAppsFlyerId()
    {
        return string.Empty;
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) { }
}

public class AFInAppEvents
{
    public const string PURCHASE = "af_purchase";
    public const string CURRENCY = "af_currency";
    public const string REVENUE = "af_revenue";
    public const string QUANTITY = "af_quantity";
    public const string CONTENT_ID = "af_content_id";
}
