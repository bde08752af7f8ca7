/*
 * Starts the Facebook SDK and logs app activation, either right away or once FB.Init completes.
 * Purchases are reported with the price converted from decimal to float.
 */
using Facebook.Unity;
using Garmerel.Utils;

namespace Game.Managers
{
    public class FacebookManager : Singleton<FacebookManager>
    {
        public void Initialize()
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                FB.Init(FB.ActivateApp);
            }
        }

        public void ReportPurchase(decimal localizedPrice, string isoCode)
        {
            // The decimal price is converted to float before logging, so very precise amounts may
            // be rounded.
            FB.LogPurchase(System.Convert.ToSingle(localizedPrice), isoCode);
        }
    }
}
