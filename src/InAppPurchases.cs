/*
 * Purchase front end over the AndroidBridge on the same object. Buy stores one pending index and
 * callback, then starts a native purchase. In debug builds it reports a simulated success instead.
 * Results from the bridge come back through InAppPurchaseDone or InAppPurchaseFailed and are
 * passed to that stored callback.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(AndroidBridge))]
public class InAppPurchases : MonoBehaviour
{
	public delegate void inAppPurchaseDoneDelegate(int index, bool successful, string desc);  

    public delegate void logged(string log);
    public event logged OnLog;

    static InAppPurchases _instance;
    public static InAppPurchases Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }
    
    public string base64Key;

    public StoreItems[] items;

    /// <summary>
    /// AndroidBridge.Instance must already be set by its own Awake. The key is trimmed before it is
    /// stored there.
    /// </summary>
    void Start()
    {
        AndroidBridge.Instance.SetBase64Key(base64Key.Trim());
    }

    private string correctWaitText;

    /// <summary>
    /// Holds only one callback. A new Buy replaces it, and it stays stored after it has been
    /// invoked.
    /// </summary>
    private inAppPurchaseDoneDelegate doneMethod;

	private int index;
	/// <summary>
	/// The index is stored so that a later failure can be reported against it. A null action means
	/// results are silently dropped.
	/// </summary>
	public void Buy(int index,inAppPurchaseDoneDelegate action = null)
    {
        Debug.Log("in-app item #" + index + " requested");
        this.index = index;
		doneMethod = action;
        // In debug builds the callback runs synchronously, before Buy returns, with a fixed
        // simulated token.
        if(Debug.isDebugBuild)
        {
			InAppPurchaseDone(index,"[simulated_token]");
        }
        else
        {
            AndroidBridge.Instance.DoPurchase(items[index].id,items[index].isConsumable);
        }
    }


    /// <summary>
    /// Exact, case-sensitive id match. The first matching item wins.
    /// </summary>
    public void Buy(string id,inAppPurchaseDoneDelegate action = null)
    {
        int myIndex = -1;
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].id == id)
            {
                myIndex = i;
                break;
            }
        }
        if (myIndex >= 0 && myIndex < items.Length)
        {
            Buy(myIndex,action);
        }
        else
        {
            // When no item matches, the callback gets -1 and false, and the stored callback and
            // index are left unchanged.
            if (action != null)
                action(myIndex, false, "Index Out Of Range");
        }

    }
	float time;

    private IEnumerator DoIAPIn(float wait, int index)
    {
        yield return new WaitForSeconds(wait);
        if (doneMethod != null) {
			doneMethod(index, true, "[simulated_token]" );
		}
	}

    /// <summary>
    /// Matches case-insensitively, unlike Buy(string). An unknown id produces no callback at all.
    /// </summary>
    public void InAppPurchaseDone(string id, string token)
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].id.ToLower() == id.ToLower())
            {
                InAppPurchaseDone(i, token);
                return;
            }
        }
    }
    public void InAppPurchaseDone(int index, string token)
    {
        if (doneMethod != null)
        {
            doneMethod(index, true, token);            
        }
    }
    /// <summary>
    /// Reports the failure against the index from the latest Buy, whatever item the message
    /// concerns.
    /// </summary>
    public void InAppPurchaseFailed(string message)
    {
        if (doneMethod != null)
        {
			doneMethod(index, false, message);
        }
    }
    public void Log(string s)
    {
        if (OnLog != null)
            OnLog(s);
    }
}
