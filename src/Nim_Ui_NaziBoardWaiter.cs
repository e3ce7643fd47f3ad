/*
 * Check shows a board with a buy button or a wait countdown, or hides it, depending on whether the
 * ticket character is in the game, has arrived, or is on the way. It reads the wait record from
 * Nim_UI_NaziTicketShop and the game clock. Clicking the board opens the ticket shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class Nim_Ui_NaziBoardWaiter : MonoBehaviour 
{
    public GameObject MyGameObject;
    public GameObject ParentOfChilds;

    public GameObject BuyButton;
    public GameObject WaiterButton;

    public Text WaitTime;

	void Start () 
    {
        MyGameObject.SetActive(false);
	}
	
    public void Active()
    {
        ParentOfChilds.SetActive(true);
        Check();
    }

    public void Deactive()
    {
        ParentOfChilds.SetActive(false);
    }

    public void Check()
    {
        // The board is shown with both buttons hidden first, so each branch turns on only what it
        // needs.
        MyGameObject.SetActive(true);
        BuyButton.SetActive(false);
        WaiterButton.SetActive(false);
        Debug.Log("Arrive:" + Nim_MainMenuManager.Instance.NaziIsArraived);
        if (Nim_MainMenuManager.Instance.NaziIsInGame)
        {
            if (Nim_MainMenuManager.Instance.NaziIsArraived)
            {
                Debug.Log("Arrive");
                MyGameObject.SetActive(false);
            }
            else if (Nim_UI_NaziTicketShop.Instance.NaziInWay)
            {
                WaiterButton.SetActive(true);
                // Remaining days and hours are computed separately and floored at 0. For a bus
                // wait of 3 days started on day 2, checking on day 4 leaves 1 day. For an air wait
                // of 1 hour started at time 5.0, checking at 5.4 leaves 0.6 hours.
                int dayToWait = Mathf.Max(Nim_UI_NaziTicketShop.Instance.waitTime_DaY - (GameTimeManager.Instance.CurrentDay - Nim_UI_NaziTicketShop.Instance.waitTime_DaY_start), 0);
                float hourToWait = Mathf.Max(Nim_UI_NaziTicketShop.Instance.waitTime_HouR - (GameTimeManager.Instance.CurrentTime - Nim_UI_NaziTicketShop.Instance.waitTime_HouR_start), 0);
                string message = "";
                Debug.Log(dayToWait + ":" + hourToWait);
                message += "ﻪﮕﯾﺩ ";
                if (dayToWait > 0)
                {
                    message += "ﺯﻭﺭ *".Replace("*", dayToWait.ToString());
                }
                else if (hourToWait > 1)
                {
                    message += "ﺖﻋﺎﺳ &".Replace("&", hourToWait.ToString());
                }
                else if (hourToWait >= 0)
                {
                    message += "ﻪﮕﯾﺩ ﺖﻋﺎﺳ ﻚﯾ ﺯﺍ ﺮﺘﻤﻛ";
                }
                WaitTime.text = message;
            }
            else
            {
                Debug.Log("Show");
                BuyButton.SetActive(true);
            }
        }
        else
        {
            MyGameObject.SetActive(false);
        }
    }

    public void OnClick()
    {
        Nim_UI_NaziTicketShop.Instance.Active();
    }
}
