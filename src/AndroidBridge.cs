/*
 * Bridges Unity and native Android code for in-app purchases, native utilities (share, rate,
 * toast, email, a timer service and alarms) and purchase-result callbacks. Purchases and utilities
 * each get the UnityPlayer class and its current activity, then call a static method of a Java
 * class with the arguments passed through. Purchase results come back as strings, are parsed here
 * and are handed on to InAppPurchases. Every purchase call sends the key stored by SetBase64Key,
 * so that call must come first. A single instance is kept across scene loads.
 */
using UnityEngine;
using System.Collections;

public class AndroidBridge : MonoBehaviour
{
	static AndroidBridge _instance = null;
	public static AndroidBridge Instance
	{
		get
		{
			return _instance;
		}		
	}
	
	/// <summary>
	/// The first instance to wake is kept and survives scene loads. Any later copy destroys its
	/// whole GameObject, including any other components on it.
	/// </summary>
	void Awake()
	{
		if(_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Key sent with every purchase call. InAppPurchases.Start sets it after trimming it, and it
	/// stays null until then.
	/// </summary>
	private string base64;

 
	public void SetBase64Key(string base64Key)
	{
		this.base64 = base64Key;
	}
	
	/// <summary>
	/// Expects "id,token" and splits at the first comma only, so the token may itself contain
	/// commas. For example, "coins_100,ab,c" gives id "coins_100" and token "ab,c". With no comma,
	/// IndexOf returns -1 and Substring(0, -1) throws ArgumentOutOfRangeException.
	/// </summary>
	public void PurhcaseSucceed(string result){

		int i = result.IndexOf(",");
        string id = result.Substring(0, i);
        string token = result.Substring(i+1, result.Length - i - 1);

         // StartCoroutine returns at the coroutine's first yield, so the lines below run right
         // away without waiting for the 0.1 s delay.
         StartCoroutine(ServerAcceptPurchase ());
        Log(id);
        // InAppPurchases matches this id against its items case-insensitively and ignores ids it
        // does not know.
        InAppPurchases.Instance.InAppPurchaseDone(id,token);
	}
	
	public IEnumerator ServerAcceptPurchase()
	{
		yield return new WaitForSeconds(0.1f);
	}
	public void PurhcaseFailed(string result)
	{
        // InAppPurchases reports the failure against the index of its most recent Buy call.
        InAppPurchases.Instance.InAppPurchaseFailed(result);
	}

	public void SetDeviceID(string result)
	{
	}
	
	#region Echo
	/// <summary>
	/// Set by DoPurchase and DoPurchaseWithCheck and sent again by SucceedLastPurchase. It is null
	/// until one of those two has run.
	/// </summary>
	string lastSku;
	#endregion
	
	#region Native
	
	public void HasApplication(string _result)
	{
		if(_result.Equals("1"))
		{

		}
		else
		{
		}
	}
	/// <summary>
	/// Each native helper from here on uses the same pattern. It opens UnityPlayer and its current
	/// activity inside using blocks so both are disposed afterwards, then calls the named static
	/// method with the arguments in the order given, and returns nothing to the caller.
	/// </summary>
	public void SendAPK(string package)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
		{
			using (AndroidJavaObject ca = jc.GetStatic<AndroidJavaObject>("currentActivity")) 
			{
				AndroidJavaClass b = new AndroidJavaClass("com.mtz.nativecode.AndroidNative");
				b.CallStatic("SendAPK", package);
			}
		}
	}
	
	public void Rate(string link)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
		{
			using (AndroidJavaObject ca = jc.GetStatic<AndroidJavaObject>("currentActivity")) 
			{
				AndroidJavaClass b = new AndroidJavaClass("com.mtz.nativecode.AndroidNative");
				b.CallStatic("Rate", link);
				
			}
		}

	}
	public void ShowToast(string str)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
		{
			using (AndroidJavaObject ca = jc.GetStatic<AndroidJavaObject>("currentActivity")) 
			{
				AndroidJavaClass b = new AndroidJavaClass("com.mtz.nativecode.AndroidNative");
				b.CallStatic("ShowToast", str);
			}
		}
	}
	
	public void SendEmail(string to, string subject, string text)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
		{
			using (AndroidJavaObject ca = jc.GetStatic<AndroidJavaObject>("currentActivity")) 
			{
				AndroidJavaClass b = new AndroidJavaClass("com.mtz.nativecode.AndroidNative");
				b.CallStatic("SendEmail", to, subject, text);
				
			}
		}
	}
	
	public void ResetTimer()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
		{
			using (AndroidJavaObject ca = jc.GetStatic<AndroidJavaObject>("currentActivity")) 
			{
				AndroidJavaClass b = new AndroidJavaClass("com.mtz.nativecode.AndroidNative");
				b.CallStatic("ResetTimer");
				
			}
		}
	}
	public void GetTimer()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
		{
			using (AndroidJavaObject ca = jc.GetStatic<AndroidJavaObject>("currentActivity")) 
			{
				AndroidJavaClass b = new AndroidJavaClass("com.mtz.nativecode.AndroidNative");
				b.CallStatic("GetTimer");
				
			}
		}
	}
	
	public void StartTimerService()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
		{
			using (AndroidJavaObject ca = jc.GetStatic<AndroidJavaObject>("currentActivity")) 
			{
				AndroidJavaClass b = new AndroidJavaClass("com.mtz.nativecode.AndroidNative");
				b.CallStatic("StartTimerService");
				
			}
		}
	}
	public void StopTimerService()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
		{
			using (AndroidJavaObject ca = jc.GetStatic<AndroidJavaObject>("currentActivity")) 
			{
				AndroidJavaClass b = new AndroidJavaClass("com.mtz.nativecode.AndroidNative");
				b.CallStatic("StopTimerService");
				
			}
		}
	}
	/// <summary>
	/// Arguments go to the native side in the order id, title, body, sec. The id is the same kind
	/// of int that CancelAlarm takes.
	/// </summary>
	public void SetAlarm(int id,string title,string body,int sec)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
		{
			using (AndroidJavaObject ca = jc.GetStatic<AndroidJavaObject>("currentActivity")) 
			{
				AndroidJavaClass b = new AndroidJavaClass("com.mtz.nativecode.AndroidNative");
				b.CallStatic("SetAlarm", id,title,body,sec);
				
			}
		}
	}
	public void CancelAlarm(int id)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
		{
			using (AndroidJavaObject ca = jc.GetStatic<AndroidJavaObject>("currentActivity")) 
			{
				AndroidJavaClass b = new AndroidJavaClass("com.mtz.nativecode.AndroidNative");
				b.CallStatic("CancenlAlarm", id);
				
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Sends the purchase call again for lastSku with the last three flags all true. DoPurchase and
	/// DoPurchaseWithCheck always send false as the last flag.
	/// </summary>
	public void SucceedLastPurchase()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject ca = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				AndroidJavaClass jc1 = new AndroidJavaClass("com.bazaar.purchase.BuyActivity");
				jc1.CallStatic("OpenActivityForPurchase",lastSku,base64 ,true ,true,true);
				
			}
		}
	}

	
	/// <summary>
	/// The flag is negated before it is sent. A consumable item (true) therefore sends false as the
	/// fourth argument, while the default call sends true. The sku is recorded in lastSku before
	/// the native call.
	/// </summary>
	public void DoPurchase(string sku,bool isConsumable = false)
	{

        isConsumable = !isConsumable;
		lastSku = sku;
		Log("try to purchase "+sku);    
		
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject ca = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				AndroidJavaClass jc1 = new AndroidJavaClass("com.bazaar.purchase.BuyActivity");
				jc1.CallStatic("OpenActivityForPurchase",sku,base64 ,true ,isConsumable,false);
				
			}
		}
	}

    /// <summary>
    /// Sends the same flags as DoPurchase does for an item with isConsumable false (true, true,
    /// false). It differs only in its log text.
    /// </summary>
    public void DoPurchaseWithCheck(string sku)
    {
        Log("try to purchase item " + sku+" with check");
        lastSku = sku;
        
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject ca = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                AndroidJavaClass jc1 = new AndroidJavaClass("com.bazaar.purchase.BuyActivity");
                jc1.CallStatic("OpenActivityForPurchase", sku, base64, true, true, false);

            }
        }
    }
    
    public static void Log(string l)
    {
		UnityEngine.Debug.Log(l);
	}
}
