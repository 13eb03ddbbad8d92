// Stand-in for the Unity engine: the Android bridge (AndroidJavaClass/AndroidJavaObject), i.e. the device. The current
// activity answers the channel sign-in and billing calls through their stand-ins and logs every other call.
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly string className;

        internal AndroidJavaObject(string className) { this.className = className; }

        public void Call(string methodName, params object[] args)
        {
            if (className == Activity)
            {
                switch (methodName)
                {
                    case "startLoginActivity":
                        SignInStandIn.StartLogin();
                        return;
                    case "startPayActivity":
                        BillingStandIn.StartPay(args);
                        return;
                }
            }
            Debug.Log($"AndroidJavaObject {className}.{methodName}({string.Join(", ", (args ?? new object[0]).Select(a => a?.ToString()))}) (no device here)");
        }

        /// <summary>UnityPlayer.currentActivity is the device's activity; other statics are not there.</summary>
        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(Activity);
            Debug.Log($"AndroidJavaObject {className}.{fieldName} (no device here)");
            return default;
        }

        private const string Activity = "currentActivity";

        /// <summary>How a reply reaches the game: UnitySendMessage(object name, method name, text), on the next frame.</summary>
        internal static void UnitySendMessage(string objectName, string methodName, string message) =>
            Engine.SendToObject(objectName, methodName, message);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
