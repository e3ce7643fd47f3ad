/*
 * Tracks a player's progress through an ordered list of story parts, each finished by one
 * condition: a crash, a distance driven, an item owned, a finished minigame or days waited.
 * Gameplay calls the public notifiers (LeftDistance, GetCrash, BuySomething, DoneMiniGame,
 * LeftTime), and each of them runs CheckStoryEvent against the current part. When the goal is met,
 * the part's actions run in parallel through callbacks, and only after every one reports back does
 * GoNextStory reset the counters and advance the index. The index, the running flag, the distance,
 * the start day and the passenger list persist through PlayerData. Progress that changes often is
 * kept in the in-memory "Cash" fields and is copied to and from storage by LoadProgress and
 * SaveProgress.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StoryLine : MonoBehaviour
{
    /// <summary>
    /// Parts in play order, edited in the inspector; CurrentStory indexes this list.
    /// </summary>
    public List<Story> story;
    /// <summary>
    /// Remaining-progress text rebuilt on every CheckStoryEvent; empty for part types without a
    /// count.
    /// </summary>
    public string HowLongAreYou;

    /// <summary>
    /// In-memory copies of persisted progress: distance is saved only through SaveProgress, and the
    /// start day is read back through LoadProgress, so they can differ from PlayerData between
    /// those calls.
    /// </summary>
    private float _currentDistanceCash;
    private bool _miniGameDoneCash;
    private int _startStoryPartDayCash;
    /// <summary>
    /// Set by GetCrash and read only by CrashToAnything parts; GoNextStory clears it.
    /// </summary>
    public bool crash;

    /// <summary>
    /// Only logs; the index is not used.
    /// </summary>
    public void Sort(int index)
    {
        Debug.Log("Sort");
    }

    public enum ActionType
    {
        Conversation,
        Passenger,
        DestroyCurrentCar
    }

    public enum StoryBuyItem
    {
        Car_pegoute405,
        Car_peykan,
        StoryItem_Ticket
    }

    public enum StoryMiniGames
    {
        Pursuit,
        Escape
    }

    public enum StoryType
    {
        CrashToAnything,
        GoDistance,
        BuyItem,
        DoneMiniGame,
        TimeWaiting,
        None
    }

    /// <summary>
    /// Inspector data for one part; which of the goal fields matter depends on Type (Metr for
    /// GoDistance, BuyItem for BuyItem, WaitTime in days for TimeWaiting, MinigameType for
    /// DoneMiniGame).
    /// </summary>
    [Serializable]
    public class Story
    {
        public string Name;
        public int Id;
        public StoryType Type;
        public bool StartWithRestartGame;
        public float Metr;
        public StoryBuyItem BuyItem;
        public StoryMiniGames MinigameType;
        public ObstacleCar MinigameCar;
        public Nim_MinigameCarEscape MinigameCarEsacpe;
        public Conversation MinigameStartConversation;
        public int WaitTime;
        public CarType NeedSpecialCar;
        public bool PlayWithLastStolenCar;
        public CarType StolenCarType;
        public List<ActionClass> Actions;
        public string DescriptionExample;
        /// <summary>
        /// When true, DescriptionExample replaces the built-in template; a "*" in it is still
        /// filled with meters, item name or days for those types.
        /// </summary>
        public bool DontUseDeafultDescription;
        /// <summary>
        /// Names the action by the count before adding, so the first one is "action 0"; Actions
        /// must already be a list.
        /// </summary>
        public void AddAction()
        {
            ActionClass action = new ActionClass();
            action.ConversationPatch = string.Empty;
            action.NameFile = string.Empty;
            action.Name = "action " + Actions.Count;
            Actions.Add(action);
        }
    }
    /// <summary>
    /// Same action-list shape as Story, with a percentage; no method of StoryLine reads this class.
    /// </summary>
    [Serializable]
    public class TriggerClass
    {
        public string Name;
        public float ValuePercent;
        public List<ActionClass> Actions;

        public void AddAction()
        {
            ActionClass action = new ActionClass();
            action.ConversationPatch = string.Empty;
            action.NameFile = string.Empty;
            action.Name = "action " + Actions.Count;
            Actions.Add(action);
        }
    }
    /// <summary>
    /// One step run when a part completes; Type picks which of the conversation or passenger fields
    /// __dotriggerStaff uses.
    /// </summary>
    [Serializable]
    public class ActionClass
    {
        public string Name;
        public ActionType Type;
        public SpeakersType SpeakerType;
        public string NameFile;
        public string ConversationPatch;
        public bool InMenu;
        public CoreManager.StoryPassengerCinematic PassengerWithCinematic;
        public bool Freeze;

        /// <summary>
        /// Converts the stored asset path into a Resources.Load path by cutting fixed lengths from
        /// both ends; returns null for a null or empty path.
        /// </summary>
        public Conversation Converstaion()
        {
            if(string.IsNullOrEmpty(ConversationPatch))
            {
                return null;
            }
            // Drops the first 17 characters, then the last 7; a path of 30 characters yields 6.
            // Paths shorter than 24 characters make String.Remove throw.
            string dialogPatchResource = ConversationPatch.Remove(0, 17);
            dialogPatchResource = dialogPatchResource.Remove(dialogPatchResource.Length - 7, 7);
            return Resources.Load<Conversation>(dialogPatchResource);
        }
    }

    /// <summary>
    /// Raised by DoneStoryPart after the index has already moved on.
    /// </summary>
    public delegate void DonePartEvent();
    public event DonePartEvent OnDoneStoryPart;

    /// <summary>
    /// Keys prefixed with the GameObject name keep several StoryLine objects apart in PlayerData;
    /// the distance, minigame, start-day and passenger keys below are unprefixed and so shared.
    /// </summary>
    private int _lastStoryTriggerActive
    {
        get { return PlayerData.GetInt(name + "_lastStoryTriggerActive", -1); }
        set { PlayerData.SetInt(name + "_lastStoryTriggerActive", value); }
    }

    /// <summary>
    /// Every read and write goes straight to PlayerData under name + "-cs", defaulting to 0.
    /// </summary>
    public int CurrentStory
    {
        get { return _currentStory; }
        set
        {
            _currentStory = value;
        }
    }
    private int _currentStory
    {
        get
        {
            return PlayerData.GetInt(name + "-cs", 0);
        }
        set
        {
            PlayerData.SetInt(name + "-cs", value);
        }
    }

    /// <summary>
    /// Builds the player-facing goal text: a fixed text when the story is not running, another when
    /// the index equals the part count, otherwise a per-type template in which "*" is replaced.
    /// Returns null for None parts.
    /// </summary>
    public string GetCurrentStoryFarsiName()
    {
        if (!IsRun)
        {
            return "ﻩﺪﺸﻧ ﺯﺎﻏﺁ ﯽﻧﺎﺘﺳﺍﺩ ﺶﺨﺑ";
        }
        if (CurrentStory == story.Count)
        {
            return "ﺖﺳﺍ ﻩﺪﯿﺳﺭ ﻥﺎﯾﺎﭘ ﻪﺑ ﺎﻫ ﺖﯾﺭﻮﻣﺎﻣ";
        }
        switch (story[CurrentStory].Type)
        {
            case StoryType.GoDistance:
                string description;
                if (story[CurrentStory].DontUseDeafultDescription)
                {
                    description = story[CurrentStory].DescriptionExample;
                }
                else
                {
                    description = "ﻭﺮﺑ *";
                }

                // For Metr 500 the "*" becomes the meter word followed by 500.
                description = description.Replace("*", "ﺮﺘﻣ " + story[CurrentStory].Metr);
                return description;
            case StoryType.BuyItem:
                if (story[CurrentStory].DontUseDeafultDescription)
                {
                    description = story[CurrentStory].DescriptionExample;
                }
                else
                {
                    description = "ﻦﮐ ﯼﺭﺍﺪﯾﺮﺧ ﻭﺭ *";
                }

                switch (story[CurrentStory].BuyItem)
                {
                    case StoryBuyItem.Car_pegoute405:
                        description = description.Replace("*", "405 ﻭﮋﭘ");
                        break;
                    case StoryBuyItem.Car_peykan:
                        description = description.Replace("*", "ﻥﺎﮑﯿﭘ");
                        break;
                    case StoryBuyItem.StoryItem_Ticket:
                        description = description.Replace("*", "ﯼﺯﺎﻧ ﯼﺍﺮﺑ ﺖﯿﻠﺑ");
                        break;
                    default:
                        break;
                }

                return description;
            case StoryType.DoneMiniGame:
                if (story[CurrentStory].DontUseDeafultDescription)
                {
                    description = story[CurrentStory].DescriptionExample;
                }
                else
                {
                    switch (story[CurrentStory].MinigameType)
                    {
                        case StoryMiniGames.Pursuit:
                            description = "ﻦﻛ ﺐﯿﻘﻌﺗ";
                            break;
                        case StoryMiniGames.Escape:
                            description = "ﻦﻛ ﺭﺍﺮﻓ";
                            break;
                        default:
                            description = "فرار کن";
                            break;
                    }
                }
                return description;
            case StoryType.TimeWaiting:
                if (story[CurrentStory].DontUseDeafultDescription)
                {
                    description = story[CurrentStory].DescriptionExample;
                }
                else
                {
                    description = "ﻥﻮﻤﺑ ﺮﻈﺘﻨﻣ *";
                }
                // WaitTime is the full wait in days, not the days still left.
                description = description.Replace("*", story[CurrentStory].WaitTime.ToString());
                return description;
            case StoryType.CrashToAnything:
                if (story[CurrentStory].DontUseDeafultDescription)
                {
                    description = story[CurrentStory].DescriptionExample;
                }
                else
                {
                    description = "ﻦﻛ ﻑﺩﺎﺼﺗ";
                }
                return description;

        }

        return null;

    }
    /// <summary>
    /// Id and the name number are 1-based from the list size, so a fourth part gets Id 4 and "Part
    /// 4". NeedSpecialCar starts at CarType.Notting.
    /// </summary>
    public void AddStoryPart()
    {
        Story story = new Story();
        story.Name = "Part " + (this.story.Count + 1);
        story.Id = this.story.Count + 1;
        story.Actions = new List<ActionClass>();
        story.NeedSpecialCar = CarType.Notting;
        this.story.Add(story);
    }
    public int ActivePartIndex
    {
        get { return CurrentStory; }
        set { CurrentStory = value; }
    }
    /// <summary>
    /// Returns null outside 0..Count-1, which includes the -1 that StartStory sets.
    /// </summary>
    public Story GetCurrentPart()
    {
        if (ActivePartIndex < story.Count && ActivePartIndex >= 0)
        {
            return story[ActivePartIndex];
        }
        return null;
    }
    /// <summary>
    /// Advances the index without the resets GoNextStory does, then notifies subscribers.
    /// </summary>
    public void DoneStoryPart()
    {
        ActivePartIndex++;
        if (OnDoneStoryPart != null)
        {
            OnDoneStoryPart();
        }
    }

    /// <summary>
    /// Persisted copy of _currentDistanceCash; written by SaveProgress and zeroed by GoNextStory.
    /// </summary>
    private float currentDistance
    {
        get { return PlayerData.GetFloat("storyCurrentDistance", 0f); }
        set { PlayerData.SetFloat("storyCurrentDistance", value); }
    }

    /// <summary>
    /// Accumulates meters in memory for any part type, but only a GoDistance part runs a check.
    /// </summary>
    public void LeftDistance(float distancemetr)
    {
        _currentDistanceCash += distancemetr;
        if (GetCurrentPart().Type == StoryType.GoDistance)
        {
            CheckStoryEvent();
        }
    }

    /// <summary>
    /// Stored as 1 or 0; GoNextStory only ever clears it, and checks use _miniGameDoneCash.
    /// </summary>
    private bool minigameDone
    {
        get { return PlayerData.GetInt("minigameDoneStory", 0) == 1; }
        set
        {
            int result = (value == true) ? 1 : 0;

            PlayerData.SetInt("minigameDoneStory", result);
        }
    }

    /// <summary>
    /// The type argument is not compared with the part's MinigameType; any finished minigame
    /// counts.
    /// </summary>
    public void DoneMiniGame(StoryMiniGames miniGameType)
    {
        _miniGameDoneCash = true;
        CheckStoryEvent();
    }

    /// <summary>
    /// Day on which the current part began, written by GoNextStory and copied to the cache by
    /// LoadProgress for TimeWaiting parts.
    /// </summary>
    private int _startStoryPartDay
    {
        get { return PlayerData.GetInt("_startStoryPartDay", 0); }
        set { PlayerData.SetInt("_startStoryPartDay", value); }
    }

    /// <summary>
    /// Restores only the state the current part type needs; call it after CurrentStory points at a
    /// valid part, since story[CurrentStory] is indexed directly.
    /// </summary>
    public void LoadProgress()
    {
        switch (story[CurrentStory].Type)
        {
            case StoryType.CrashToAnything:
                break;
            case StoryType.GoDistance:
                _currentDistanceCash = currentDistance;
                Debug.Log("Save Current Distance");
                break;
            case StoryType.BuyItem:
                break;
            case StoryType.DoneMiniGame:
                break;
            case StoryType.TimeWaiting:
                _startStoryPartDayCash = _startStoryPartDay;
                break;
            case StoryType.None:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only distance is written back here; the start day is already saved by GoNextStory.
    /// </summary>
    public void SaveProgress()
    {
        switch (story[CurrentStory].Type)
        {
            case StoryType.CrashToAnything:
                break;
            case StoryType.GoDistance:
                currentDistance = _currentDistanceCash;
                Debug.Log("Save Current Distance");
                break;
            case StoryType.BuyItem:
                break;
            case StoryType.DoneMiniGame:
                break;
            case StoryType.TimeWaiting:
                break;
            case StoryType.None:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The day argument is unused; the elapsed days come from GameTimeManager.
    /// </summary>
    public void LeftTime(int day)
    {
        CheckStoryEvent();

    }

    public void GetCrash()
    {
        crash = true;
        CheckStoryEvent();
    }

    /// <summary>
    /// The item argument is unused; ownership is checked afresh against PlayerInformation or
    /// DataBase.
    /// </summary>
    public void BuySomething(StoryBuyItem buySomething)
    {
        CheckStoryEvent();
    }

    /// <summary>
    /// Converts the current part's goal into a ratio where 1 or more means done, refreshes
    /// HowLongAreYou, and on completion starts the part's actions.
    /// </summary>
    void CheckStoryEvent()
    {
        HowLongAreYou = string.Empty;
        // Stops repeat triggers while a finished part's actions are still running; _doneStoryPart
        // clears the flag.
        if (_storyPartIsFinish)
        {
            return;
        }

        var value = 0f;
        switch (story[CurrentStory].Type)
        {
            case StoryType.CrashToAnything:
                value = (crash) ? 1 : 0;
                HowLongAreYou = string.Empty;
                break;
            case StoryType.GoDistance:
                // Metr 500 with 250 meters driven gives 0.5; the remaining text shows 250 with
                // thousands commas.
                value = _currentDistanceCash / story[CurrentStory].Metr;
                HowLongAreYou = "ﻩﺪﻧﻮﻣ ﺮﺘﻣ " + MathHelper.GetStringWithComma(Mathf.RoundToInt(story[CurrentStory].Metr - _currentDistanceCash));
                break;
            case StoryType.BuyItem:
                HowLongAreYou = string.Empty;
                switch (story[CurrentStory].BuyItem)
                {
                    case StoryBuyItem.Car_pegoute405:
                        value = (PlayerInformation.Instance.HaveThisCars(CarType.PersonalPeugeot405, CarType.TaxiPeugeot405)) ? 1 : 0;
                        break;
                    case StoryBuyItem.Car_peykan:
                        value = (PlayerInformation.Instance.HaveThisCars(CarType.PersonalPaykan, CarType.TaxiPaykan)) ? 1 : 0;
                        break;
                    case StoryBuyItem.StoryItem_Ticket:
                        value = (DataBase.Instance.NaziTicketIsPurchase) ? 1 : 0;
                        break;
                    default:
                        break;
                }
                break;
            case StoryType.DoneMiniGame:
                HowLongAreYou = string.Empty;
                value = (_miniGameDoneCash) ? 1 : 0;
                break;
            case StoryType.TimeWaiting:
                // WaitTime 3 with start day 10 on day 12 shows 1 day left.
                HowLongAreYou = "ﻩﺪﻧﻮﻣ ﺯﻭﺭ " + (story[CurrentStory].WaitTime - (GameTimeManager.Instance.CurrentDay - _startStoryPartDayCash));
                // Integer division, so the ratio stays 0 until the full wait has passed: on day 12
                // it is 2/3 = 0, on day 13 it is 1.
                value = ((GameTimeManager.Instance.CurrentDay - _startStoryPartDayCash)) / (story[CurrentStory].WaitTime);
                break;
            case StoryType.None:
                break;
            default:
                break;
        }

        // None and unmatched cases leave value at 0, so they never complete here.
        var result = value >= 1;
        _storyPartIsFinish = result;
        if (result)
        {

            Debug.Log("donePartStory");
            _DoActions(story[CurrentStory].Actions.ToArray());
        }
        // Runs on every check, finished or not, after the actions have been started.
        StoryManager.Instance.RefreshDetails();
    }

    private bool _storyPartIsFinish;
    private bool[] _actionsBool;

    /// <summary>
    /// Starts every action at once, each with a callback that marks its slot; the part ends only
    /// when all slots are true. An empty list ends the part at once.
    /// </summary>
    void _DoActions(params ActionClass[] actions)
    {
        // Reallocated per run; the actions are located again by index in
        // story[CurrentStory].Actions, so the array must match that list in order.
        _actionsBool = new bool[actions.Length];
        if (actions.Length == 0)
        {
            _doneStoryPart();
            return;
        }

        for (int i = 0; i < actions.Length; i++)
        {
            Debug.Log("Actions:" + actions[i].Type);
            __dotriggerStaff(i, index =>
            {
                _actionsBool[index] = true;
                __doActionsEndActions();
            });
        }
    }

    /// <summary>
    /// Returns on the first unfinished slot; the last callback to arrive is the one that finishes
    /// the part.
    /// </summary>
    void __doActionsEndActions()
    {
        for (int i = 0; i < _actionsBool.Length; i++)
        {
            if (!_actionsBool[i])
            {
                return;
            }
        }
        _doneStoryPart();
    }

    /// <summary>
    /// Carries out one action of the current part and calls end with its index when it completes,
    /// either at once or from a CoreManager callback.
    /// </summary>
    void __dotriggerStaff(int actionNumber, Action<int> end)
    {
        switch (story[CurrentStory].Actions[actionNumber].Type)
        {
            case ActionType.Conversation:
                if (story[CurrentStory].Actions[actionNumber].InMenu)
                {
                    Nim_Manager.Instance.PlayConverstaionInMenu(story[CurrentStory].Actions[actionNumber].ConversationPatch);
                    // In-menu conversations report done right after starting; only in-game
                    // conversations wait for their callback.
                    end(actionNumber);
                }
                else
                {
                    if (story[CurrentStory].Actions[actionNumber].Freeze)
                    {
                        // Freezes the car before the conversation plays.
                        CoreManager.Instance.MyCarController.CurrentCarState = CarState.NIM_Freeze;
                    }
                    CoreManager.Instance.PlayConversationWithcouAnythings(story[CurrentStory].Actions[actionNumber].Converstaion(), () =>
                    {
                        end(actionNumber);
                    });
                }
                break;
            case ActionType.Passenger:
                Debug.Log("Passenger");
                if (story[CurrentStory].Actions[actionNumber].PassengerWithCinematic.ExitPassengers)
                {
                    Debug.Log("Exit");
                    CoreManager.Instance.ExitStoryPassengers(story[CurrentStory].Actions[actionNumber].PassengerWithCinematic.BeforeEnterConversation, ()=>
                    {
                        Debug.Log("EXIT END");
                        end(actionNumber);
                    }, story[CurrentStory].Actions[actionNumber].PassengerWithCinematic.Passengers.ToArray());
                }
                else
                {
                    Debug.Log("Enter");
                    CoreManager.Instance.PlayPassengerCinematic(story[CurrentStory].Actions[actionNumber].PassengerWithCinematic, () =>
                    {
                        Debug.Log("EndOfEnterPassenger");
                        end(actionNumber);
                    });
                }

                break;
            case ActionType.DestroyCurrentCar:
                // Reports done immediately after asking CoreManager to remove the car.
                CoreManager.Instance.RomoveCurrentCarAndEndGame();
                end(actionNumber);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Clears the finish guard before advancing so checks on the next part are not skipped.
    /// </summary>
    void _doneStoryPart()
    {
        _storyPartIsFinish = false;
        GoNextStory();
    }

    /// <summary>
    /// Resets all per-part progress, records today as the part's start day, then moves to the next
    /// part and decides whether to reload the map scene.
    /// </summary>
    void GoNextStory()
    {
        _currentDistanceCash = 0;
        currentDistance = 0;
        minigameDone = false;
        _miniGameDoneCash = false;
        _startStoryPartDay = 0;
        _startStoryPartDayCash = GameTimeManager.Instance.CurrentDay;
        _lastStoryTriggerActive = -1;
        this.crash = false;

        // This is the value kept; the 0 written above is overwritten.
        _startStoryPartDay = GameTimeManager.Instance.CurrentDay;

        // This local shadows the field and means "go to the map and play": true when the part
        // being left is a minigame, or when the new part is a minigame and the map scene is
        // loaded.
        bool crash = false;
        var done = GetCurrentPart();
        if (done != null && GetCurrentPart().Type == StoryType.DoneMiniGame)
        {
            crash = true;
        }

        // The index stops at the last part, so finishing the last part starts the same part over.
        if (CurrentStory < story.Count - 1)
        {
            CurrentStory++;
        }

        done = null;
        done = GetCurrentPart();
        if (done != null && SceneLoader.Instance.CurrentScene == Scenes.Map && done.Type == StoryType.DoneMiniGame)
        {
            crash = true;
        }

        // Returns before QuickShowStoryTitle, so no title is shown on this path.
        if (crash)
        {
            Nim_Manager.Instance.GoToMapSceneAndPlayGame();
            return;
        }

        // Reloads the map for parts flagged to start with a restart, but still shows the title
        // afterwards.
        if (story[CurrentStory].StartWithRestartGame)
        {
            Nim_Manager.Instance.GoToMapSceneAndPlayGame();
        }
        StoryManager.Instance.QuickShowStoryTitle();
    }

    public bool IsRun
    {
        get { return _isRun; }
        set { _isRun = value; }
    }

    /// <summary>
    /// Stored as 1 or 0 under name + "irs".
    /// </summary>
    private bool _isRun
    {
        get { return PlayerData.GetInt(name + "irs", 0) == 1; }
        set { int isRun = 0; if (value) isRun = 1; else isRun = 0; PlayerData.SetInt(name + "irs", isRun); }
    }

    /// <summary>
    /// Does nothing while already running. Setting -1 makes GoNextStory land on part 0, and because
    /// GetCurrentPart returns null at -1 the outgoing-minigame check is skipped.
    /// </summary>
    public void StartStory()
    {
        if (IsRun)
        {
            return;
        }
        CurrentStory = -1;
        GoNextStory();
        IsRun = true;
    }

    public void PauseStory()
    {
        IsRun = false;
    }

    /// <summary>
    /// Passenger indexes stored as one string of digits, one character per passenger.
    /// </summary>
    public string CurrentStoryPassengers
    {
        get { return PlayerData.GetString("CurrentStoryPassengers", string.Empty); }
        set { PlayerData.SetString("CurrentStoryPassengers", value); }
    }

    /// <summary>
    /// Reads each character as a single-digit index, so "305" gives [3, 0, 5]; the encoding holds
    /// indexes 0 to 9.
    /// </summary>
    public int[] GetCurrentStoryPassenger()
    {
        int[] result = new int[CurrentStoryPassengers.Length];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = int.Parse(CurrentStoryPassengers[i].ToString());
        }
        return result;
    }

    public void AddCurrentStoryPassenger(int index)
    {
        CurrentStoryPassengers += index.ToString();
    }

    /// <summary>
    /// Removes every occurrence of the index, so removing 3 from "3053" leaves "05".
    /// </summary>
    public void RemoveCurrentStoryPassenger(int index)
    {
        List<int> list = new List<int>();
        for (int i = 0; i < CurrentStoryPassengers.Length; i++)
        {
            var a = int.Parse(CurrentStoryPassengers[i].ToString());
            if (a != index)
            {
                list.Add(a);
            }
        }
        // Each += reads and writes PlayerData again, rebuilding the string digit by digit.
        CurrentStoryPassengers = string.Empty;
        for (int i = 0; i < list.Count; i++)
        {
            CurrentStoryPassengers += list[i].ToString();
        }
    }
    /// <summary>
    /// In debug builds H fills the distance to the goal; completion waits for the next LeftDistance
    /// call to run the check.
    /// </summary>
    void Update()
    {
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.H))
        {
            if (GetCurrentPart().Type == StoryType.GoDistance)
            {
                _currentDistanceCash = GetCurrentPart().Metr;
            }
        }
    }

    /// <summary>
    /// Leaves 10 meters to go, so the next LeftDistance of at least 10 meters finishes the part.
    /// </summary>
    public void OnClickCheat()
    {
        if (GetCurrentPart().Type == StoryType.GoDistance)
        {
            _currentDistanceCash = GetCurrentPart().Metr - 10;
        }
    }
}
