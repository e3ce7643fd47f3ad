// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy). There is no Java here:
// calls do nothing and give back a blank object or the type's default. The classes that answer:
// - the billing activity: every purchase it is asked to open ends unpaid, on a later frame, through the message the
//   device sends back to the bridge object (AndroidBridge.PurhcaseFailed with the reason);
// - the video SDK (ir.dgad.Dgad): a video is ready once initVideo was called, unless the SDK was disabled; showVideo
//   plays it to the end: on a later frame the result listener it was given hears onResult with DGAD_RESULT_OK;
// - the package manager: it knows no other installed app, so getLaunchIntentForPackage gives null.
// AndroidJavaProxy.Invoke finds the proxy's method by reflection, as Unity's does when Java calls it.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) { }

        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "getLaunchIntentForPackage")
                return default(T);
            return Blank<T>();
        }

        public void CallStatic(string methodName, params object[] args)
        {
            if (className == BillingClass && methodName == "OpenActivityForPurchase")
                AnswerUnpaid();
            if (className == VideoClass)
                VideoCall(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (className == VideoClass && methodName == "isReadyVideoToShow")
                return (T)(object)VideoReady;
            return Blank<T>();
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == VideoClass && fieldName.StartsWith("DGAD_RESULT_"))
                return (T)(object)Array.IndexOf(VideoResults, fieldName);
            return Blank<T>();
        }

        public void Dispose() { }

        static T Blank<T>()
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject("java.lang.Object");
            return default(T);
        }

        const string BillingClass = "com.bazaar.purchase.BuyActivity";
        const string BridgeObject = "AndroidBridge";
        const string UnpaidReason = "Purchase failed: billing service is not available";

        static void AnswerUnpaid()
        {
            GameObject bridge = GameObject.Find(BridgeObject);
            MonoBehaviour runner = bridge != null ? bridge.GetComponent<MonoBehaviour>() : null;
            if (runner != null)
                runner.StartCoroutine(SendLater(bridge));
        }

        static IEnumerator SendLater(GameObject bridge)
        {
            yield return null;
            bridge.SendMessage("PurhcaseFailed", UnpaidReason);
        }

        // ---- the video SDK; its state lives as long as the run (StandIn.Engine.Reset starts a new one)

        const string VideoClass = "ir.dgad.Dgad";
        static readonly string[] VideoResults = { "DGAD_RESULT_OK", "DGAD_RESULT_FAILED", "DGAD_RESULT_USER_CANCEL" };

        class VideoPlayer : MonoBehaviour
        {
        }

        static bool videoInitialized, videoDisabled;
        static AndroidJavaProxy videoListener;
        static VideoPlayer videoPlayer;

        static bool VideoReady { get { return videoInitialized && !videoDisabled; } }

        internal static void ResetJava()
        {
            videoInitialized = videoDisabled = false;
            videoListener = null;
        }

        static void VideoCall(string methodName, object[] args)
        {
            switch (methodName)
            {
                case "initVideo":
                    videoInitialized = true;
                    break;
                case "setDisabled":
                    videoDisabled = (bool)args[0];
                    break;
                case "setOnVideoResultListener":
                    videoListener = (AndroidJavaProxy)args[1];
                    break;
                case "showVideo":
                    if (VideoReady && videoListener != null)
                    {
                        if (videoPlayer == null)
                        {
                            videoPlayer = new GameObject("DgadVideo").AddComponent<VideoPlayer>();
                            Object.DontDestroyOnLoad(videoPlayer.gameObject);
                        }
                        videoPlayer.StartCoroutine(WatchedToTheEnd(videoListener));
                    }
                    break;
            }
        }

        static IEnumerator WatchedToTheEnd(AndroidJavaProxy listener)
        {
            yield return null;
            listener.Invoke("onResult", new object[] { Array.IndexOf(VideoResults, "DGAD_RESULT_OK") });
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }

        // What Java's call on the interface reaches: the proxy's own method of that name, public or not.
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            Type[] types = Array.ConvertAll(args, a => a.GetType());
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, types, null);
            if (m == null)
                throw new MissingMethodException(GetType().Name, methodName);
            return m.Invoke(this, args) as AndroidJavaObject;
        }
    }
}
