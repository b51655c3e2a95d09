// Stand-in for the Android host activity behind AndroidJavaObject and AndroidJavaClass: the ad
// network and the channel's pay SDK. It prints each call; GetOpen answers with OpenReply (the ad
// rates); getPackageName answers Application.identifier; showRewardVideo reports the finished video
// back to the AndroidCallUnity object's AndroidSdkResult, as the Java side would; doPay answers
// unpaid; logout ends the program.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>The activity's answer to GetOpen: "insert,video,banner rates;delays;x;text".</summary>
        public static string OpenReply = "100,100,100;300,300,300,300,300,300;300;";

        readonly string _className;

        public AndroidJavaObject(string className, params object[] args) { _className = className; }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("Android " + _className + ": " + methodName + "(" + string.Join(", ", args) + ")");
            switch (methodName)
            {
                case "logout":
                    Application.Quit();
                    break;
                case "showRewardVideo":
                    SendToUnity("REWARD_VIDEO_reward");
                    break;
                case "doPay":
                    SendToUnity("PAY_failed");
                    break;
            }
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Debug.Log("Android " + _className + ": " + methodName + "(" + string.Join(", ", args) + ")");
            switch (methodName)
            {
                case "GetOpen":
                    return (T)(object)OpenReply;
                case "getApplicationContext":
                    return (T)(object)new AndroidJavaObject("android.content.Context");
                case "getPackageName":
                    return (T)(object)Application.identifier;
            }
            return default;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("com.unity3d.player.UnityActivity");
            return default;
        }

        static void SendToUnity(string message)
        {
            GameObject receiver = GameObject.Find("AndroidCallUnity");
            if (receiver != null) receiver.SendMessage("AndroidSdkResult", message);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
