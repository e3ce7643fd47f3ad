/*
 * A singleton shop panel sells an air or bus ticket through in-app purchase, then tracks in
 * PlayerData a wait measured in game days and hours. BuyAirPlanTicket or BuyBusTicket records the
 * choice in Air and starts the purchase. OnPurchaseEnd marks that ticket purchased, starts timing
 * and plays a success conversation, or shows a failure dialog. CheckTime compares elapsed game
 * time with the stored wait and either calls EndWait, which clears NaziInWay and flags arrival, or
 * refreshes the wait board, which reads this panel's stored state.
 */
using UnityEngine;
using System;

public class Nim_UI_NaziTicketShop : MonoBehaviour 
{
    public GameObject MygameObject;
    public Conversation[] CallingNazi;
    public Conversation NaziPurchaseSuccesfullConversation;
    public Conversation[] KhoneKahlePariNazi;
    public bool Air;
    public Nim_Ui_NaziBoardWaiter MyWaitBoard;

    /// <summary>
    /// Instance is assigned in Awake, so callers must not use it before this object's Awake has
    /// run. A later instance replaces an earlier one.
    /// </summary>
    private static Nim_UI_NaziTicketShop _refrence = null;
    public static Nim_UI_NaziTicketShop Instance
    {
        get
        {
            return _refrence;
        }
    }

    void Awake()
    {
        _refrence = this;
    }

    /// <summary>
    /// Holds the day of the year (1 to 366) on which Active last opened the panel.
    /// </summary>
    public int LastDayShow
    {
        set
        {
            PlayerData.SetInt("lastdayshownimnaz", value);
        }

        get
        {
            return PlayerData.GetInt("lastdayshownimnaz");
        }
    }


    public void Active()
    {
        MygameObject.SetActive(true);
        LastDayShow = System.DateTime.Now.DayOfYear;
    }


    public int CallingNaziCurrent
    {
        get
        {
            return PlayerData.GetInt("CallingNaziCurrent", 0);
        }
        set
        {
            PlayerData.SetInt("CallingNaziCurrent", value);
        }
    }

    public int KhoneKahlePariNaziCurrent
    {
        get
        {
            return PlayerData.GetInt("KhoneKahlePariNaziCurrent", 0);
        }
        set
        {
            PlayerData.SetInt("KhoneKahlePariNaziCurrent", value);
        }
    }

    public Conversation GetKhaleaPariCon()
    {
        return KhoneKahlePariNazi[0];
    }
	
	/// <summary>
	/// The index is advanced before the lookup and wraps when it reaches the array length. With
	/// three dialogs and a stored 0, calls return entries 1, 2, 0, 1 and so on.
	/// </summary>
	public Conversation GetDialog()
    {
        CallingNaziCurrent++;
        if (CallingNaziCurrent == CallingNazi.Length)
        {
            CallingNaziCurrent = 0;
        }
        return CallingNazi[CallingNaziCurrent];
    }

    /// <summary>
    /// The panel starts hidden, and only Active shows it.
    /// </summary>
    void Start()
    {
        MygameObject.SetActive(false);
    }

    public void BuyAirPlanTicket()
    {
        // Air must be set before Buy, because OnPurchaseEnd uses it to decide which ticket was
        // bought. Only the latest choice is remembered.
        Air = true;
        InAppPurchases.Instance.Buy(DataBase.Instance.NaziAirplanTicket.InAppPurchaseId, new InAppPurchases.inAppPurchaseDoneDelegate(OnPurchaseEnd));
    }

