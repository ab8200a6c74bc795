// Stand-in for Unity IAP's receipt validation (namespace UnityEngine.Purchasing.Security) and for the
// GooglePlayTangle/AppleTangle classes its obfuscator generates into a project. No store keys were generated here,
// so Data() gives null, as an unpopulated tangle does, and CrossPlatformValidator rejects every receipt.
using System;

namespace UnityEngine.Purchasing.Security
{
    public class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return null;
        }
    }

    public class AppleTangle
    {
        public static byte[] Data()
        {
            return null;
        }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public interface IPurchaseReceipt
    {
    }

    public enum GooglePurchaseState
    {
        Purchased
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string productID { get; private set; }

        public string transactionID { get; private set; }

        public GooglePurchaseState purchaseState { get; private set; }
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            throw new IAPSecurityException("No store key to validate the receipt with: receipt rejected.");
        }
    }
}
