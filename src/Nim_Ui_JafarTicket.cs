/*
 * A yes/no message box. ShowMessege shows the text and stores the callback. OK or Cancel invokes
 * the callback with true or false and then hides the panel.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Nim_Ui_JafarTicket : MonoBehaviour 
{
    public GameObject MygameObject;
    public Text MyText;

    private Action<bool> messageResult;

	void Start () 
    {
        MygameObject.SetActive(false);
	}
	

    public void ShowMessege(string message, Action<bool> result)
    {
        MygameObject.SetActive(true);
        // Only one callback is kept. Calling ShowMessege again before a click replaces the earlier
        // callback, which is then never invoked.
        messageResult = result;
        MyText.text = message;
    }

    public void OnOkClick()
    {
        if (messageResult != null)
        {
            messageResult(true);
        }
        MygameObject.SetActive(false);
    }

    public void OnCancellClick()
    {
        if (messageResult != null)
        {
            messageResult(false);
        }
        MygameObject.SetActive(false);
    }
}
