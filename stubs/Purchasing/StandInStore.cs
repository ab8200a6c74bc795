// The billing stand-in's own test controls (NOT Unity API; nothing in src/ or host/ calls them). By default the
// store answers unpaid; a test may arm a one-off different outcome, used up by the next matching call.
namespace UnityEngine.Purchasing
{
    public static class StandInStore
    {
        private static InitializationFailureReason? s_InitializationFailure;
        private static bool s_SucceedNextPurchase;

        // The next UnityPurchasing.Initialize calls the listener's OnInitializeFailed(reason) instead of OnInitialized.
        public static void FailInitialization(InitializationFailureReason reason)
        {
            s_InitializationFailure = reason;
        }

        // The next InitiatePurchase of a configured product goes through: the product gets a receipt and the
        // listener's ProcessPurchase is called (the receipt still fails CrossPlatformValidator, as every receipt does).
        public static void SucceedNextPurchase()
        {
            s_SucceedNextPurchase = true;
        }

        // Drops any outcome armed and not yet used.
        public static void Reset()
        {
            s_InitializationFailure = null;
            s_SucceedNextPurchase = false;
        }

        internal static InitializationFailureReason? TakeInitializationFailure()
        {
            InitializationFailureReason? failure = s_InitializationFailure;
            s_InitializationFailure = null;
            return failure;
        }

        internal static bool TakePurchaseSuccess()
        {
            bool succeed = s_SucceedNextPurchase;
            s_SucceedNextPurchase = false;
            return succeed;
        }
    }
}
