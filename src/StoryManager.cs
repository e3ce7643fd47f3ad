/*
 * Acts as the single entry point between gameplay and the active story line. Awake stores the
 * instance. Start hides the title board, loads saved progress and subscribes to new-day events.
 * Gameplay events such as distance, purchases, crashes, mini-games and days are passed on to
 * ActiveStoryLine. CheckStoryNeeds and the title methods read the line's current part to tell the
 * player what the chapter still needs.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryManager : MonoBehaviour {
    
    public StoryLine ActiveStoryLine;

    public Text TitleText;
    public Text HowLongYouAreText;
    public GameObject TitleBoardGameObject;

    [Header("Settings")]

    [HideInInspector]public bool LastStoryActivity;

    [Header("Test")]
    public Passenger TestPssenger;
    public Conversation T1;
    public Conversation T2;

    /// <summary>
    /// Set in Awake, so Instance is null until then; a second StoryManager replaces the first.
    /// </summary>
    private static StoryManager _refrence = null;

    public static StoryManager Instance {
        get { return _refrence; }
    }

    void Awake()
    {
        _refrence = this;
    }

    void Start() {
        TitleBoardGameObject.SetActive(false);

        ActiveStoryLine.LoadProgress();

        GameTimeManager.Instance.OnStartNewDayEvent += Instance_OnStartNewDayEvent;
    }

    /// <summary>
    /// Each new game day counts as one unit of waiting for the story line.
    /// </summary>
    void Instance_OnStartNewDayEvent()
    {
       ActiveStoryLine.LeftTime(1);
    }

    public void PlayerLeftDistance(float meter)
    {
        ActiveStoryLine.LeftDistance(meter);
    }

    public void PlayerBuySomethings(StoryLine.StoryBuyItem thing)
    {
        ActiveStoryLine.BuySomething(thing);
    }

    public void PlayerCrashed()
    {
        ActiveStoryLine.GetCrash();
    }

    public void PlayerDoneMiniGame(StoryLine.StoryMiniGames minigame)
    {
        ActiveStoryLine.DoneMiniGame(minigame);
    }

    public void StartStory()
    {
        ActiveStoryLine.StartStory();
    }

    /// <summary>
    /// Returns None when there is no current part, so callers need no null check.
    /// </summary>
    public StoryLine.StoryType GetCurrentStoryType()
    {
        if (ActiveStoryLine.GetCurrentPart() != null)
            return ActiveStoryLine.GetCurrentPart().Type;
        else
            return StoryLine.StoryType.None;
    }

    /// <summary>
    /// Unlike GetCurrentStoryType, this needs a current part to exist.
    /// </summary>
    public CarType GetAvialbleCarForStory()
    {
        return ActiveStoryLine.GetCurrentPart().NeedSpecialCar;
    }

    public void ShowStoryTitle()
    {
        TitleBoardGameObject.SetActive(true);
        TitleText.text = ActiveStoryLine.GetCurrentStoryFarsiName();
        HowLongYouAreText.text = ActiveStoryLine.HowLongAreYou;
    }

    /// <summary>
    /// Writes each label only when its value has changed.
    /// </summary>
    public void RefreshDetails()
    {
        if (TitleText.text != ActiveStoryLine.GetCurrentStoryFarsiName())
        {
            TitleText.text = ActiveStoryLine.GetCurrentStoryFarsiName();
        }

        if (HowLongYouAreText.text != ActiveStoryLine.HowLongAreYou)
        {
            HowLongYouAreText.text = ActiveStoryLine.HowLongAreYou;
        }
    }

    public void HideStoryTitle()
    {
        TitleBoardGameObject.SetActive(false);
    }


    #region StoryCar Method

    /// <summary>
    /// Does nothing unless a story line is assigned and running.
    /// </summary>
    public void OnStartGameTitleShow(bool show)
    {
        if (ActiveStoryLine != null)
        {
            if (ActiveStoryLine.IsRun)
            {
                if (show)
                    ShowStoryTitle();
                else
                    HideStoryTitle();
            }
        }
    }

    public void QuickShowStoryTitle()
    {
        ShowStoryTitle();
        // Invoke finds the method by its name string, so renaming _hideStoryTitle stops the title
        // from hiding after 2 seconds.
        Invoke("_hideStoryTitle" , 2);
    }

    void _hideStoryTitle()
    {
        TitleBoardGameObject.SetActive(false);
        Debug.Log("DeACTIVE");
    }

    /// <summary>
    /// Strips the "taxi" prefix (4 characters) or an 8-character prefix from the lower-cased car
    /// name, then checks whether the required car's name contains the rest. Example: TaxiPeugeot405
    /// gives "peugeot405", which "personalpeugeot405" contains, so either version matches.
    /// </summary>
    bool checkTaxiPersonal(CarType type)
    {
        string x = type.ToString().ToLower();
        bool taxi = x.IndexOf("taxi") != -1;
        string drop = string.Empty;

        if (taxi)
            drop = x.Remove(0, 4);
        else
            drop = x.Remove(0, 8);
        Debug.Log(drop); 


        string x2 = (ActiveStoryLine.GetCurrentPart().NeedSpecialCar).ToString().ToLower();
        Debug.Log(x2);
        if (x2.IndexOf(drop) != -1)      
            return true;
                  

        return false;
    }

    /// <summary>
    /// Returns an empty string when the current chapter's need is met, otherwise a label naming
    /// what is missing; a required special car takes priority over the part type.
    /// </summary>
    public string CheckStoryNeeds(CarType carType)
    {

        if (ActiveStoryLine.GetCurrentPart().NeedSpecialCar != CarType.Notting)
        {
            if (checkTaxiPersonal(carType))
                return string.Empty;
            return DataBase.Instance.GetCarName(ActiveStoryLine.GetCurrentPart().NeedSpecialCar);
        }
        else if (ActiveStoryLine.GetCurrentPart().Type == StoryLine.StoryType.CrashToAnything)
            return string.Empty;
        else if (ActiveStoryLine.GetCurrentPart().Type == StoryLine.StoryType.GoDistance)
            return string.Empty;
        else if (ActiveStoryLine.GetCurrentPart().Type == StoryLine.StoryType.BuyItem)
        {
            // Each item case checks ownership or purchase state before returning its label; an
            // unlisted item returns empty.
            switch (ActiveStoryLine.GetCurrentPart().BuyItem)
            {
                case StoryLine.StoryBuyItem.Car_pegoute405:
                    if (PlayerInformation.Instance.HaveThisCars(CarType.PersonalPeugeot405 , CarType.TaxiPeugeot405))
                        return string.Empty;
                    else
                        return "405 ﻭﮋﭘ ﻦﯿﺷﺎﻣ ﺪﯾﺮﺧ";
                case StoryLine.StoryBuyItem.Car_peykan:
                    if (PlayerInformation.Instance.HaveThisCars(CarType.PersonalPaykan, CarType.TaxiPaykan))
                        return string.Empty;
                    else
                        return "ﻥﺎﻜﯿﭘ ﻦﯿﺷﺎﻣ ﺪﯾﺮﺧ";
                case StoryLine.StoryBuyItem.StoryItem_Ticket:
                    if (DataBase.Instance.NaziTicketIsPurchase)
                        return string.Empty;
                 else
                        return "ىﺯﺎﻧ ىﺍﺮﺑ ﻂﯿﻠﺑ ﺪﯾﺮﺧ";
                default:
                    break;
            }
        }
        else if (ActiveStoryLine.GetCurrentPart().Type == StoryLine.StoryType.DoneMiniGame)
            return string.Empty;
        else if (ActiveStoryLine.GetCurrentPart().Type == StoryLine.StoryType.TimeWaiting)
            return string.Empty;
        else if (ActiveStoryLine.GetCurrentPart().Type == StoryLine.StoryType.None)
            return string.Empty;


        return string.Empty;
    }
    #endregion
    void Update()
    {
        // In debug builds, pressing Left Control plays a passenger cinematic built from the T1
        // and T2 test conversations.
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.LeftControl))
        {
            CoreManager.StoryPassengerCinematic cinematic = new CoreManager.StoryPassengerCinematic();
            cinematic.BeforeEnterConversation = T1;
            cinematic.AfterEnterConversation = T2;
            cinematic.Enter = true;
            CoreManager.Instance.PlayPassengerCinematic(cinematic, () => { });

        }
    }

    #region StoryPassenger
    /// <summary>
    /// Finds the StoryPassengers entry of the given type; if several match, the last wins, and if
    /// none match, index stays 0.
    /// </summary>
    public void ChangeActivePassenger(StoryPassengerType type, bool delete)
    {
        int index = 0;
        for (int i = 0; i < DataBase.Instance.StoryPassengers.Length; i++)
        {
            if (DataBase.Instance.StoryPassengers[i].Type == type)
                index = i;
        }

        if (delete)
        {
            ActiveStoryLine.RemoveCurrentStoryPassenger(index);
        }
        else
        {
            ActiveStoryLine.AddCurrentStoryPassenger(index);
        }
    }

    public int[] GetCurrentStoryPassenger()
    {
        return ActiveStoryLine.GetCurrentStoryPassenger();
    }

    #endregion
}