    public void OnPurchaseEnd(int index, bool successful, string desc)
    {
        // The panel is hidden whether the purchase succeeds or fails.
        MygameObject.SetActive(false);
        if (successful)
        {
            if (Air)
            {
                DataBase.Instance.NaziAirplanTicket.Purchased = true;
                StartTiming(Air);
            }
            else
            {
                DataBase.Instance.NaziBusTicket.Purchased = true;
                StartTiming(Air);
            }

            // A copy of the conversation asset is played and then destroyed when playback ends, so
            // the asset itself is never destroyed.
            Conversation con = Instantiate(NaziPurchaseSuccesfullConversation);
            con.Play(() => { Destroy(con); });
        }
        else
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.CafeFailBuying, "", "", (bool status) => { });
        }
    }


    public void BuyBusTicket()
    {
        Air = false;
        InAppPurchases.Instance.Buy(DataBase.Instance.NaziBusTicket.InAppPurchaseId, new InAppPurchases.inAppPurchaseDoneDelegate(OnPurchaseEnd));
    }


    public void Close()
    {
        // The wait board is refreshed before the panel hides, so it reflects any purchase made
        // while the shop was open.
        MyWaitBoard.Check();
        MygameObject.SetActive(false);
        SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.CustomMessage, "ﺪﯿﻨﻛ ﻚﯿﻠﻛ ﻂﯿﻠﺑ ﺮﯾﻮﺼﺗ ىﻭﺭ ﺪﯾﺮﯿﮕﺑ ﻂﯿﻠﺑ ﺵﺍﺮﺑ ﺪﯿﺘﺳﺍﻮﺧ ﻪﮔﺍ", "", (bool status) => { });
    }

    #region ViterQlave
    public int waitTime_DaY
    {
        set
        {
            PlayerData.SetInt("waitTime_DaY", value);
        }

        get
        {
            return PlayerData.GetInt("waitTime_DaY");
        }
    }

    public int waitTime_HouR
    {
        set
        {
            PlayerData.SetInt("waitTime_HouR", value);
        }

        get
        {
            return PlayerData.GetInt("waitTime_HouR");
        }
    }

    public int waitTime_DaY_start
    {
        set
        {
            PlayerData.SetInt("waitTime_DaY_start", value);
        }

        get
        {
            return PlayerData.GetInt("waitTime_DaY_start");
        }
    }

    public float waitTime_HouR_start
    {
        set
        {
            PlayerData.SetFloat("waitTime_HouR_start", value);
        }

        get
        {
            return PlayerData.GetFloat("waitTime_HouR_start");
        }
    }

    /// <summary>
    /// Stored as 1 for true and 0 for false. Any other stored int reads back as false.
    /// </summary>
    public bool NaziInWay
    {
        set
        {
            int NaziInWayInt = 0;
            if (value == true)
            {
                NaziInWayInt = 1;
            }
            PlayerData.SetInt("naziinwawaf", NaziInWayInt);
        }

        get
        {
            if (PlayerData.GetInt("naziinwawaf") == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// An air ticket waits 0 days and 1 hour, and a bus ticket waits 3 days and 0 hours. The start
    /// stamps come from the game clock, and CheckTime runs at once.
    /// </summary>
    void StartTiming(bool air)
    {
        NaziInWay = true;
        if (air)
        {
            waitTime_DaY = 0;
            waitTime_HouR = 1;
        }
        else
        {
            waitTime_DaY = 3;
            waitTime_HouR = 0;
        }
        waitTime_HouR_start = GameTimeManager.Instance.CurrentTime;
        waitTime_DaY_start = GameTimeManager.Instance.CurrentDay;
        CheckTime();
    }

    public void EndWait()
    {
        NaziInWay = false;
        StoryManager.Instance.PlayerBuySomethings( StoryLine.StoryBuyItem.StoryItem_Ticket);
        Nim_MainMenuManager.Instance.NaziIsArraived = true;
        SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.CustomMessage, ".ﺪﯿﺳﺭ ىﺯﺎﻧ", ".ﺵﺎﺑ ﺶﺳﺎﻤﺗ ﺮﻈﺘﻨﻣ", null);
    }

    public void CheckTime()
    {
        // Nothing is done when no ticket is on the way or the arrival flag is already set, which
        // keeps EndWait from repeating.
        if (!NaziInWay || Nim_MainMenuManager.Instance.NaziIsArraived)
        {
            return;
        }
        Debug.Log(GameTimeManager.Instance.CurrentDay + ":" + waitTime_DaY_start);
        int dayToWait = GameTimeManager.Instance.CurrentDay - waitTime_DaY_start;
        float hourToWait = GameTimeManager.Instance.CurrentTime - waitTime_HouR_start;

        // Both sides are expressed in CurrentTime units, as days * OneDayTime + hours. If
        // OneDayTime were 24, a bus wait would need 72. Started on day 2 at time 10, the check on
        // day 5 at time 9 gives 3 * 24 + (-1) = 71, which is still waiting. At time 10 it reaches
        // 72 and ends. A negative hour part is made up by the day term.
        if (dayToWait * GameTimeManager.Instance.OneDayTime + hourToWait >= waitTime_DaY * GameTimeManager.Instance.OneDayTime + waitTime_HouR)
        {
            Debug.Log("End");
            EndWait();
        }
        else
        {
            Debug.Log("not End");
            ShowWaitTime(dayToWait, hourToWait);
        }
    }

    /// <summary>
    /// day and hour are elapsed amounts and are only logged. The board computes the remaining time
    /// itself.
    /// </summary>
    private void ShowWaitTime(int day, float hour)
    {
        Debug.Log(day + ":" + hour);
        MyWaitBoard.Check();
    }

    #endregion

}
