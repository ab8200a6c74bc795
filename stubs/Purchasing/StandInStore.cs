// The billing stand-in's own test controls (NOT Unity API; nothing in src/ or host/ calls them). By default the
// store answers unpaid; a test may make the next initialisation fail.
namespace UnityEngine.Purchasing
{
    public static class StandInStore
    {
        private static InitializationFailureReason? s_InitializationFailure;

        // The next UnityPurchasing.Initialize calls the listener's OnInitializeFailed(reason) instead of OnInitialized.
        public static void FailInitialization(InitializationFailureReason reason)
        {
            s_InitializationFailure = reason;
        }

        // Drops any outcome armed and not yet used.
        public static void Reset()
        {
            s_InitializationFailure = null;
        }

        internal static InitializationFailureReason? TakeInitializationFailure()
        {
            InitializationFailureReason? failure = s_InitializationFailure;
            s_InitializationFailure = null;
            return failure;
        }
    }
}
