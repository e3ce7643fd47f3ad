// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy). There is no Java here:
// calls do nothing and give back a blank object or the type's default. The one class that answers is the billing
// activity: every purchase it is asked to open ends unpaid, on a later frame, through the message the device sends
// back to the bridge object (AndroidBridge.PurhcaseFailed with the reason).
using System;
using System.Collections;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) { }

        public T Call<T>(string methodName, params object[] args) { return Blank<T>(); }

        public void CallStatic(string methodName, params object[] args)
        {
            if (className == BillingClass && methodName == "OpenActivityForPurchase")
                AnswerUnpaid();
        }

        public T CallStatic<T>(string methodName, params object[] args) { return Blank<T>(); }

        public T GetStatic<T>(string fieldName) { return Blank<T>(); }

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
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }
    }
}
