// Stand-in for the billing SDK behind the Android activity's "startPayActivity" (part of the Unity engine stand-in's
// Android bridge). Nothing is charged: every payment answers unpaid (GamePay.paycallbackcancel), unless a test has called
// SucceedNextPayment(); then that one payment answers as a successful one (GamePay.paycallback).
namespace UnityEngine
{
    public static class BillingStandIn
    {
        private static bool succeedNext;

        /// <summary>For tests only: the next payment succeeds.</summary>
        public static void SucceedNextPayment() => succeedNext = true;

        internal static void Clear() => succeedNext = false;

        /// <summary>args as the game passes them: game, amount, count, player code, goods name, goods id.</summary>
        internal static void StartPay(object[] args)
        {
            string goodsId = args != null && args.Length > 5 ? args[5]?.ToString() : string.Empty;
            bool paid = succeedNext;
            succeedNext = false;
            Debug.Log($"Billing stand-in: payment for goods {goodsId} " + (paid ? "succeeded (set by a test)" : "not made (unpaid)"));
            AndroidJavaObject.UnitySendMessage(SignInStandIn.ReceiverObject, paid ? "paycallback" : "paycallbackcancel", goodsId);
        }
    }
}
