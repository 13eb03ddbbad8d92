// Stand-in for the channel sign-in SDK behind the Android activity's "startLoginActivity" (part of the Unity engine
// stand-in's Android bridge). No sign-in page: the account is the host's setting (Engine.Account), answered as the SDK
// answers, by UnitySendMessage to GamePay.loginedmessgae with "id,name,account".
namespace UnityEngine
{
    public static class SignInStandIn
    {
        /// <summary>The name of the scene object that holds the GamePay script (the SDK's reply target).</summary>
        public const string ReceiverObject = "GamePay";

        internal static void StartLogin()
        {
            string account = Engine.Account;
            Debug.Log("Sign-in stand-in: signed in as " + account);
            AndroidJavaObject.UnitySendMessage(ReceiverObject, "loginedmessgae", $"{account},{account},{account}");
        }
    }
}
