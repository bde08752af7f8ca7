// Stands in for the Facebook SDK's FB class (Facebook.Unity): initialises and accepts calls, sends nothing.
using System;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null)
                onInitComplete();
        }

        public static void ActivateApp() { }

        public static void LogPurchase(float logPurchase, string currency) { }
    }
}
