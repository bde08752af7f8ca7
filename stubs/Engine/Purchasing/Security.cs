// Stands in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security): no key, every receipt refused.
using System.Security;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt { }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string transactionID { get; private set; }
        public string purchaseToken { get; private set; }
        public int purchaseState { get; private set; }
    }

    /// <summary>
    /// Holds no key.
    /// </summary>
    public class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    /// <summary>
    /// Holds no certificate.
    /// </summary>
    public class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        /// <summary>
        /// Without a store key no receipt can be checked, so every receipt is refused.
        /// </summary>
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            throw new SecurityException("Receipt refused: no store key to check it with");
        }
    }
}
