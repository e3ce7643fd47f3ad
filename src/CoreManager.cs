/*
 * Runs one gameplay match scene. On Awake it spawns the player car from a prefab chosen by the
 * car's health, wires HUD buttons, swipes and environment events to the car and driver, and
 * exposes itself through the static Instance. The CurrentGameState setter applies each state's
 * side effects (time scale, camera speed, car audio, coin board, clock), while Update reads the
 * same state every frame to drive HUD panels, minigame distance and game time. Game over is a
 * chain of steps (minigame end, completed quest, telegram, league pages), each falling through to
 * the next before settling on GameOver. Story helpers play conversations, cinematic passenger
 * entry and filtered passenger exits through callbacks and delayed Invoke calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SytaVel;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class CoreManager : MonoBehaviour
{
    /// <summary>
    /// Only None and Alert are used in this class: Start resets the state to None, and
    /// Instance_OnAddValue shows league alerts only while the state is Alert.
    /// </summary>
    public enum LeagueAlertsState
    {
        None,
        Alert,
        TotalDistance,
        TotalDistanceWithSpeed,
    }

    public enum GiftBase
    {
        Coin,
        RepairConsmer,
        Decoration,
        Nothing,
    }
    /// <summary>
    /// Result of GetEasterGift. Only the field matching Type is filled in: Value for Coin,
    /// RepairConsumables for RepairConsmer and DecorationGifted for Decoration, while Nothing fills
    /// none of them.
    /// </summary>
    [Serializable]
    public class EasterGift
    {
        public CoreManager.GiftBase Type;
        public int Value;
        public DataBase.DecorationsType DecorationGifted;
        public Consumables RepairConsumables;
    }
    /// <summary>
    /// Settings read by PlayPassengerCinematic and _passengerEndBeforeCall. Passengers are spawned
    /// beside the road, BeforeEnterConversation plays once the first of them reaches the car, and
    /// when Enter is true the first passenger boards and AfterEnterConversation follows.
    /// </summary>
    [Serializable]
    public class StoryPassengerCinematic
    {
        public bool ExitPassengers;
        public List<StoryPassengerType> Passengers;
        public bool Enter;
        public Conversation BeforeEnterConversation;
        public Conversation AfterEnterConversation;
    }

    /// <summary>
    /// Assigned in Awake and returned by Instance, so any caller that runs before this object's
    /// Awake sees null.
    /// </summary>
    private static CoreManager _refrence = null;
    private GameState _currentGameState;
    public SectionType CurrentSectionType = SectionType.None;
    public EnvironmentAdmin.Section CurrentSection;
    public bool IsMinigamePersuit;
    public bool IsMinigameEscape;
    public EnvironmentManager MyEnvironmentManager;
    public EnvironmentAdmin MyEnvironmentAdmin;
    public CarControler MyCarController;
    public Mirror MyMirrorHUD;
    public GamePlayHUD MyGamePlayHUD;
    public SystemHUD MySystemHUD;
    public SwipeSystem MySwipeSystem;
    public CameraSystem MyCameraSystem;
    public EOMaker MyEOMaker;
    public AlarmSystem MyAlarmSystem;
    public HUDSectionPreview MySectionsPreview;
    public Collider MyCollider;
    public TireTrail MyTireTrail;
    public PurchaseQuestionGamePlayUi MyPQUI;
    public GameObject DriverCamera;
    public DriverController MyDriverController;
    public PassengerExitPlan MyPassengerExitPlan;
    public NotficationGamePlay MyNotfication;
    public RadioPlayer MyRadioPlayer;
    public ShowInformationThings MyShowEOI;
    public AudioSource MyAudioSource;
    public TutorialClass MyTutorialClass;
    public Material MainMaterial;
    public Texture MainTexture;
    /// <summary>
    /// While this list holds any passenger, CanMakeAmbulance and CanMakeCrossRoad both return
    /// false.
    /// </summary>
    public List<Passenger> PassengerWaitingForAlertExitList;
    /// <summary>
    /// One-shot guard for StartMovingCar, so the radio is started only by the first call in a
    /// match.
    /// </summary>
    private bool _startingMoving = false;
    public Chunk LastChunk;
    public Text SpeedBoard;
    private GameObject EnvironmentPrefab;
    private GameObject CarPrefab;
    public MainManager.MatchDetails MatchDetails;
    public Nim_MinigameCarEscape Minigame_Esacpe_Car;
    public MinigameEscapeAlarm MinigameEscape_Alarm;
    public Minigame_DistanceShower MinigamePersuit_DistanceShower;
    public bool minigamePersuit_FirstStart;
    public ObstacleCar MinigamePersuitCar;
    /// <summary>
    /// Distance driven in the current minigame. Update grows it by Speed times frame time and
    /// compares it with Nim_Manager's MinigamesFullDistance; setup and win reset it to 0.
    /// </summary>
    public float Minigame_CurrentDistance;
    public LeagueRewards.LeagueMatch LeagueAlertLeagueMatch;
    public LeagueAlertsState CurrentLeagueAlertState;
    public LeagueRewards.LeagueType CurrentLeagueType;
    /// <summary>
    /// Running league score base. Each alert in Instance_OnAddValue animates from this value and
    /// then advances it by the added amount.
    /// </summary>
    public int StartBaseLeagueScore;
    public Mooii MyMoooi;
    public int MatchCoin;
    public bool CurrentExitPlanRight;
    /// <summary>
    /// Guard for ActivePassengerExitPlan: it becomes true once a plan is shown and is cleared by
    /// DeActivePassengerExitPlan or when a different passenger asks for a plan.
    /// </summary>
    private bool Wait;
    public GameObject PoliceSirenAlarmVisual;
    public bool CantShowShipmentIconBool;
    /// <summary>
    /// Numbers added by AddEasterNumber during a match and cleared in Start. A non-empty list sends
    /// CheckEasterEggGiftAvailbe to the gift page instead of straight into the game-over chain.
    /// </summary>
    public List<int> EasterEggNumber;
    public CFX_AutoDestructShuriken MyAccidentParticle;
    public ObstacleCar.Nim_MinigamePersuit_CarState MinigamePersuitGameOverResult;
    public int MaxEasterEggInOneMacth = 4;

    public static CoreManager Instance
    {
        get { return _refrence; }
    }

    void OnDisable()
    {
        Destroy(_refrence);
    }


   /// <summary>
   /// Each assignment runs the matching branch below, even when the new value equals the old one;
   /// writing _currentGameState directly skips every side effect. Pause and PurchaseQuestion set
   /// Time.timeScale to 0, which also holds scaled-time Invoke calls and WaitForSeconds, and every
   /// other listed state sets it back to 1.
   /// </summary>
   public GameState CurrentGameState
    {
        get { return _currentGameState; }
        set
        {
            _currentGameState = value;

            
            MainManager.Instance.ShowLog("Current Setting");
            switch (_currentGameState)
            {
                case GameState.Play:
                MainManager.Instance.ShowLog("Before MyAudioSource");
                MainManager.Instance.ShowLog("after MyAudioSource");
                Time.timeScale = 1f;
                    MainManager.Instance.ShowLog("timeScale");
                    MyCameraSystem.ChangeSpeed(1f);
                    MainManager.Instance.ShowLog("MyCameraSystem");
                    CarAudioSystem.Instance.UnMute();
                    MainManager.Instance.ShowLog("CarAudioSystem");
                    MainManager.Instance.ShowLog("NotEffective");
                    CoinSystem.Instance.SetStateCoinBoard(false);

                    MainManager.Instance.ShowLog("SetStateCoinBoard");
                    // The small clock is shown only in normal play; both minigames keep it hidden.
                    if (!IsMinigame)
                    {
                        GameTimeManager.Instance.CurrentTimeSelect = GameTimeManager.TimeClockState.Small;
                    }
                    else
                    {
                        GameTimeManager.Instance.CurrentTimeSelect = GameTimeManager.TimeClockState.Hidden;
                    }

                    break;
                case GameState.Pause:
                    Time.timeScale = 0f;
                    // Pause passes 4 to ChangeSpeed, while every other branch that calls it passes
                    // 1.
                    MyCameraSystem.ChangeSpeed(4f);
                    CarAudioSystem.Instance.Mute();
                    CoinSystem.Instance.SetStateCoinBoard(true);
                    GameTimeManager.Instance.CurrentTimeSelect = GameTimeManager.TimeClockState.Hidden;
                    break;
                case GameState.PurchaseQuestion:
                    Time.timeScale = 0f;
                    MyCameraSystem.ChangeSpeed(1f);
                    CarAudioSystem.Instance.Mute();
                   SettingsInformation.Instance.NotEffective();
                    CoinSystem.Instance.SetStateCoinBoard(true);
                    GameTimeManager.Instance.CurrentTimeSelect = GameTimeManager.TimeClockState.Hidden;
                    break;
                case GameState.Repechage:
                    // In a minigame a Repechage request becomes game over. The result is recorded
                    // as Correct and the reassignment re-enters this setter to run the GameOver
                    // branch, so the stored state ends as GameOver; the Repechage steps below
                    // still run after it returns.
                    if (IsMinigame)
                    {
                        MinigamePersuitGameOverResult = ObstacleCar.Nim_MinigamePersuit_CarState.Correct;
                        CurrentGameState = GameState.GameOver;
                    }
                    Time.timeScale = 1f;
                    MyCameraSystem.ChangeSpeed(1f);
                    CarAudioSystem.Instance.Mute();
                   SettingsInformation.Instance.NotEffective();
                    CoinSystem.Instance.SetStateCoinBoard(true);
                    DeactiveVisualPolice();
                    GameTimeManager.Instance.CurrentTimeSelect = GameTimeManager.TimeClockState.Hidden;

                    break;
                case GameState.GameOver:
                    // Game over stops the radio, plays this object's AudioSource and reports the
                    // end of the match to QuestManager before restoring time scale and camera
                    // speed.
                    MyRadioPlayer.StopRadio();
                    MyAudioSource.Play();
                    QuestManager.Instance.GameFinished();
                    Time.timeScale = 1f;
                    MyCameraSystem.ChangeSpeed(1f);
                    CarAudioSystem.Instance.Mute();
                    SettingsInformation.Instance.RadioOff();
                   SettingsInformation.Instance.NotEffective();
                    CoinSystem.Instance.SetStateCoinBoard(true);
                    DeactiveVisualPolice();
                    GameTimeManager.Instance.CurrentTimeSelect = GameTimeManager.TimeClockState.Hidden;
                    break;
                case GameState.Telegram:
                    MySystemHUD.TelegramActive = true;
                    Time.timeScale = 1f;
                    CoinSystem.Instance.SetStateCoinBoard(false);
                    DeactiveVisualPolice();
                    GameTimeManager.Instance.CurrentTimeSelect = GameTimeManager.TimeClockState.Hidden;
                    break;
                case GameState.Quest:
                    Time.timeScale = 1f;
                    MySystemHUD.QuestDonePanelActive = true;
                    CoinSystem.Instance.SetStateCoinBoard(true);
                    DeactiveVisualPolice();
                    GameTimeManager.Instance.CurrentTimeSelect = GameTimeManager.TimeClockState.Hidden;
                    break;
                case GameState.EndOfLeague:
                    Time.timeScale = 1f;
                    GameTimeManager.Instance.CurrentTimeSelect = GameTimeManager.TimeClockState.Hidden;
                    break;
                case GameState.RankingTable:
                    Time.timeScale = 1f;
                    GameTimeManager.Instance.CurrentTimeSelect = GameTimeManager.TimeClockState.Hidden;
                    break;
                case GameState.EasterEgg:
                    Time.timeScale = 1f;
                    CoinSystem.Instance.SetStateCoinBoard(true);
                    DeactiveVisualPolice();
                    GameTimeManager.Instance.CurrentTimeSelect = GameTimeManager.TimeClockState.Hidden;
                    break;
            }
        }
    }

    /// <summary>
    /// True in either minigame. Start sets both flags together, so at most one of them is true.
    /// </summary>
    public bool IsMinigame
    {
        get { return IsMinigamePersuit || IsMinigameEscape; }
    }
   
   
    /// <summary>
    /// Returns false if any section known to the environment admin still has type None, while an
    /// ambulance is active, or while an activated police car is in Detecting state; otherwise true.
    /// With an empty Sections list only the ambulance and police checks apply.
    /// </summary>
    public bool CanPassengerAlertToExit()
    {
        for (int i = 0; i < MyEnvironmentAdmin.Sections.Count; i++)
        {
            if (MyEnvironmentAdmin.Sections[i].Type == SectionType.None)
            {
                return false;
            }
        }
        if (MyEnvironmentAdmin.AmblanceActive) return false;
       
        if (MyEnvironmentAdmin.PoliceActivated)
        {
            if (MyEnvironmentAdmin.PoliceActiveObjectClass.CurrentPoliceCar == PoliceCarState.Detecting)
            {
                return false;
            }
        }
     
        return true;
    }

    /// <summary>
    /// Only the first call passes the guard and starts the radio; later calls in the same match
    /// return at once.
    /// </summary>
    public void StartMovingCar()
    {
        if (_startingMoving) return;
        _startingMoving = true;
        
            MyRadioPlayer.StartRadio();
    }

    /// <summary>
    /// This and CanMakeCrossRoad apply the same rule: no new event while any passenger is waiting
    /// for an alert exit or the car reports passengers that want to exit.
    /// </summary>
    public bool CanMakeAmbulance()
    {
        if (PassengerWaitingForAlertExitList.Count > 0) return false;
        if (MyCarController.WantExitPassengers.Count > 0) return false;
        return true;
    }

    public bool CanMakeCrossRoad()
    {
        if (PassengerWaitingForAlertExitList.Count > 0) return false;
        if (MyCarController.WantExitPassengers.Count > 0) return false;
        return true;
    }

    /// <summary>
    /// Sets the static reference first so handlers and other scripts can reach Instance, then reads
    /// the current match from MainManager; the car setup below depends on MatchDetails being set.
    /// </summary>
    void Awake()
    {
        _refrence = this;
        MatchDetails = MainManager.Instance.CurrentMacth;
        MyEnvironmentAdmin.IwANTalarm += MyEnvironmentAdmin_IwANTalarm;
        MyEnvironmentAdmin.OnEnterSectonsEvent += MyEnvironmentAdmin_OnEnterSectonsEvent;
        MyEnvironmentAdmin.OnExitSectionsEvent += MyEnvironmentAdmin_OnExitSectionsEvent;
        GameObject carPref = null;
        // Picks one of three car controller prefabs from NecessaryInfo by the match car's health
        // state: Normal, HalfRuined or Ruined.
        switch (MatchDetails.Car.CarHealthState)
        {
            case HealthState.Normal:
                carPref=NecessaryInfo.Instance.CarControlerHealthFull;
                break;
            case HealthState.HalfRuined:
                carPref = NecessaryInfo.Instance.CarControlerHalfHealth;
                break;
            case HealthState.Ruined:
                carPref = NecessaryInfo.Instance.CarControlerRuined;
                break;
            default:
                break;
        }
        MyCarController = Instantiate(carPref).GetComponent<CarControler>();
        MyCarController.SetCarDetails(MatchDetails.Car.GetUsablePrefab());
        // Places the car on the lane at CurrentLine, using that lane's X, at height 0 and z of
        // -30.
        MyCarController.CarTransform.position = new Vector3(MyEnvironmentManager.MyLineManager.MyLine[MyEnvironmentManager.MyLineManager.CurrentLine].X, 0.0f, -30);
        MyCarController.MyLineController = MyEnvironmentManager.MyLineManager;
        MyCarController.PlayerChangePosZEvent += MyCarController_PlayerChangePosZEvent;
        MyCarController.OnWantToDisembarkEvent += MyCarController_OnWantToDisembarkEvent;
        MyCarController.OnAbuseProbabiltityEvent += MyCarController_OnAbuseProbabiltityEvent;
        NecessaryInfo.Instance.MyCarControl = MyCarController;
        // Reports the Map scene as loaded to SceneLoader once the car has been created and wired.
        SceneLoader.Instance.IAmLoaded(Scenes.Map);
        #region GamePlayHud Event
        // Each HUD button has separate down and up handlers, so held controls such as gas, brake
        // and horn start on press and stop on release.
        MyGamePlayHUD.OnBrakeButtonDownEvent += MyHUD_OnBrakeButtonDownEvent;
        MyGamePlayHUD.OnBrakeButtonUpEvent += MyHUD_OnBrakeButtonUpEvent;
        MyGamePlayHUD.OnGasAccButtonDownEvent += MyHUD_OnGasAccButtonDownEvent;
        MyGamePlayHUD.OnGasAccButtonUpEvent += MyHUD_OnGasAccButtonUpEvent;
        MyGamePlayHUD.OnHornButtonDownEvent += MyHUD_OnHornButtonDownEvent;
        MyGamePlayHUD.OnHornButtonUpEvent += MyHUD_OnHornButtonUpEvent;
        MyGamePlayHUD.OnHandBrakeButtonDownEvent += MyGamePlayHUD_OnHandBrakeButtonDownEvent;
        MyGamePlayHUD.OnHandBrakeUpButtonEvent += MyGamePlayHUD_OnHandBrakeUpButtonEvent;
        MyGamePlayHUD.OnHandBrakeCancellButtonEvent += MyGamePlayHUD_OnHandBrakeCancellButtonEvent;
        MyGamePlayHUD.OnGetOutDriverButtonDownEvent += MyGamePlayHUD_OnGetOutDriverButtonDownEvent;
        MyGamePlayHUD.OnGetOutDrivetButtonUpEvent += MyGamePlayHUD_OnGetOutDrivetButtonUpEvent;
        MyGamePlayHUD.OnGetOutDriverCancellButtonEvent += MyGamePlayHUD_OnGetOutDriverCancellButtonEvent;
        MyGamePlayHUD.OnGetInDriverButtonDownEvent += MyGamePlayHUD_OnGetInDriverButtonDownEvent;
        MyGamePlayHUD.OnGetInDriverButtonUpEvent += MyGamePlayHUD_OnGetInDriverButtonUpEvent;
        MyGamePlayHUD.OnLeftArrowButtonClickDownEvent += MyGamePlayHUD_OnLeftArrowButtonClickDownEvent;
        MyGamePlayHUD.OnLeftArrowButtonClickUpEvent += MyGamePlayHUD_OnLeftArrowButtonClickUpEvent;
        MyGamePlayHUD.OnRightArrowButtonClickDownEvent += MyGamePlayHUD_OnRightArrowButtonClickDownEvent;
        MyGamePlayHUD.OnRightArrowButtonClickUpEvent += MyGamePlayHUD_OnRightArrowButtonClickUpEvent;
        #endregion
        MySwipeSystem.OnSwipe += MySwipeSystem_OnSwipe;
        MyCarController.MyCameraSystem = MyCameraSystem;

        MyTutorialClass.MyGameObject.SetActive(false);
        // League value changes feed Instance_OnAddValue, which acts only while a league alert is
        // active for the tracked league type.
        LeagueRewards.Instance.OnAddValue += Instance_OnAddValue;
    }

    /// <summary>
    /// Releasing either arrow button calls NARROW, while pressing calls OnRightArrow or
    /// OnLeftArrow.
    /// </summary>
    private void MyGamePlayHUD_OnRightArrowButtonClickUpEvent()
    {
        MyDriverController.NARROW();
    }

    private void MyGamePlayHUD_OnRightArrowButtonClickDownEvent()
    {
        MyDriverController.OnRightArrow();
    }

    private void MyGamePlayHUD_OnLeftArrowButtonClickUpEvent()
    {
        MyDriverController.NARROW();
    }

    private void MyGamePlayHUD_OnLeftArrowButtonClickDownEvent()
    {
        MyDriverController.OnLeftArrow();
    }

    /// <summary>
    /// Switches to the driver camera, disables the main game camera and raises
    /// CantShowShipmentIconBool; DeactiveDriverCamera reverses all three.
    /// </summary>
    public void ActiveDriverCamera()
    {
        DriverCamera.SetActive(true);
        MyCameraSystem.GameMainCamera.enabled = false;
        CantShowShipmentIcon();

    }

    public void DeactiveDriverCamera()
    {
       
        DriverCamera.SetActive(false);
        MyCameraSystem.GameMainCamera.enabled = true;
        CanShowShipmentIcon();

    }

    private void MyGamePlayHUD_OnGetInDriverButtonUpEvent()
    {
        MyCarController.GetInDriver();
    }

    private void MyGamePlayHUD_OnGetInDriverButtonDownEvent()
    {
        
    }

    /// <summary>
    /// Freezes the game through the PurchaseQuestion state and opens the purchase prompt with
    /// WantId 2.
    /// </summary>
    public void NoHavePassengerPlus()
    {
        CurrentGameState = GameState.PurchaseQuestion;
        MyPQUI.MyGameObejct.SetActive(true);
        PurchaseQuestionGamePlayUi.WantId = 2;
    }

    /// <summary>
    /// On release: if the get-out upgrade is not purchased, the game freezes into PurchaseQuestion,
    /// the prompt opens with WantId 1 and the locked voice line plays. Otherwise the driver leaves
    /// only when CanGetOutDriver allows it, and a notification message is shown when it does not.
    /// </summary>
    private void MyGamePlayHUD_OnGetOutDrivetButtonUpEvent()
    {
        if (!DataBase.Instance.GetOutDriver.Purchased)
        {
            CurrentGameState = GameState.PurchaseQuestion;
            MyPQUI.MyGameObejct.SetActive(true);
            PurchaseQuestionGamePlayUi.WantId = 1;
            DriverVoices.Instance.Play(DriverVoices.DriverDiloges.GetOutLock);
        }
        else
        {
            if (CanGetOutDriver())
            {
                MyCarController.GetOutDriver();
            }
            else
            {
                MyNotfication.Show(".ﺖﺴﯿﻧ ﻥﺪﺷ ﻩﺩﺎﯿﭘ ﻪﺳﺍﻭ ﯽﺑﻮﺧ ﻞﺤﻣ ﺎﺠﻨﯾﺍ");
            }
            
        }
        
    }

    private void MyGamePlayHUD_OnGetOutDriverButtonDownEvent()
    {
        
    }

    private void MyGamePlayHUD_OnGetOutDriverCancellButtonEvent()
    {
       
    }

    /// <summary>
    /// Refuses inside JumpRoad sections and outside any section, which is type None as set on
    /// section exit. With police activated it also refuses while the police can detect or its car
    /// is in Gereftan or Detecting state.
    /// </summary>
    public bool CanGetOutDriver()
    {
        if (CurrentSectionType == SectionType.JumpRoad || CurrentSectionType == SectionType.None )
        {
            return false;
        }
        if (MyEnvironmentAdmin.PoliceActivated)
        {
            if (MyEnvironmentAdmin.PoliceActiveObjectClass.CanDetect
                || MyEnvironmentAdmin.PoliceActiveObjectClass.CurrentPoliceCar == PoliceCarState.Gereftan
                || MyEnvironmentAdmin.PoliceActiveObjectClass.CurrentPoliceCar == PoliceCarState.Detecting 
                 )
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Releases a purchased handbrake; for an unpurchased one the release is where the purchase
    /// prompt opens, with WantId 0. The down handler engages only a purchased handbrake and cancel
    /// only releases one, so an unpurchased handbrake is never engaged.
    /// </summary>
    private void MyGamePlayHUD_OnHandBrakeUpButtonEvent()
    {
        Debug.Log("Up");
        if (!DataBase.Instance.HandBrake.Purchased)
        {
            CurrentGameState = GameState.PurchaseQuestion;
            MyPQUI.MyGameObejct.SetActive(true);
            PurchaseQuestionGamePlayUi.WantId = 0;
        }
        else
        {
            
      
        MyCarController.HandBrakeOff();
        }
    }

    private void MyGamePlayHUD_OnHandBrakeCancellButtonEvent()
    {
        Debug.Log("Cancell");
        if (!DataBase.Instance.HandBrake.Purchased)
        {
        }
        else
        {
            MyCarController.HandBrakeOff();
        }
    }

    private void MyGamePlayHUD_OnHandBrakeButtonDownEvent()
    {
        if (DataBase.Instance.HandBrake.Purchased)
        {
            MyCarController.HandBrakeOn();
        }
    }


    /// <summary>
    /// Clearing to None makes CanGetOutDriver refuse and stops abuse penalties, which need a
    /// matching non-null section.
    /// </summary>
    private void MyEnvironmentAdmin_OnExitSectionsEvent()
    {
        CurrentSection = null;
        CurrentSectionType = SectionType.None;
    }

    /// <summary>
    /// Penalizes only when the reported abuse matches the current section's rule: Overspeed in
    /// NoOverSpeed, Horn in NoHorn, Stop in NoStop. The section's Abused flag limits each section
    /// to one penalty, so overspeeding several times inside one section counts once.
    /// </summary>
    private void MyCarController_OnAbuseProbabiltityEvent(Abuse obj)
    {
        switch (obj)
        {
            case Abuse.Overspeed:
                if (CurrentSectionType == SectionType.NoOverSpeed && CurrentSection != null)
                {
                    if(!CurrentSection.Abused)
                    {
                        PlayerAbused(Abuse.Overspeed);
                        CurrentSection.Abused = true;
                    }
                }
                break;
            case Abuse.Horn:
                if (CurrentSectionType == SectionType.NoHorn && CurrentSection != null)
                {
                    if(!CurrentSection.Abused)
                    {
                        PlayerAbused(Abuse.Horn);
                        CurrentSection.Abused = true;
                    }
                }
                break;
            case Abuse.Stop:
                if (CurrentSectionType == SectionType.NoStop && CurrentSection != null)
                {
                    if(!CurrentSection.Abused)
                    {
                        PlayerAbused(Abuse.Stop);
                        CurrentSection.Abused = true;
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Stores the entered section for later abuse and exit checks and shows a traffic board for the
    /// four rule types; Alley, EndTrip and any other type show nothing.
    /// </summary>
    private void MyEnvironmentAdmin_OnEnterSectonsEvent(EnvironmentAdmin.Section section, SectionType obj)
    {
      
        CurrentSection = section;
        CurrentSectionType = obj;
        switch (obj)
        {
            case SectionType.CrossRoad:
                MySectionsPreview.ShowTrafficBoard(TrafficBoardType.CrossRoad);
                break;
            case SectionType.NoHorn:
                MySectionsPreview.ShowTrafficBoard(TrafficBoardType.NoHorn);
                break;
            case SectionType.NoOverSpeed:
                MySectionsPreview.ShowTrafficBoard(TrafficBoardType.OverSpeed);
                break;
            case SectionType.NoStop:
                MySectionsPreview.ShowTrafficBoard(TrafficBoardType.NoPark);
                break;
            case SectionType.Alley:
                break;
            case SectionType.EndTrip:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Forwards the environment's alarm request, with its transform and ambulance, to the alarm
    /// system.
    /// </summary>
    private void MyEnvironmentAdmin_IwANTalarm(Transform t,Ambulance a)
    {
        MyAlarmSystem.GiveAlarmRoad(t,a);
    }

    private void MyEnvironmentManager_OnMakeLastChunkEvent(Chunk c)
    {
        LastChunk = c;
    }

    private void MyCarController_OnWantToDisembarkEvent(Passenger p)
    {
    }

    /// <summary>
    /// Order matters here: the match is reported to QuestManager and counted, driver setup is
    /// deferred by Invoke, the tutorial may start, per-match lists and league UI are reset, the map
    /// texture is applied, and only then does the scene branch into a minigame setup or normal
    /// play.
    /// </summary>
    void Start ()
	{
	    QuestManager.Instance.GameStarted();
        StatisticsData.Instance.AddSdValue(StatisticsData.SDType.PlayCount,1);
	    // Invoke finds DriverContrloer by its name string, so renaming that method stops driver
	    // setup without any compile error.
	    Invoke("DriverContrloer",0f);
        
	    if (MainManager.Instance.CanPlayTutorial())
	    {
	        MainManager.Instance.TutorialShowed = true;
            StartTutorial();
	    }
        EasterEggNumber.Clear();
        MyGamePlayHUD.LeagueTotalDistanceObj.SetActive(false);
        MyGamePlayHUD.MyLeagueAlert.MyGameObject.SetActive(false);
        CurrentLeagueAlertState = LeagueAlertsState.None;
        InitTextures();
        // Pursuit selects the pursuit minigame; any other current minigame is treated as the
        // escape minigame.
        if (Nim_Manager.Instance.MinigameIsRun)
        {
            Debug.Log("MinigameIsRun");
            if (Nim_Manager.Instance.CurrentMinigame == StoryLine.StoryMiniGames.Pursuit)
            {
                IsMinigamePersuit = true;
                IsMinigameEscape = false;
                SetupMinigamePersuit();
            }
            else
            {
                IsMinigamePersuit = false;
                IsMinigameEscape = true;
                SetupMinigameEscape();
            }
        }
        else
        {
            MinigamePersuit_DistanceShower.Deactive();
            // The end-of-day event is subscribed only outside minigames, and story passengers are
            // seated only in story mode.
            GameTimeManager.Instance.OnEndDayEvent += Instance_OnEndDayEvent;
            if (Nim_Manager.Instance.CurrentGameMode == GameMode.StoryMode)
            {
                StorySystemCheck();
            }
        }
	 
	    
	}


    /// <summary>
    /// Puts the game in Play with the car idle, spawns the escape chase car 20 units behind the
    /// player on z, shows the distance meter and listens to the chaser's distance reports. The
    /// chaser starts pursuing through a named Invoke six scaled seconds later, while any start
    /// conversation plays at once.
    /// </summary>
    void SetupMinigameEscape()
    {
        CurrentGameState = GameState.Play;
        MyCameraSystem.ChangeState(CameraStates.Idel,1);
        MyCarController.CurrentCarState = CarState.Idle;
        Minigame_Esacpe_Car = Instantiate(Nim_Manager.Instance.MinigameEscapePrefab);
        Vector3 pos = MyCarController.CarTransform.position;
        MinigamePersuit_DistanceShower.Active();
        pos.z -= 20;
        Minigame_Esacpe_Car.Active(pos);
        Minigame_Esacpe_Car.OnChangePosEvent += Minigame_Esacpe_Car_OnChangePosEvent;
        Minigame_CurrentDistance = 0;
        MinigameEscape_Alarm.Active();
        Invoke("_call_minigameEscape_carGo",6);
        _minigamePlayCon();
    }

    /// <summary>
    /// Plays a fresh copy of the current story part's minigame start conversation and destroys that
    /// copy when it finishes; a part without one plays nothing.
    /// </summary>
    void _minigamePlayCon()
    {
        if (StoryManager.Instance.ActiveStoryLine.GetCurrentPart().MinigameStartConversation != null)
        {
            Conversation con = Instantiate(StoryManager.Instance.ActiveStoryLine.GetCurrentPart().MinigameStartConversation);
            con.Play(delegate
            {
                Destroy(con);
            });
        }
        
    }

    void _call_minigameEscape_carGo()
    {
        Minigame_Esacpe_Car.StartPersuit();
    }

    void WinMinigameEscape()
    {
        MinigamePersuit_DistanceShower.Deactive();
        MyCameraSystem.ChangeState(CameraStates.Idel, 1);
        Minigame_Esacpe_Car.Deactive();
        StoryManager.Instance.PlayerDoneMiniGame(StoryLine.StoryMiniGames.Escape);
        MyMirrorHUD.MyGameObject.SetActive(false);
        Minigame_CurrentDistance = 0;
    }

    void GameOverMinigameEscape()
    {
        MinigamePersuit_DistanceShower.Deactive();
    }

    /// <summary>
    /// A reported distance below 0.1 ends the escape: the game-over chain runs, which in a minigame
    /// goes straight to GameOver, and the distance meter is hidden. Any larger distance refreshes
    /// the alarm with the distance and direction.
    /// </summary>
    private void Minigame_Esacpe_Car_OnChangePosEvent(float distance, bool forward)
    {
        if (distance < 0.1f)
        {
            GoGameOverStaff();
            GameOverMinigameEscape();
        }
        else
        {
            MinigameEscape_Alarm.Refresh(distance,forward);
        }
    }

    /// <summary>
    /// Sets FreezeNimMinigamePersuit, spawns the target car 10 units ahead of the player body on z
    /// through Activate with 0 as its first argument, shows the distance meter, hides the mirror
    /// and plays any start conversation. Unlike the escape setup it does not assign the game state.
    /// </summary>
    void SetupMinigamePersuit()
    {
        Debug.Log("Setup");
       
        FreezeNimMinigamePersuit = true;
        minigamePersuit_FirstStart = false;
        MinigamePersuitCar = Instantiate(Nim_Manager.Instance.MinigamePersuitCarPrefab);
        MinigamePersuitCar.SetMinigameCar();
        MinigamePersuit_DistanceShower.Active();
        MinigamePersuitCar.Activate(0, CarControler.Instance.BodyTransform.position.z + 10, MyEnvironmentAdmin.MyLineManager);
        MyCameraSystem.ChangeState(CameraStates.Idel,1f);
        Minigame_CurrentDistance = 0;
        MyMirrorHUD.MyGameObject.SetActive(false );
        _minigamePlayCon();
    }
    /// <summary>
    /// Hides the target car and meter, reports the pursuit as done to StoryManager and resets the
    /// distance to 0; WinMinigameEscape does the same for the chase car.
    /// </summary>
    void WinMinigamePersuit()
    {
        MyCameraSystem.ChangeState(CameraStates.Idel, 1);
        MinigamePersuitCar.Deactive();
        MinigamePersuit_DistanceShower.Deactive();
        StoryManager.Instance.PlayerDoneMiniGame(StoryLine.StoryMiniGames.Pursuit);
        MyMirrorHUD.MyGameObject.SetActive(false);
        Minigame_CurrentDistance = 0;
    }

    void GameOver_MinigamePersuit()
    {
        MinigamePersuit_DistanceShower.Deactive();
    }

    
    #region Story
    /// <summary>
    /// For each story passenger type StoryManager reports, looks up its DataBase entry,
    /// instantiates the prefab and seats it in the cab, then refreshes the mirror with the car's
    /// passengers. An empty result only refreshes the mirror.
    /// </summary>
    public void StorySystemCheck()
    {
        Debug.Log("StorySystemCheck");
        var storyPassengers = StoryManager.Instance.GetCurrentStoryPassenger();
        for (int i = 0; i < storyPassengers.Length; i++)
        {
            DataBase.StoryPassengerClass sp = DataBase.Instance.StoryPassengers[storyPassengers[i]];
            Passenger p = Instantiate(sp.Prefab);
            p.ActiveStoryModeInCab(MyEnvironmentAdmin.MyLineManager, MyCarController);
        }
        RefreshMirror(MyCarController.MyPassengers);
    }
    #endregion
    /// <summary>
    /// Ignored in minigames. Otherwise plays a voice line and sets the car to NIM_EndDay, which
    /// Update turns into a hidden HUD and the big clock.
    /// </summary>
    void Instance_OnEndDayEvent()
    {
        if (IsMinigame) return;
        DriverVoices.Instance.Play(DriverVoices.DriverDiloges.Nim_5Asr);
        MyCarController.CurrentCarState = CarState.NIM_EndDay;
    }

    /// <summary>
    /// Loads "Textures/" plus the current map's texture name from Resources and assigns it to the
    /// shared material; when nothing is found under that path the serialized MainTexture is used.
    /// </summary>
    public void InitTextures()
    {

        Texture t;
        t = Resources.Load("Textures/"+MainManager.Instance.CurrentMacth.CurrentMap.TextureName) as Texture;
        if (t != null)
        {
            MainMaterial.mainTexture = t;
        }
        else
        {
            MainMaterial.mainTexture = MainTexture;
        }
    }

    /// <summary>
    /// Acts only for the tracked league type while the alert state is Alert, and treats end as an
    /// increment. With StartBaseLeagueScore 40 and end 5 the alert counts from 40 to 45 and the
    /// base becomes 45, so the next alert starts there.
    /// </summary>
    private void Instance_OnAddValue(LeagueRewards.LeagueType obj, int end)
    {
        if (obj == CurrentLeagueType && CurrentLeagueAlertState == LeagueAlertsState.Alert)
        {
            MyGamePlayHUD.MyLeagueAlert.Show(new LeagueAlert.data()
            {
                match = LeagueAlertLeagueMatch,
                startNumber = StartBaseLeagueScore,
                endNumber = StartBaseLeagueScore + end,
            });
            StartBaseLeagueScore += end;
        }
    }

  

    /// <summary>
    /// Called through Invoke from Start; initializes the driver controller and hides the driver
    /// camera until ActiveDriverCamera shows it.
    /// </summary>
    private void DriverContrloer()
    {
        DriverController.Instance.Init();
        DriverCamera.SetActive(false);
    }
    private void MyCarController_PlayerChangePosZEvent(float z)
    {
        
    }
    /// <summary>
    /// Swipes are ignored while the tutorial object is active; a right swipe passes 1 and a left
    /// swipe passes 2 to OnChangeLineClick.
    /// </summary>
    private void MySwipeSystem_OnSwipe(SwipeX s)
    {
        if (Instance.MyTutorialClass.MyGameObject.activeSelf) return;
        switch (s)
        {
            case SwipeX.Right:
                MyCarController.OnChangeLineClick(1);
                break;
            case SwipeX.Left:
                MyCarController.OnChangeLineClick(2);
                break;
            default:
                break;
        }
    }

    private void MyHUD_OnGasAccButtonDownEvent()
    {
        MyCarController.AccelerationOn();
    }

    private void MyHUD_OnGasAccButtonUpEvent()
    {
        MyCarController.AccelerationOff();
    }

    private void MyHUD_OnBrakeButtonDownEvent()
    {
        MyCarController.BrakeOn();
    }

    private void MyHUD_OnBrakeButtonUpEvent()
    {
        MyCarController.BrakeOff();
    }

    /// <summary>
    /// A horn press also plays the horn sound and reports to QuestManager, while the release only
    /// stops the sound.
    /// </summary>
    private void MyHUD_OnHornButtonDownEvent()
    {
      MyCarController.OnHornClick_Down();
       CarAudioSystem.Instance.PlayHornSound();
       QuestManager.Instance.Horn();
    }

    private void MyHUD_OnHornButtonUpEvent()
    {
        MyCarController.OnHornClick_Up();
        CarAudioSystem.Instance.StopHornSound();
    }
   
    /// <summary>
    /// Debug builds get key shortcuts: Up freezes the car, Down sets it idle, and Space, Z, X and C
    /// open information panels.
    /// </summary>
    void Update ()
	{
	    if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.UpArrow))
	    {
	        MyCarController.CurrentCarState = CarState.NIM_Freeze;
	    }
	    if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.DownArrow))
	    {
	        MyCarController.CurrentCarState = CarState.Idle;
	    }
	    switch (CurrentGameState)
		{
			case GameState.Play:
                // Once the minigame distance reaches the full distance the win handler runs and
                // resets it to 0; otherwise it grows by speed times frame time, so speed 20 at
                // deltaTime 0.02 adds 0.4. The meter is refreshed either way.
                if (IsMinigamePersuit)
                {
                    if (Minigame_CurrentDistance >= Nim_Manager.Instance.MinigamesFullDistance)
                    {
                        WinMinigamePersuit();
                    }
                    else
                    {
                        Minigame_CurrentDistance += MyCarController.Speed*Time.deltaTime;
                    }
                    MinigamePersuit_DistanceShower.Refresh(Minigame_CurrentDistance, Nim_Manager.Instance.MinigamesFullDistance);
                }
                else if (IsMinigameEscape)
                {
                    if (Minigame_CurrentDistance >= Nim_Manager.Instance.MinigamesFullDistance)
                    {
                        WinMinigameEscape();
                    }
                    else
                    {
                        Minigame_CurrentDistance += MyCarController.Speed * Time.deltaTime;
                    }
                    MinigamePersuit_DistanceShower.Refresh(Minigame_CurrentDistance, Nim_Manager.Instance.MinigamesFullDistance);
                }
				MyEnvironmentManager.CheckPlayerPos(MyCarController.CarTransform);

                EnvironmentAdmin.Instance.UpdatePlayerPosition(MyCarController.MyZ, MyCarController.CarTransform.position.z);
             
                // HUD and clock follow the car state: Nothing and Starting hide the clock; Idle,
                // Braking, SpeedUp, DriverOut and shipment waiting advance game time outside
                // minigames; NIM_EndDay shows the big clock; NIM_Freeze hides the HUD; any other
                // state shows the HUD without touch.
                if (MyCarController.CurrentCarState == CarState.Nothing || MyCarController.CurrentCarState == CarState.Starting)
                {
                    MyGamePlayHUD.CurrentGamePlayHUDState = GamePlayHUDState.Start;
                    GameTimeManager.Instance.CurrentTimeSelect = GameTimeManager.TimeClockState.Hidden;
                }
                else if (MyCarController.CurrentCarState == CarState.Idle || MyCarController.CurrentCarState == CarState.Braking || MyCarController.CurrentCarState == CarState.SpeedUp)
                {
                    MyGamePlayHUD.CurrentGamePlayHUDState = GamePlayHUDState.Normal;
                    if (!IsMinigame)
                    {
                        GameTimeManager.Instance.AddTime(Time.deltaTime);
                        GameTimeManager.Instance.CurrentTimeSelect = GameTimeManager.TimeClockState.Small;
                    }
                }
                else if (MyCarController.CurrentCarState == CarState.DriverOut)
                {
                    MyGamePlayHUD.CurrentGamePlayHUDState = GamePlayHUDState.DriverOut;
                    if (!IsMinigame)
                    {
                        GameTimeManager.Instance.AddTime(Time.deltaTime);
                        GameTimeManager.Instance.CurrentTimeSelect = GameTimeManager.TimeClockState.Small;
                    }
                }
                else if (MyCarController.CurrentCarState ==CarState.PassengerWithShipmentWaiting)
                {
                    MyGamePlayHUD.CurrentGamePlayHUDState = GamePlayHUDState.WaitForGetOutOrGo;
                    if (!IsMinigame)
                    {
                        GameTimeManager.Instance.AddTime(Time.deltaTime);
                        GameTimeManager.Instance.CurrentTimeSelect = GameTimeManager.TimeClockState.Small;
                    }
                }
                else if (MyCarController.CurrentCarState == CarState.NIM_EndDay)
                {
                    MyGamePlayHUD.CurrentGamePlayHUDState = GamePlayHUDState.Hide;
                    GameTimeManager.Instance.CurrentTimeSelect = GameTimeManager.TimeClockState.Big;
                }
                else if (MyCarController.CurrentCarState == CarState.NIM_Freeze)
                {
                    MyGamePlayHUD.CurrentGamePlayHUDState = GamePlayHUDState.Hide;
                }
                else
                {
                    MyGamePlayHUD.CurrentGamePlayHUDState = GamePlayHUDState.ShowedDontTouchable;
                    if (!IsMinigame)
                    {
                        GameTimeManager.Instance.CurrentTimeSelect = GameTimeManager.TimeClockState.Small;
                    }
                }
                // In Play the pause button shows Resume, and the repechage and game-over panels
                // stay hidden.
                MySystemHUD.CurrentPauseHUDState = PauseHUDState.Resume;
                MySystemHUD.CurrentRepechageHUDState = RepechageHUDState.Hide;
                MySystemHUD.CurrentGemeOverHUDState = GameOverHUDState.Hide;
			    // The board shows speed times 4 with one decimal, so speed 12.5 reads 50.0; the
			    // text is only written when the formatted value changes.
			    if (SpeedBoard.text!=(MyCarController.Speed*4).ToString("0.0"))
			    {
                    SpeedBoard.text = (MyCarController.Speed*4).ToString("0.0");
			    }
			    break;
			case GameState.Pause:
                MyGamePlayHUD.CurrentGamePlayHUDState = GamePlayHUDState.Hide;
                MySystemHUD.CurrentPauseHUDState = PauseHUDState.Pause;
                MySystemHUD.CurrentRepechageHUDState = RepechageHUDState.Hide;
                MySystemHUD.CurrentGemeOverHUDState = GameOverHUDState.Hide;
                break;
			// No per-frame HUD work in PurchaseQuestion; the prompt is opened by the handler that
			// entered this state.
			case GameState.PurchaseQuestion:
				
				break;
            case GameState.Repechage:
                MyGamePlayHUD.CurrentGamePlayHUDState = GamePlayHUDState.Hide;
                MySystemHUD.CurrentPauseHUDState = PauseHUDState.Hide;
                MySystemHUD.CurrentRepechageHUDState = RepechageHUDState.Show;
                MySystemHUD.CurrentGemeOverHUDState = GameOverHUDState.Hide;
                break;
		    case GameState.GameOver:
                MyGamePlayHUD.CurrentGamePlayHUDState = GamePlayHUDState.Hide;
                MySystemHUD.CurrentPauseHUDState = PauseHUDState.Hide;
                MySystemHUD.CurrentRepechageHUDState = RepechageHUDState.Hide;
                MySystemHUD.CurrentGemeOverHUDState = GameOverHUDState.Show;
                break;
            case GameState.Quest:
                MyGamePlayHUD.CurrentGamePlayHUDState = GamePlayHUDState.Hide;
                MySystemHUD.CurrentRepechageHUDState = RepechageHUDState.Hide;
                MySystemHUD.CurrentGemeOverHUDState = GameOverHUDState.Hide;
                break;
        }
	    if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Space))
	    {
	        MyShowEOI.Active(ShowInformationThings.EOIType.Ambulance);
	    }
	    if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Z))
	    {
          MyShowEOI.Active(ShowInformationThings.EOIType.Beggar);
	    }
	    if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.X))
	    {
            MyShowEOI.Active(ShowInformationThings.EOIType.JumpRoad);
	    }
	    if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.C))
	    {
            MyShowEOI.Active(ShowInformationThings.EOIType.Police);
	    }
	    
	    
       
    }

    /// <summary>
    /// Passes the car's available passenger count along with the list, so the mirror can show the
    /// free places.
    /// </summary>
    public void RefreshMirror(List<Passenger> p, bool showed = false)
    {
        
        MyMirrorHUD.Referesh(p,MyCarController.PassengerAvailbeNumber,showed);
    }

    /// <summary>
    /// Second-chance restart: returns to Play through the setter, refreshes the car, calls
    /// DeleteForwardEO with 50 and reports the used second chance to QuestManager. Inside a
    /// crossroad chunk its cars are also deactivated; the null checks cover being outside any
    /// section or chunk.
    /// </summary>
    public void TryAgain()
    {
        MainManager.Instance.ShowLog("CoreManager - TryAgain");
        CurrentGameState = GameState.Play;
        MainManager.Instance.ShowLog("CurrentGameState :" + CurrentGameState.ToString());
        MainManager.Instance.ShowLog("Go To RefreshCar");
        MyCarController.RefreshCar();
        MyEnvironmentAdmin.DeleteForwardEO(50);
        MainManager.Instance.ShowLog("DeletedForwardEO");
        QuestManager.Instance.UsedSecondChance();
        if (CurrentSection!= null && CurrentSection.Chunk!=null && CurrentSection.Chunk.MyType == ChunkType.CrossRoad)
        {
            CurrentSection.Chunk.DeactiveCars();
        }
    }

    public void RemoveEnvironmentObject(EnvironmentObject o)
    {
    }

    /// <summary>
    /// The quest system hears about every bump. An Empty bump only shows the bump notification;
    /// otherwise the car plays the bump animation, uses one unit of tire, and plays the bump sound
    /// and a voice line.
    /// </summary>
    public void CarOnBump(bool Empty)
    {
        if (Empty)
        {
            QuestManager.Instance.PassedSpeedBump(MyCarController._questAccBool,Empty);
            BumpNotfication.Instance.Show();
        }
        else
        {
            QuestManager.Instance.PassedSpeedBump(MyCarController._questAccBool, Empty);
            CarControler.Instance.BodyAnimator.SetTrigger("Bumping");
            CarControler.Instance.MyConsumer.UseTire(1);
            CarAudioSystem.Instance.PlayBumpSound();
            DriverVoices.Instance.Play(DriverVoices.DriverDiloges.Bumbing);
        }
    }

    /// <summary>
    /// Like a non-empty bump but without the bump sound or quest report: bump animation, one unit
    /// of tire wear and a voice line.
    /// </summary>
    public void CarOnPit()
    {
        CarControler.Instance.BodyAnimator.SetTrigger("Bumping");
        CarControler.Instance.MyConsumer.UseTire(1);
        DriverVoices.Instance.Play(DriverVoices.DriverDiloges.Chale);

    }

    public void PlayerEmalGhanoon()
    {
        MyCarController.PoliceDetectMe();
    }

    /// <summary>
    /// Enters Repechage; in a minigame the setter turns that into GameOver.
    /// </summary>
    public void PlayerWasted()
    {
        CurrentGameState = GameState.Repechage;
    }

    public event Action<Abuse> OnPlayerAbusedPoliceEvent;
    /// <summary>
    /// Every abuse records a ticket for quests and plays a voice line before subscribers of
    /// OnPlayerAbusedPoliceEvent are told which abuse it was.
    /// </summary>
    public void PlayerAbused(Abuse a)
    {
        QuestManager.Instance.GotTicket();
          DriverVoices.Instance.Play(DriverVoices.DriverDiloges.Jarime);
        if(OnPlayerAbusedPoliceEvent!=null)OnPlayerAbusedPoliceEvent(a);
    }

    /// <summary>
    /// Shows the effect on the given side, reports a near miss, adds 1 to both the MooiiAll and
    /// MooiiMatch league values and awards mooiiCoinValue coins. It also raises
    /// OnPlayerAbusedPoliceEvent with Abuse.Mooii, so abuse subscribers see this event too.
    /// </summary>
    public void Mooooiii(bool right)
    {
        MyMoooi.Show(right);
        QuestManager.Instance.NearMiss();
        MyCarController.PlayJumpAndMooiiDrvierOrPassengers(false);
        LeagueRewards.Instance.AddValue(LeagueRewards.LeagueType.MooiiAll, 1);
        LeagueRewards.Instance.AddValue(LeagueRewards.LeagueType.MooiiMatch, 1);
        Instance.AddCoin(NecessaryInfo.Instance.mooiiCoinValue);
        if(OnPlayerAbusedPoliceEvent!=null)OnPlayerAbusedPoliceEvent(Abuse.Mooii);
    }

    /// <summary>
    /// Asks the environment for obstacle cars using the car's z, 30 and the current lane, and tells
    /// each one returned to hurry up.
    /// </summary>
    public void OnHornHurryUpCars()
    {
        ObstacleCar[] o = MyEnvironmentAdmin.FindRadarObstacleCars(MyCarController.CarTransform.position.z, 30,
            MyCarController.MyLineController.CurrentLine);
        for (int i = 0; i < o.Length; i++)
        {
            o[i].HurryUp(true);
        }
    }

    public void MakeTireTrail()
    {
        MyTireTrail.MakeTireTrail();
    }

    public void DriverIsNearCar()
    {
        MyGamePlayHUD.DriverNearTheCar();
        
    
    }

    public void DriverNotNearCar()
    {
        MyGamePlayHUD.DriverNotNearTheCar();
    }

  
    /// <summary>
    /// MatchCoin counts coins earned in this match, while MainManager's EarnCoin receives the same
    /// amount for the player's total.
    /// </summary>
    public void AddCoin(int n)
    {
        MatchCoin += n;
        MainManager.Instance.EarnCoin(n);  
        CoinSystem.Instance.ShowGamePlayCoin();
    }

    public void ActiveGetOutButton()
    {
        if (DataBase.Instance.GetOutDriver.Purchased)
        {
            MyGamePlayHUD.SetActiveGetOutButton();
        }
    }
    /// <summary>
    /// Hides the button only when get-out is purchased; otherwise it stays active.
    /// ActiveGetOutButton likewise acts only when get-out is purchased.
    /// </summary>
    public void DeActiveGetOutButton()
    {
        if (DataBase.Instance.GetOutDriver.Purchased)
        {
            MyGamePlayHUD.SetDeActiveGetOutButton();
        }
        else
        {
            MyGamePlayHUD.SetActiveGetOutButton();
        }
    }
  
    #region Game Over

    /// <summary>
    /// Collected easter numbers open the gift page in the EasterEgg state; with none the game-over
    /// chain starts directly.
    /// </summary>
    public void CheckEasterEggGiftAvailbe()
    {
        if (Instance.EasterEggNumber.Count > 0)
        {
            CurrentGameState = GameState.EasterEgg;
            MySystemHUD.MyEasterEggGiftPage.Active();
        }
        else
        {
            GoGameOverStaff();
        }
    }

    /// <summary>
    /// First step of the game-over chain. Minigames go straight to GameOver and hide the meter;
    /// otherwise a completed quest shows the Quest state, else an available telegram shows
    /// Telegram, else GoGameOverStaff2 runs the league step.
    /// </summary>
    public void GoGameOverStaff()
    {
        if (IsMinigame)
        {
            CurrentGameState = GameState.GameOver;
            MinigamePersuit_DistanceShower.Deactive();
            return;
        }
        if (QuestManager.Instance.HasCompletedQuest())
        {
            CurrentGameState = GameState.Quest;
        }
        else
        {
            if (TelegramAvailbe())
            {
                CurrentGameState = GameState.Telegram;
            }
            else
            {
                GoGameOverStaff2();
            }
        }
    }

    /// <summary>
    /// Hides the game-over page, then asks for the time to league end when the league is online and
    /// MainManager reports a connection. The callback shows the end-of-league page if the league
    /// ended, the ranking table if s is above 0, else GameOver; both pages return to GameOver when
    /// done. Offline, or not participating, goes straight to GameOver.
    /// </summary>
    public void GoGameOverStaff2()
    {
        MySystemHUD.GameOverPage.SetActive(false);
        if (LeagueSystem.Instance.IsOnline && MainManager.Instance.HasConnection())
        {
            LeagueSystem.GetTimeToEndOfLeague(delegate(int s)
            {
                if (LeagueSystem.Instance.IsOnline && LeagueSystem.IsParticipating)
                {
                    MySystemHUD.LeagueLoadingPage.SetActive(false);
                    if (MainManager.Instance.LeagueEnded)
                    {
                        CurrentGameState = GameState.EndOfLeague;
                        MySystemHUD.EndOfLeaguePage.Active(delegate { CurrentGameState = GameState.GameOver; });
                    }
                    else if (s > 0)
                    {
                        CurrentGameState = GameState.RankingTable;
                        MySystemHUD.LeageRankingPage.Acitve(delegate { CurrentGameState = GameState.GameOver; });
                    }
                    else
                    {
                     CurrentGameState = GameState.GameOver;
                    }
                   
                }
                else
                {
                    CurrentGameState = GameState.GameOver;
                }
            });
        }
        else
        {
            CurrentGameState = GameState.GameOver;
        }
    }

    void OnHappy()
    {
        
    }
    /// <summary>
    /// Continues the game-over chain after the quest panel, skipping the quest check
    /// GoGameOverStaff already made.
    /// </summary>
    public void EndQuestDonePanel()
    {
        if (TelegramAvailbe())
        {
            CurrentGameState = GameState.Telegram;
        }
        else
        {
            GoGameOverStaff2();
        }
    }
    /// <summary>
    /// True only for an advertised player whose current ad has run its length: with SetedTime 1000
    /// and EndTimeLength 300 it returns true once the converted current time is 1300 or more.
    /// </summary>
    public bool TelegramAvailbe()
    {
        if (PlayerInformation.Instance.Adveritised)
        {
            if (
                                 PlayerInformation.Instance.CurrentAds.SetedTime + PlayerInformation.Instance.CurrentAds.EndTimeLength <= PlayerInformation.Instance.ConvertToSecond(DateTime.Now.Ticks)
                                 )
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }
    #endregion
#region PassengerExitPlan
    /// <summary>
    /// A null passenger clears the plan, and story passengers never get one. Wait blocks repeat
    /// activation for the same passenger until it is cleared; during the tutorial the plan is
    /// always on the left side and the tutorial is told, otherwise the side is random.
    /// </summary>
    public void ActivePassengerExitPlan(Passenger p)
    {
        if (p == null)
        {
            DeActivePassengerExitPlan();
            return;
        }
        if (p.IsStoryPassenger) return;
        if (p != MyPassengerExitPlan.CurrentPassenger)
        {
            Wait = false;
        }
        if (!Wait)
        {
            Wait = true;
            if (MyTutorialClass.MyGameObject.activeSelf)
            {
                CurrentExitPlanRight = false; 
                MyPassengerExitPlan.Active(CurrentExitPlanRight, p);
                MyCarController.MyArrowSystem.Active(CurrentExitPlanRight);
                MyMirrorHUD.PassengerExiting();
                MyTutorialClass.ExitPlanActived();
            }
            else
            {
                // Random.value lies in [0,1], so right and left are about equally likely.
                if (Random.value < 0.5f)
                {
                    CurrentExitPlanRight = true;
                }
                else
                {
                    CurrentExitPlanRight = false;
                }
                MyPassengerExitPlan.Active(CurrentExitPlanRight, p);
                MyCarController.MyArrowSystem.Active(CurrentExitPlanRight);
                MyMirrorHUD.PassengerExiting();
            }
            
        }

    }

    /// <summary>
    /// Hides arrows and plan, tells the mirror the passenger left, and clears Wait so the next
    /// request can show a plan.
    /// </summary>
    public void DeActivePassengerExitPlan()
    {
        MyCarController.MyArrowSystem.Deactive();
        MyPassengerExitPlan.Hide();
        MyMirrorHUD.PassengerExited();
        Wait = false;
    }

    #endregion

    public event Action OnCarCrashed;

    /// <summary>
    /// Raises OnCarCrashed for any subscribers; with none it does nothing.
    /// </summary>
    public void CarCrashed()
    {
        if (OnCarCrashed != null)
        {
            OnCarCrashed();
        }
    }

    /// <summary>
    /// True only while the active story line runs and its current part has type CrashToAnything.
    /// </summary>
    public bool IsFakeCrash()
    {
        return StoryManager.Instance.ActiveStoryLine.IsRun && StoryManager.Instance.ActiveStoryLine.GetCurrentPart().Type == StoryLine.StoryType.CrashToAnything;
    }
    public void ActiveVisualPolice()
    {
        PoliceSirenAlarmVisual.SetActive(true);
    }

    public void DeactiveVisualPolice()
    {
        PoliceSirenAlarmVisual.SetActive(false);
    }

    public void ShowTurnOffMessage()
    {
        MyGamePlayHUD.MyCloudMessage.Show();
    }


    public void CanShowShipmentIcon()
    {
        CantShowShipmentIconBool = false;
    }

    public void CantShowShipmentIcon()
    {
        CantShowShipmentIconBool = true;
    }

    public void StartTutorial()
    {
        MyTutorialClass.Active();
    }
    public void AddEasterNumber(int n)
    {
        EasterEggNumber.Add(n);
    }

    /// <summary>
    /// pos is a Vector3 value, so the offsets (zOffset on z and 1 unit up) change only this copy
    /// before the particle is moved there and activated.
    /// </summary>
    public void ActiveAccidentParticle(Vector3 pos,float zOffset)
    {
        pos.z += zOffset;
        pos.y += 1;
        MyAccidentParticle.MyTransform.position = pos;
        MyAccidentParticle.gameObject.SetActive(true);
    }

    /// <summary>
    /// Builds a random gift by bands of one draw. Decorations are offered only when at least one
    /// type has a positive count; otherwise the upper bound drops to 0.9, where the decoration band
    /// starts.
    /// </summary>
    public EasterGift GetEasterGift()
    {
        EasterGift e = new EasterGift();
        List<int> canActiveDecoration=new List<int>();
        // Decoration types 0 to 4 whose GetDistanceDecorationCurrentNumber is above 0 become
        // candidates.
        for (int i = 0; i < 5; i++)
        {
            if (DataBase.Instance.GetDistanceDecorationCurrentNumber((DataBase.DecorationsType)i) > 0)
            {
                canActiveDecoration.Add(i);
            }
        }

        float random1 = 0.9f;
        if (canActiveDecoration.Count > 0)
        {
            random1 = 1f;
        }

        // With bound 1 the bands give about 50% coin, 20% nothing, 20% repair and 10% decoration;
        // with bound 0.9 the same bands split about 56%, 22% and 22% over the first three.
        float x = Random.Range(0f, random1);
        
        if (x < 0.5f)
        {
            e.Type = GiftBase.Coin;
            // The int Random.Range excludes 20, so the multiplier is 5 to 19 and the coin value
            // 500 to 1900 in steps of 100.
            e.Value = Random.Range(5, 20) * 100;
        }
        else if (x < 0.7f)
        {
            e.Type = GiftBase.Nothing;
        }
        else if (x < 0.9f)
        {
            e.Type = GiftBase.RepairConsmer;
            // The int Random.Range gives 0 to 3, one value per listed consumable.
            var consumer = Random.Range(0, 4);
            switch (consumer)
            {
                case 0:
                    e.RepairConsumables = Consumables.BreakePad;
                    break;
                case 1:
                    e.RepairConsumables = Consumables.Oil;
                    break;
                case 2:
                    e.RepairConsumables = Consumables.Pile;
                    break;
                case 3:
                    e.RepairConsumables = Consumables.Tire;
                    break;
                default:
                    break;
            }
        }
        else
        {
            e.Type = GiftBase.Decoration;
            var di = Random.Range(0, canActiveDecoration.Count);
            e.DecorationGifted = (DataBase.DecorationsType)canActiveDecoration[di];
        }
        return e;
    }

    /// <summary>
    /// Sets the flag that makes the menu go straight to the street, then loads the Menu scene after
    /// a two-second scaled-time wait.
    /// </summary>
    public void Nim_EndDayFunc()
    {
        Nim_Manager.Instance.SkipMenuAndGotoStreet = true;
        StartCoroutine(waitForBackToMenu(2));
    }

    IEnumerator waitForBackToMenu(float second)
    {
        yield return new WaitForSeconds(second);
        SceneLoader.Instance.Load(Scenes.Menu);
    }

    #region StoryPassengerCinematic

    /// <summary>
    /// Freezes the car, spawns each cinematic passenger at x -7.22 with z within 1.2 of the car,
    /// and walks them to the car's x.
    /// </summary>
    public void PlayPassengerCinematic(StoryPassengerCinematic c, Action endCinematic)
    {
        CarControler.Instance.CurrentCarState = CarState.NIM_Freeze;
        passengersStory = new Passenger[c.Passengers.Count];
        
        for (int i = 0; i < passengersStory.Length; i++)
        {
            var pref = DataBase.Instance.GetStoryPassenger(c.Passengers[i]).Prefab;
            passengersStory[i] = Instantiate(pref);
            Vector3 v;
            v = new Vector3();
            v.z = MyCarController.CarTransform.position.z+Random.Range(-1.2f,1.2f);
            v.y = 0.0f;
            v.x=-7.22f;
            passengersStory[i].MyPlayer = MyCarController;
            passengersStory[i].ActiveStoryMode(v, MyEnvironmentAdmin.MyLineManager);
        }
        // endMove lets only the first passenger to arrive continue the cinematic; later arrivals
        // do nothing. With an empty passenger list nothing arrives, so endCinematic is not called
        // from here.
        bool endMove = false;
        for (int i = 0; i < passengersStory.Length; i++)
        {
            Vector3 target = passengersStory[i].MyTransform.position;
            target.x = MyCarController.CarTransform.position.x;
            passengersStory[i].MoveTo(target, delegate
            {
                if (endMove == false)
                {
                    endMove = true;
                    if (c.BeforeEnterConversation != null)
                    {
                        Conversation mc = Instantiate(c.BeforeEnterConversation);
                        mc.Play(delegate
                        {
                            _passengerEndBeforeCall(c,endCinematic);
                        });

                    }
                    else
                    {
                        _passengerEndBeforeCall(c,endCinematic);
                    }
                }
            });
        }
    }

    /// <summary>
    /// Removes the crash car, then either idles the car and ends the cinematic at once, or boards
    /// only passengersStory[0] and ends the cinematic when boarding completes, followed by the
    /// saved after-enter conversation when one is set.
    /// </summary>
    void _passengerEndBeforeCall(StoryPassengerCinematic c, Action endCinematic)
    {
        MyCarController._deleteCrashCar();
        bool end = false;
        if (!c.Enter)
        {
            MyCarController.CurrentCarState = CarState.Idle;
            endCinematic();
        }
        else
        {
            Debug.Log("EnterPassenger");
            MyCarController.EnterStoryPassenger(passengersStory[0], delegate
            {
               
                
                endCinematic();
                end = true;
                if (c.AfterEnterConversation != null)
                {
                    _playConversationWithSave(c.AfterEnterConversation);
                }
            });
        }
    }

    /// <summary>
    /// Plays a copy and records the conversation name and current story part index through the
    /// persisted properties. Finishing clears the name and destroys the copy, so a non-empty name
    /// means a saved conversation has not finished.
    /// </summary>
    void _playConversationWithSave(Conversation conversation)
    {
        Conversation cc = Instantiate(conversation);
        cc.Play(delegate
        {
            _conSavePath = string.Empty;
            Destroy(cc);
        });
        _conSavePath = conversation.name;
        if(StoryManager.Instance.ActiveStoryLine!=null)
        _conSaveStoryPARTIndex = StoryManager.Instance.ActiveStoryLine.CurrentStory;
    }

    /// <summary>
    /// Resumes a saved conversation at most once per object. If the story has moved to another part
    /// the save is dropped; otherwise the conversation is reloaded from Resources under
    /// "Nim/Conversation/Story/" by name and played again with saving.
    /// </summary>
    public void _checkConversationUnfinish()
    {
        if (!string.IsNullOrEmpty(_conSavePath))
        {
            Debug.Log(_conSavePath);
            if (_oneCheckConversationUnfinish) return;
            _oneCheckConversationUnfinish = true;
            if (StoryManager.Instance.ActiveStoryLine != null)
            {
                if (_conSaveStoryPARTIndex != StoryManager.Instance.ActiveStoryLine.CurrentStory)
                {
                    // Sets the backing field directly, so none of the setter's side effects run.
                    _currentGameState = GameState.Play;
                    _conSavePath = String.Empty;
                }
                else
                {
                    var newLoad = Resources.Load<Conversation>("Nim/Conversation/Story/" + _conSavePath);
                    Debug.Log(newLoad);
                    if (newLoad != null)
                    {
                        _playConversationWithSave(newLoad);
                    }
                }
            }

        }
    }



    /// <summary>
    /// Passengers spawned by the latest PlayPassengerCinematic call; _passengerEndBeforeCall boards
    /// only the first of them.
    /// </summary>
    private Passenger[] passengersStory;
    /// <summary>
    /// Once true, _checkConversationUnfinish returns early on every later call; this class never
    /// sets it back to false.
    /// </summary>
    public bool _oneCheckConversationUnfinish;
    public event Action OnGameOverForConversationEvent;
    /// <summary>
    /// Raises OnGameOverForConversationEvent for any subscribers; with none it does nothing.
    /// </summary>
    public void SendGameOeverEventToConversation()
    {
        if (OnGameOverForConversationEvent != null)
        {
            OnGameOverForConversationEvent();
        }
    }

    /// <summary>
    /// Read and written through PlayerData under fixed keys rather than held in a field; defaults
    /// to 0 when no value is stored.
    /// </summary>
    int _conSaveStoryPARTIndex
    {
        get { return PlayerData.GetInt("_conSaveStoryPARTIndex", 0); }
        set { PlayerData.SetInt("_conSaveStoryPARTIndex",value); }
    }

    /// <summary>
    /// Stored through PlayerData as well; an empty string, the default, means no conversation is
    /// pending.
    /// </summary>
    string _conSavePath
    {
        get { return PlayerData.GetString("_conSavePath",string.Empty); }
        set { PlayerData.SetString("_conSavePath", value); }
    }

    StoryPassengerType[] ExitStoryPassengersTypes;
    Action exitStoryPassengerAction;
    /// <summary>
    /// Stores the filter and end callback, freezes the car, then exits the chosen story passengers
    /// after the conversation finishes, or after a named Invoke of 0.5 scaled seconds when no
    /// conversation is given.
    /// </summary>
    public void ExitStoryPassengers(Conversation con,Action end,params StoryPassengerType[] passengersType)
    {
        ExitStoryPassengersTypes = passengersType;
        exitStoryPassengerAction = end;
        MyCarController.CurrentCarState = CarState.NIM_Freeze;
        if (con != null)
        {
            Conversation cc = Instantiate(con);
            cc.Play(delegate
            {
                Destroy(cc);
                _exitStoryPassengers();
            });
        }
        else
        {
            Invoke("_exitStoryPassengers",0.5f);
        }
    }
    /// <summary>
    /// Plays a copy of the conversation, destroys it and then calls end; a null conversation calls
    /// end at once.
    /// </summary>
    public void PlayConversationWithcouAnythings(Conversation con  ,Action end)
    {
        if (con != null)
        {
            Conversation cc = Instantiate(con);
            cc.Play(delegate
            {
                Destroy(cc);
                end();
            });
        }
        else
        {
           end();
        }
    }

    /// <summary>
    /// An empty filter lets every story passenger exit; otherwise the passenger's type must appear
    /// in it.
    /// </summary>
    bool _canStoryPassengerExit(Passenger passenger)
    {
        if (ExitStoryPassengersTypes.Length == 0) return true;
        for (int i = 0; i < ExitStoryPassengersTypes.Length; i++)
        {
            if (passenger.StoryPaasengerType == ExitStoryPassengersTypes[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Asks each seated story passenger that passes the filter to exit, then calls
    /// _passengerStoryEndExiting by name after 0.2 scaled seconds.
    /// </summary>
    void _exitStoryPassengers()
    {
        for (int i = 0; i < MyCarController.MyPassengers.Count; i++)
        {
            if (MyCarController.MyPassengers[i].IsStoryPassenger && _canStoryPassengerExit(MyCarController.MyPassengers[i]))
            {
                
                MyCarController.MyPassengers[i].StoryModeExit();
            }
        }
        Invoke("_passengerStoryEndExiting",0.2f);
    }

    /// <summary>
    /// Runs the stored end callback once and clears it, so a repeated call finds null and does
    /// nothing.
    /// </summary>
    void _passengerStoryEndExiting()
    {
        Debug.Log("EXIT");
        if (exitStoryPassengerAction != null)
        {
            exitStoryPassengerAction();
            exitStoryPassengerAction = null;
        }
    }
    #endregion

    /// <summary>
    /// Freezes the car, removes the player's last selected car, and adds a TaxiPride if no car
    /// remains, so the player always keeps one, before reloading the Map scene.
    /// </summary>
    public void RomoveCurrentCarAndEndGame()
    {
        MyCarController.CurrentCarState = CarState.NIM_Freeze;
        PlayerInformation.Instance.RemoveCar(PlayerInformation.Instance.PlayerCar[PlayerInformation.Instance.LastCarSelected].Name);
        if (PlayerInformation.Instance.PlayerCar.Count == 0)
        {
            PlayerInformation.Instance.AddCar(CarType.TaxiPride);
        }
        SceneLoader.Instance.Load(Scenes.Map);
    }

    /// <summary>
    /// Set to true by SetupMinigamePersuit and exposed through the FreezeNimMinigamePersuit
    /// property.
    /// </summary>
    bool _FreezeNimMinigamePersuit;
    public bool FreezeNimMinigamePersuit
    {
        get { return _FreezeNimMinigamePersuit; }
        set { _FreezeNimMinigamePersuit = value; }
    }
    /// <summary>
    /// Close, Far and ForwardCar count as failing and Correct as passing; any other state also
    /// passes. Game over follows only after failing reports keep coming during Play for more than 5
    /// seconds of accumulated frame time.
    /// </summary>
    public void Nim_MinigamePersuit_CarLog(ObstacleCar.Nim_MinigamePersuit_CarState state)
    {
        bool gameOver = false;
        switch (state)
        {
            case ObstacleCar.Nim_MinigamePersuit_CarState.Close:
                gameOver = true;

                break;
            case ObstacleCar.Nim_MinigamePersuit_CarState.Correct:
                gameOver = false;
                break;
            case ObstacleCar.Nim_MinigamePersuit_CarState.Far:
                gameOver = true;
                break;
            case ObstacleCar.Nim_MinigamePersuit_CarState.ForwardCar:
                gameOver = true;
                break;
            default:
                break;
        }

        // Each failing call in Play adds Time.deltaTime and updates the timer: at 0.02 per call
        // the limit is passed after about 251 calls. A passing report, or any report outside Play,
        // hides the timer and resets the count to 0.
        if (gameOver && CurrentGameState == GameState.Play)
        {
            if (!TimerMinigame.MyGameObejct.activeSelf)
            {
                TimerMinigame.Active(5);
            }
            nim_minigamePersuit_warningTime += Time.deltaTime;
            TimerMinigame.UpdateTime(nim_minigamePersuit_warningTime);
            if (nim_minigamePersuit_warningTime > 5)
            {
                TimerMinigame.Deactive();
                MinigamePersuitGameOverResult = state;
                GoGameOverStaff();
            }
        }
        else
        {
            TimerMinigame.Deactive();
            nim_minigamePersuit_warningTime = 0;
        }

        
    }

    /// <summary>
    /// Warning countdown UI: activated with 5, fed the elapsed warning time, and hidden on game
    /// over or recovery.
    /// </summary>
    public MinigameTimer TimerMinigame;
    /// <summary>
    /// Seconds accumulated by failing pursuit reports during Play; compared with 5 and reset to 0
    /// by any passing report.
    /// </summary>
    private float nim_minigamePersuit_warningTime;
}
