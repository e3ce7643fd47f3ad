/*
 * Drives the in-game overlay. State properties switch the pause, resume, repechage and game-over
 * pages on or off as they are assigned. Button handlers pass pause, resume, restart, store and
 * menu requests to CoreManager, SubDialogSystem or SceneLoader. Start wires the Repechage,
 * quest-done panel and telegram panel events, so those objects must be assigned in the Inspector
 * before the scene starts. When a repechage ends without a retry, the run's distances are rounded
 * and added to LeagueRewards, the score is sent, and an easter-egg gift check follows. Escape in
 * Update mirrors the pause and main-menu buttons.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Most pages are toggled through the state property setters below, so assigning a state is how
/// callers show or hide a page.
/// </summary>
public class SystemHUD : MonoBehaviour
{
    #region *** Hud Pages ***

    public GameObject PausePage;
    public GameObject ResumePage;
    public GameObject RepechagePage;
    public GameObject GameOverPage;

    /// <summary>
    /// Used only to save statistics when a repechage ends, before the retry or scoring branch runs.
    /// </summary>
    public GameOver MyGameOverClass;

    public GameObject LeagueLoadingPage;

    public QuestsDonePanel QuestDonePanelGameObject;
    public PhoneTelegramPanel TelegramGameObject;

    public GameOverEndOfLeague EndOfLeaguePage;
    public GameOverLeagueTableUi LeageRankingPage;

    /// <summary>
    /// Starts at Hide without running the setter, so the pages keep their Inspector state until the
    /// property is first assigned.
    /// </summary>
    private PauseHUDState _currentPauseHUDState = PauseHUDState.Hide;

    private ConsumableNotficationHUD _currentConsumableNotfication = ConsumableNotficationHUD.Hide;

    /// <summary>
    /// These four are left at their defaults, so each starts at its enum's first member, Hide,
    /// without its setter running.
    /// </summary>
    private PoliceHUDState _currentPoliceHUDState;
    private TrafficLightHUDState _currentTrafficLightHUDState;
    private RepechageHUDState _currentRepechageHUDState;
    private GameOverHUDState _currentGameOverHUDState;

    public Repechage MyRepechage;
    #endregion Hud Pages

    public EasterEggRewardUIBase MyEasterEggGiftPage;

    #region *** Methodes ***
    private void Start()
    {
        // No handler wired here is ever unsubscribed in this class.
        MyRepechage.OnEndRepechage += MyRepechage_OnEndRepechage;
        QuestDonePanelGameObject.OnClose += QuestDonePanelGameObject_OnClose;
        TelegramGameObject.OnExit += TelegramGameObject_OnExit;
    }

    private void TelegramGameObject_OnExit()
    {
        // Closing the telegram panel hands control back to CoreManager.GoGameOverStaff2.
        CoreManager.Instance.GoGameOverStaff2();
    }

    private void QuestDonePanelGameObject_OnClose()
    {
        Debug.Log("Close Quest Done");
        CoreManager.Instance.EndQuestDonePanel();
    }

    // ---------------- Accesories -------------------

    #region *** CurrentPauseHUDState: PauseHUDState ***

    public PauseHUDState CurrentPauseHUDState
    {
        get { return _currentPauseHUDState; }
        set
        {
            // The value is stored before any SetActive call, so code run by a page's enable
            // callbacks already reads the new state.
            _currentPauseHUDState = value;

            switch (_currentPauseHUDState)
            {
                case PauseHUDState.Pause:
                    PausePage.SetActive(true);
                    ResumePage.SetActive(false);
                    // On pause, the camera label is refreshed from the saved camera mode: "2" for
                    // BackView, "1" for any other mode.
                    if (SettingsInformation.Instance.CameraMode == CameraMode.BackView)
                    {
                        CamText.text = "2";
                    }
                    else
                    {
                        CamText.text = "1";
                    }
                    break;
                case PauseHUDState.Resume:
                    PausePage.SetActive(false);
                    ResumePage.SetActive(true);
                    break;
                case PauseHUDState.Hide:
                    PausePage.SetActive(false);
                    ResumePage.SetActive(false);
                    break;
                default:
                    break;
            }

        }
    }

    #endregion CurrentPauseHUDState: PauseHUDState

    #region *** CurrentConsumableNotfication: ConsumableNotficationHUD ***

    public ConsumableNotficationHUD CurrentConsumableNotfication
    {
        get { return _currentConsumableNotfication; }
        set
        {
            _currentConsumableNotfication = value;

            // Only the value is stored; no case changes any page, so setting this property has no
            // visible effect.
            switch (_currentConsumableNotfication)
            {
                case ConsumableNotficationHUD.Show:
                    break;
                case ConsumableNotficationHUD.Hide:
                    break;
                default:
                    break;
            }

        }
    }
    #endregion CurrentConsumableNotfication: ConsumableNotficationHUD

    #region *** CurrentPoliceHUDState: PoliceHUDState ***
    public PoliceHUDState CurrentPoliceHUDState
    {
        get { return _currentPoliceHUDState; }
        set
        {
            _currentPoliceHUDState = value;

            // As with the consumable notice, only the value is stored and no page changes.
            switch (_currentPoliceHUDState)
            {
                case PoliceHUDState.Hide:
                    break;
                case PoliceHUDState.ShoW:
                    break;
                default:
                    break;
            }

        }
    }
    #endregion CurrentPoliceHUDState: PoliceHUDState

    #region *** CurrentTrafficLightHUDState: TrafficLightHUDState ***

    public TrafficLightHUDState CurrentTrafficLightHUDState
    {
        get { return _currentTrafficLightHUDState; }
        set
        {
            _currentTrafficLightHUDState = value;

            // Only the value is stored; neither case touches a page.
            switch (_currentTrafficLightHUDState)
            {
                case TrafficLightHUDState.Hide:
                    break;
                case TrafficLightHUDState.Show:
                    break;
                default:
                    break;
            }

        }
    }
    #endregion CurrentTrafficLightHUDState: TrafficLightHUDState

    #region *** CurrentRepechageHUDState: RepechageHUDState ***

    public RepechageHUDState CurrentRepechageHUDState
    {
        get { return _currentRepechageHUDState; }
        set
        {
            _currentRepechageHUDState = value;

            // Show and Hide map straight onto RepechagePage; any other value only updates the
            // stored state.
            switch (_currentRepechageHUDState)
            {
                case RepechageHUDState.Hide:
                    RepechagePage.SetActive(false);
                    break;
                case RepechageHUDState.Show:
                    RepechagePage.SetActive(true);
                    break;
                default:
                    break;

            }

        }
    }

    /// <summary>
    /// Handles the Repechage's OnEndRepechage event. When obj is true, CoreManager.TryAgain is
    /// called. Otherwise this run's results go to LeagueRewards.
    /// </summary>
    private void MyRepechage_OnEndRepechage(bool obj)
    {
        RepechagePage.SetActive(false);
        if (obj)
        {
            CoreManager.Instance.TryAgain();
        }
        else
        {
            // Over-speed distance is added only while LeagueSpeed is on, under whatever type
            // RefreshSpeedType gives.
            if (LeagueRewards.Instance.LeagueSpeed)
            {
                LeagueRewards.Instance.AddValue(LeagueRewards.Instance.RefreshSpeedType, Mathf.RoundToInt(CarControler.Instance.TotalDistanceOverSpeed));
            }

            // The same rounded total distance goes into both the per-match and the all-time
            // totals; for example, 1234.6 becomes 1235 in each.
            LeagueRewards.Instance.AddValue(LeagueRewards.LeagueType.TotalDistanceMatch, Mathf.RoundToInt(CarControler.Instance.TotalDistance));
            LeagueRewards.Instance.AddValue(LeagueRewards.LeagueType.TotalDistanceAll, Mathf.RoundToInt(CarControler.Instance.TotalDistance));

            // Sending comes after every AddValue, so all three of this run's values are added
            // before the send.
            LeagueRewards.Instance.SendScore();
            CoreManager.Instance.CheckEasterEggGiftAvailbe();
        }
    }

    #endregion CurrentRepechageHUDState: RepechageHUDState

    #region *** CurrentGemeOverHUDState: GameOverHUDState ***
    public GameOverHUDState CurrentGemeOverHUDState
    {
        get { return _currentGameOverHUDState; }
        set
        {
            _currentGameOverHUDState = value;

            switch (_currentGameOverHUDState)
            {
                case GameOverHUDState.Hide:
                    GameOverPage.SetActive(false);
                    break;
                case GameOverHUDState.Show:
                    GameOverPage.SetActive(true);
                    break;
                default:
                    break;
            }

        }
    }
    #endregion CurrentGemeOverHUDState: GameOverHUDState

    public bool QuestDonePanelActive
    {
        get
        {
            // Reads the panel object's own active flag rather than any stored state.
            if (QuestDonePanelGameObject.myGameObject.activeSelf)
            {
                return true;
            }
            return false;
        }
        set
        {
            if (value)
            {
                // Passes the Finished flags of quests 0, 1 and 2, so QuestManager must hold at
                // least three quests when the panel opens.
                QuestDonePanelGameObject.Activate(QuestManager.Instance[0].Finished, QuestManager.Instance[1].Finished, QuestManager.Instance[2].Finished);
            }
            else
            {
                QuestDonePanelGameObject.Deactivate();
            }
        }
    }

    public bool TelegramActive
    {
        get
        {
            if (TelegramGameObject.MyGameObject.activeSelf)
            {
                return true;
            }
            return false;
        }
        set
        {
            if (value)
            {
                // Setting true or false only toggles the telegram GameObject; no event is raised
                // here.
                TelegramGameObject.MyGameObject.SetActive(true);
            }
            else
            {
                TelegramGameObject.MyGameObject.SetActive(false);
            }
        }
    }



    #endregion Methodes

    #region *** Events ***

    #region *** OnPauseClick ***
    public void OnPauseClick()
    {
        // The quest texts are filled first, so they are current before the pause state takes
        // effect.
        RefreshQuestDescription();
        CoreManager.Instance.CurrentGameState = GameState.Pause;
    }
    #endregion OnPauseClick

    private void RefreshQuestDescription()
    {
        // QuestTileObject is hidden in both branches; only the two texts depend on whether the
        // active story line is running.
        if (StoryManager.Instance.ActiveStoryLine.IsRun)
        {
            QuestTileObject.SetActive(false);
            QuestDescription.text = StoryManager.Instance.ActiveStoryLine.GetCurrentStoryFarsiName();
            QuestDescriptionHowLong.text = StoryManager.Instance.ActiveStoryLine.HowLongAreYou;
        }
        else
        {
            QuestTileObject.SetActive(false);
            QuestDescription.text = string.Empty;
            QuestDescriptionHowLong.text = string.Empty;
        }
    }

    public void OnClickCheat()
    {
        // The cheat is forwarded only while the active story line runs; otherwise the click does
        // nothing.
        if (StoryManager.Instance.ActiveStoryLine.IsRun)
        {
            StoryManager.Instance.ActiveStoryLine.OnClickCheat();
        }
    }

    #region *** OnResumeClick ***
    public void OnResumeClick()
    {
        CoreManager.Instance.CurrentGameState = GameState.Play;
    }
    #endregion OnResumeClick

    #region *** OnMainMenuClick ***
    public void OnMainMenuClick()
    {
        // Once any distance is driven, a confirmation dialog is shown instead of leaving. At zero
        // distance the menu loads at once.
        if (CarControler.Instance.TotalDistance > 0)
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.WantToExitGamePlayToMenu, string.Empty, string.Empty, null);
        }
        else
        {
            // Time.timeScale carries across scene loads, so it is reset to 1 before the new scene
            // is loaded.
            Time.timeScale = 1;
            SceneLoader.Instance.Load(Scenes.Menu);
        }

    }
    #endregion OnMainMenuClick

    #region *** OnRestartClick ***
    public void OnRestartClick()
    {
        // Same rule as the main-menu button, but the direct path loads Scenes.Map.
        if (CarControler.Instance.TotalDistance > 0)
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.WantResetGame, string.Empty, string.Empty, null);
        }
        else
        {
            Time.timeScale = 1;
            SceneLoader.Instance.Load(Scenes.Map);
        }

    }
    #endregion OnRestartClick

    #region *** OnStoreClick ***
    public void OnStoreClick()
    {
        // Same rule again; the direct path loads Scenes.Store.
        if (CarControler.Instance.TotalDistance > 0)
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.WantToExitGamePlayToStore, string.Empty, string.Empty, null);
        }
        else
        {
            Time.timeScale = 1;
            SceneLoader.Instance.Load(Scenes.Store);
        }

    }
    #endregion OnStoreClick

    #region *** ChangeMusic ***
    public Text CamText;
    /// <summary>
    /// The mode is read before the switch: from BackView the view changes to SideView, and from any
    /// other mode it changes to BackView. The label is then set to match.
    /// </summary>
    public void OnChangeCameraClick()
    {
        Debug.Log("Clicked");
        if (SettingsInformation.Instance.CameraMode == CameraMode.BackView)
        {
            CoreManager.Instance.MyCameraSystem.ChangeView(CameraMode.SideView);
            CamText.text = "1";
        }
        else
        {
            CoreManager.Instance.MyCameraSystem.ChangeView(CameraMode.BackView);
            CamText.text = "2";
        }
    }

    /// <summary>
    /// Steps the radio to its next track; no label is updated here.
    /// </summary>
    public void ChangeMusic()
    {
        CoreManager.Instance.MyRadioPlayer.NextMusic();
    }
    #endregion ChangeMusic

    #endregion Events
    public GameObject QuestTileObject;
    public Text QuestDescription;
    public Text QuestDescriptionHowLong;

    private void Update()
    {
        // Escape acts like the pause button during play and like the main-menu button while
        // paused.
        if (Input.GetKeyDown(KeyCode.Escape))
        {

            if (CoreManager.Instance.CurrentGameState == GameState.Play)
            {
                OnPauseClick();
            }
            else if (CoreManager.Instance.CurrentGameState == GameState.Pause)
            {
                OnMainMenuClick();
            }
        }
    }

}
