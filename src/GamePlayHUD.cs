/*
 * Drives the driving-screen controls for each play state and turns their presses into C# events
 * that other code subscribes to. Setting CurrentGamePlayHUDState is the one place that shows,
 * hides, locks or unlocks the buttons, speed board, distance counters, cloud, tutorial panel and
 * the MyFanni page, so each state case must set everything it depends on itself. The per-button
 * handlers are public methods for UI wiring, and each one only raises its event. The hand brake
 * and get-out handlers also keep a held flag so that a press raises at most one release. Start
 * applies the purchase locks, and Update rewrites the distance texts every frame from CarControler
 * and CoreManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GamePlayHUD : MonoBehaviour
{
    /// <summary>
    /// Parameterless delegate types for brake, gas and horn. The later events use System.Action,
    /// which has the same shape.
    /// </summary>
    public delegate void BrakeButtonDownDelegate();
    public delegate void BrakeButtonUpDelegate();

    public delegate void GasAccButtonDownDelegate();
    public delegate void GasAccButtonUpDelegate();

    public delegate void HornButtonDownDelegate();
    public delegate void HornButtonUpDelegate();

    /// <summary>
    /// Raised by OnBrakeButtonClick_Down and OnBrakeButtonClick_Up. Nothing is raised while no
    /// handler is subscribed.
    /// </summary>
    public event BrakeButtonDownDelegate OnBrakeButtonDownEvent;
    public event BrakeButtonUpDelegate OnBrakeButtonUpEvent;


    public event GasAccButtonDownDelegate OnGasAccButtonDownEvent;
    public event GasAccButtonUpDelegate OnGasAccButtonUpEvent;


    public event HornButtonDownDelegate OnHornButtonDownEvent;
    public event HornButtonUpDelegate OnHornButtonUpEvent;



    /// <summary>
    /// Hand brake events. Up and Cancel are raised only after a matching Down; see OnHandBrake_Up.
    /// </summary>
    public event System.Action OnHandBrakeButtonDownEvent;
    public event System.Action OnHandBrakeUpButtonEvent;

    public event System.Action OnHandBrakeCancellButtonEvent;


    /// <summary>
    /// Get-out events follow the same held-flag rule as the hand brake, through GetOutDriverHolded.
    /// </summary>
    public event System.Action OnGetOutDriverButtonDownEvent;
    public event System.Action OnGetOutDrivetButtonUpEvent;
    public event System.Action OnGetOutDriverCancellButtonEvent;

    /// <summary>
    /// Get-in and arrow events have no held flag, so every down and up call raises its event.
    /// </summary>
    public event System.Action OnGetInDriverButtonDownEvent;
    public event System.Action OnGetInDriverButtonUpEvent;

    public event System.Action OnLeftArrowButtonClickDownEvent;
    public event System.Action OnLeftArrowButtonClickUpEvent;

    public event System.Action OnRightArrowButtonClickDownEvent;
    public event System.Action OnRightArrowButtonClickUpEvent;



    #region GamePlayHUDState
    /// <summary>
    /// The field starts at Normal but is set directly, so the Normal layout is not applied until
    /// the property is first assigned.
    /// </summary>
    private GamePlayHUDState _currentGamePlayHudState = GamePlayHUDState.Normal;
    public GamePlayHUDState CurrentGamePlayHUDState
    {
        get
        {
            return _currentGamePlayHudState;
        }
        // Assigning stores the state, may rewrite it, and then reconfigures the HUD every time,
        // even when the same value is assigned again.
        set
        {
            _currentGamePlayHudState = value;

            // During a pursuit or escape minigame, a request for Normal is stored as
            // MinigamePersuit, and the getter then returns that. Other states pass through
            // unchanged. Example: with IsMinigameEscape true, setting Normal leaves only brake and
            // gas shown.
            if (_currentGamePlayHudState == GamePlayHUDState.Normal)
            {
                if (CoreManager.Instance.IsMinigamePersuit || CoreManager.Instance.IsMinigameEscape)
                {
                    _currentGamePlayHudState = GamePlayHUDState.MinigamePersuit;
                }
            }
            switch (_currentGamePlayHudState)
            {
                // Hide turns off every control, the speed board, the trip distance, the cloud and
                // the tutorial panel, and closes MyFanni.
                case GamePlayHUDState.Hide:
                    Avatar.Instance.Hide();

                    BrakeButtonGameObject.SetActive(false);
                    StartAccGameObject.SetActive(false);
                    HornButtonGameObject.SetActive(false);
                    GetInDriverButtonGameObject.SetActive(false);
                    HandBrakeButtonGameOject.SetActive(false);
                    GetOutDriverButtonGameObject.SetActive(false);
                    Arrows.SetActive(false);
                    SpeedBoard.SetActive(false);
                    MyFanni.Show(false);
                    TotalDistanceObj.SetActive(false);
                    CloudObj.SetActive(false);
                    // SetBool is only called on an initialized Animator. Every case resets Dance
                    // this way except WaitForGetOutOrGo, which may turn it on.
                    if (GetoOutButtonAnimator.isInitialized)
                    {
                        GetoOutButtonAnimator.SetBool("Dance", false);
                    }
                    Tutorial.SetActive(false);
                   
                    
                    break;

                // The buttons stay visible but cannot be pressed. Each Button is made
                // non-interactable and its EventTrigger is disabled as well, because an
                // EventTrigger receives pointer events regardless of Button.interactable. The
                // get-out button object is neither shown nor hidden here, so it keeps the
                // visibility the previous state left it with.
                case GamePlayHUDState.ShowedDontTouchable:
                    Avatar.Instance.Hide();

                    GetInDriverButtonGameObject.SetActive(false);
                    BrakeButtonGameObject.SetActive(true);
                    StartAccGameObject.SetActive(true);
                    HornButtonGameObject.SetActive(true);
                    HandBrakeButtonGameOject.SetActive(true);



                    BrakeButton.interactable = false;
                    BrakButtonEvent.enabled = false;
                    StartAccButton.interactable = false;
                    StartAccButtonEventTrigger.enabled = false;
                    HornButton.interactable = false;
                    HornButtonEventTrigger.enabled = false;
                    HandBrakeButton.interactable = false;
                    HandBrakeButtonEventTrigger.enabled = false;
                    GetOutDriverButton.interactable = false;
                    GetOutDriverButtonEventTrigger.enabled = false;
                    Arrows.SetActive(false);
                    SpeedBoard.SetActive(true);
                    MyFanni.Show(false);
                    TotalDistanceObj.SetActive(true);
                    CloudObj.SetActive(false);
                    if (GetoOutButtonAnimator.isInitialized)
                    {
                        GetoOutButtonAnimator.SetBool("Dance", false);
                    }
                    Tutorial.SetActive(false);
                    break;

                // After a stop, only the gas control is shown and the get-out button is made
                // usable. Its visibility is again left as it was. This is the only state that
                // shows the cloud.
                case GamePlayHUDState.WaitForGetOutOrGo:
                    Avatar.Instance.Hide();

                    GetInDriverButtonGameObject.SetActive(false);
                    BrakeButtonGameObject.SetActive(false);
                    StartAccGameObject.SetActive(true);
                    HornButtonGameObject.SetActive(false);
                    HandBrakeButtonGameOject.SetActive(false);

                    StartAccButton.interactable = true;
                    StartAccButtonEventTrigger.enabled = true;
                    GetOutDriverButton.interactable = true;
                    GetOutDriverButtonEventTrigger.enabled = true;
                    Arrows.SetActive(false);
                    SpeedBoard.SetActive(true);
                    MyFanni.Show(false);
                    TotalDistanceObj.SetActive(true);
                    CloudObj.SetActive(true);
                    // The get-out button dances only when the GetOutDriver item is purchased.
                    // Otherwise Dance keeps its previous value.
                    if (DataBase.Instance.GetOutDriver.Purchased && GetoOutButtonAnimator.isInitialized)
                    {
                        GetoOutButtonAnimator.SetBool("Dance", true);
                    }
                    
                    Tutorial.SetActive(false);
                    break;

                case GamePlayHUDState.DriverOut:
                    Avatar.Instance.Hide();
                    GetInDriverButtonGameObject.SetActive(true);
                    BrakeButtonGameObject.SetActive(false);
                    StartAccGameObject.SetActive(false);
                    HornButtonGameObject.SetActive(false);
                    HandBrakeButtonGameOject.SetActive(false);
                    GetOutDriverButtonGameObject.SetActive(false);
                    Arrows.SetActive(true);
                    SpeedBoard.SetActive(false);
                    MyFanni.Show(false);
                    TotalDistanceObj.SetActive(false);
                    CloudObj.SetActive(false);
                    if (GetoOutButtonAnimator.isInitialized)
                    {
                        GetoOutButtonAnimator.SetBool("Dance", false);
                    }
                    Tutorial.SetActive(false);
                    break;


                // Start is the only case that leaves the Avatar as it is. It also opens MyFanni
                // and sets the gas label to its start text.
                case GamePlayHUDState.Start:
                    GetInDriverButtonGameObject.SetActive(false);
                    BrakeButtonGameObject.SetActive(false);
                    StartAccGameObject.SetActive(true);
                    HornButtonGameObject.SetActive(false);
                    HandBrakeButtonGameOject.SetActive(false);
                    GetOutDriverButtonGameObject.SetActive(false);


                    GasAccText.text = "ﺕﺭﺎﺘﺳﺍ ";

                    StartAccButton.interactable = true;
                    StartAccButtonEventTrigger.enabled = true;

                    Arrows.SetActive(false);
                    SpeedBoard.SetActive(false);
                    MyFanni.Show(true);
                    TotalDistanceObj.SetActive(false);
                    CloudObj.SetActive(false);
                    if (GetoOutButtonAnimator.isInitialized)
                    {
                        GetoOutButtonAnimator.SetBool("Dance", false);
                    }

                    // The first-run tutorial panel appears only when the car has covered exactly
                    // zero distance and CoreManager's tutorial object is not already active, so
                    // the two never show together.
                    if (CarControler.Instance.TotalDistance == 0 && !CoreManager.Instance.MyTutorialClass.MyGameObject.activeSelf)
                    {
                        Tutorial.SetActive(true);
                    }
                    else
                    {
                        Tutorial.SetActive(false);
                    }


                    break;


                // Normal driving shows and unlocks every driving control and puts back the gas
                // label text that Start replaced.
                case GamePlayHUDState.Normal:
                    Avatar.Instance.Hide();

                    BrakeButtonGameObject.SetActive(true);
                    GetInDriverButtonGameObject.SetActive(false);
                    StartAccGameObject.SetActive(true);
                    HornButtonGameObject.SetActive(true);
                    HandBrakeButtonGameOject.SetActive(true);
                    GetOutDriverButtonGameObject.SetActive(true);

                    GasAccText.text = "ﺯﺎﮔ";

                    BrakeButton.interactable = true;
                    StartAccButton.interactable = true;
                    HornButton.interactable = true;
                    HandBrakeButton.interactable = true;
                    GetOutDriverButton.interactable = true;


                    Arrows.SetActive(false);

                    BrakButtonEvent.enabled = true;
                    HandBrakeButtonEventTrigger.enabled = true;
                    StartAccButtonEventTrigger.enabled = true;
                    HornButtonEventTrigger.enabled = true;
                    GetOutDriverButtonEventTrigger.enabled = true;
                    HandBrakeButtonEventTrigger.enabled = true;


                    SpeedBoard.SetActive(true);
                    MyFanni.Show(false);
                    TotalDistanceObj.SetActive(true);
                    CloudObj.SetActive(false);
                    if (GetoOutButtonAnimator.isInitialized)
                    {
                        GetoOutButtonAnimator.SetBool("Dance", false);
                    }
                    Tutorial.SetActive(false);
                    break;

                // In the minigame layout only brake and gas can be pressed. Horn, hand brake and
                // get-out are hidden and their triggers disabled, and the speed board and trip
                // distance are hidden too.
                case GamePlayHUDState.MinigamePersuit:
                   
                    Avatar.Instance.Hide();
                    
                    BrakeButtonGameObject.SetActive(true);
                    GetInDriverButtonGameObject.SetActive(false);
                    StartAccGameObject.SetActive(true);
                    HornButtonGameObject.SetActive(false);
                    HandBrakeButtonGameOject.SetActive(false);
                    GetOutDriverButtonGameObject.SetActive(false);

                    GasAccText.text = "ﺯﺎﮔ";

                    BrakeButton.interactable = true;
                    StartAccButton.interactable = true;
                    HornButton.interactable = false;
                    HandBrakeButton.interactable = false;
                    GetOutDriverButton.interactable = false;


                    Arrows.SetActive(false);

                    BrakButtonEvent.enabled = true;
                    HandBrakeButtonEventTrigger.enabled = false;
                    StartAccButtonEventTrigger.enabled = true;
                    HornButtonEventTrigger.enabled = false;
                    GetOutDriverButtonEventTrigger.enabled = false;
                    HandBrakeButtonEventTrigger.enabled = false;


                    SpeedBoard.SetActive(false);
                    MyFanni.Show(false);
                    TotalDistanceObj.SetActive(false);
                    CloudObj.SetActive(false);
                    if (GetoOutButtonAnimator.isInitialized)
                    {
                        GetoOutButtonAnimator.SetBool("Dance", false);
                    }
                    Tutorial.SetActive(false);
                    break;            

                default:
                    break;
            }
        }
    }
    #endregion


    #region GetOutDriverButtonState



    private GetOutDriverButtonState _currentGetOutDriverButtonState;
    public GetOutDriverButtonState CurrentGetOutDriverButtonState
    {
        get
        {
            return _currentGetOutDriverButtonState;
        }
        set
        {
            _currentGetOutDriverButtonState = value;

            switch (_currentGetOutDriverButtonState)
            {
                case GetOutDriverButtonState.ActiveGetOut:
                    break;

                case GetOutDriverButtonState.ActiveGetIn:
                    break;

                case GetOutDriverButtonState.LockGetOut:
                    break;

                default:
                    break;
            }
        }
    }
    #endregion

    #region HandBrakeButtonState
    private HandBrakeButtonState _currentHandBrakeButtonState = HandBrakeButtonState.Lock;
    public HandBrakeButtonState CurrentHandBrakeButtonState
    {
        get
        {
            return _currentHandBrakeButtonState;
        }
        set
        {
            _currentHandBrakeButtonState = value;

            switch (_currentHandBrakeButtonState)
            {
                case HandBrakeButtonState.Active:
                    break;

                case HandBrakeButtonState.Lock:
                    break;

                default:
                    break;
            }
        }
    }
    #endregion

    #region Brake Button Evet
    /// <summary>
    /// Each forwarder checks for null first, because invoking an event that has no subscribers
    /// throws a NullReferenceException.
    /// </summary>
    public void OnBrakeButtonClick_Down()
    {
        if (OnBrakeButtonDownEvent != null)
        {
            OnBrakeButtonDownEvent();
        }
    }
    public void OnBrakeButtonClick_Up()
    {
        if (OnBrakeButtonUpEvent != null)
        {
            OnBrakeButtonUpEvent();
        }
    }
    #endregion


    #region GetOutDriverButtonState
    
    /// <summary>
    /// Enables the Button component and makes it interactable, except in ShowedDontTouchable. This
    /// way a call in that state does not unlock the button the state has just locked.
    /// </summary>
    public void SetActiveGetOutButton()
    {
        GetOutDriverButton.enabled = true;
        if (CurrentGamePlayHUDState != GamePlayHUDState.ShowedDontTouchable)
            GetOutDriverButton.interactable = true;
    }
    /// <summary>
    /// Only clears interactable. The component stays enabled and its EventTrigger is not touched.
    /// </summary>
    public void SetDeActiveGetOutButton()
    {
        GetOutDriverButton.interactable = false;
    }



    #endregion

    #region Gas Acc Button Click
    public void OnGasAccButtonClick_Down()
    {
        if (OnGasAccButtonDownEvent != null)
        {
            OnGasAccButtonDownEvent();
        }
    }
    public void OnGasAccButtonClick_Up()
    {
        if (OnGasAccButtonUpEvent != null)
        {
            OnGasAccButtonUpEvent();
        }
    }
    #endregion

    #region Horn Button Click
    public void OnHornButtonClick_Down()
    {
        if (OnHornButtonDownEvent != null)
        {
            OnHornButtonDownEvent();
        }
    }
    public void OnHornButtonClick_Up()
    {
        if (OnHornButtonUpEvent != null)
        {
            OnHornButtonUpEvent();
        }
    }
    #endregion

    #region Hand Brake Button
    /// <summary>
    /// Marks the hand brake as held before raising Down, so that a later Up or Cancel is accepted.
    /// </summary>
    public void OnHandBrake_Down()
    {
        HandBrakeHolded = true;

        if (OnHandBrakeButtonDownEvent != null)
        {
            OnHandBrakeButtonDownEvent();
        }
    }

    /// <summary>
    /// Clears the flag and raises Up only if the brake was held. An Up with no Down, or an Up after
    /// a Cancel, raises nothing. Example: Down, Cancel, Up gives one Down event and one Cancel
    /// event.
    /// </summary>
    public void OnHandBrake_Up()
    {
        if (HandBrakeHolded)
            HandBrakeHolded = false;
        else return;

        if (OnHandBrakeUpButtonEvent != null)
        {
            OnHandBrakeUpButtonEvent();
        }
    }

    /// <summary>
    /// Uses the same guard as Up, so a press ends in Up or in Cancel, never both.
    /// </summary>
    public void OnHandBrake_Cancell()
    {
        if (HandBrakeHolded)
            HandBrakeHolded = false;
        else return;

        if (OnHandBrakeCancellButtonEvent != null)
        {
            OnHandBrakeCancellButtonEvent();
        }
    }
    #endregion

    #region Get out Driver Click
    /// <summary>
    /// Uses the same held-flag scheme as the hand brake, with GetOutDriverHolded.
    /// </summary>
    public void OnGetOutDriver_Down()
    {
        GetOutDriverHolded = true;

        if (OnGetOutDriverButtonDownEvent != null)
        {
            OnGetOutDriverButtonDownEvent();
        }
    }
    public void OnGetOutDriver_Up()
    {
        if (GetOutDriverHolded)
            GetOutDriverHolded = false;
        else return;

        if (OnGetOutDrivetButtonUpEvent != null)
        {
            OnGetOutDrivetButtonUpEvent();
        }
    }

    public void OnGetOutDriver_Cancel()
    {
        if (GetOutDriverHolded)
            GetOutDriverHolded = false;
        else return;

        if (OnGetOutDriverCancellButtonEvent != null)
        {
            OnGetOutDriverCancellButtonEvent();
        }
    }

    #endregion

    #region Get In Driver button
    public void OnGetInDriver_Down()
    {
        if (OnGetInDriverButtonDownEvent != null)
        {
            OnGetInDriverButtonDownEvent();
        }
    }
    public void OnGetInDriver_Up()
    {
        if (OnGetInDriverButtonUpEvent != null)
        {
            OnGetInDriverButtonUpEvent();
        }
    }
    #endregion

    #region Left Right Arrow
    public void OnLeftArrow_Down()
    {
        if (OnLeftArrowButtonClickDownEvent != null)
        {
            OnLeftArrowButtonClickDownEvent();
        }
    }

    public void OnLeftArrow_Up()
    {
        if (OnLeftArrowButtonClickUpEvent != null)
        {
            OnLeftArrowButtonClickUpEvent();
        }
    }

    public void OnRightArrow_Down()
    {
        if (OnRightArrowButtonClickDownEvent != null)
        {
            OnRightArrowButtonClickDownEvent();
        }
    }

    public void OnRightArrow_Up()
    {
        if (OnRightArrowButtonClickUpEvent != null)
        {
            OnRightArrowButtonClickUpEvent();
        }
    }
    #endregion


    /// <summary>
    /// Opens the WantGoTutorial sub-dialog through SubDialogSystem. What happens next is decided by
    /// that dialog.
    /// </summary>
    public void OnTutorialClick()
    {
        SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.WantGoTutorial);
    }


    #region Near Driver Fanctions
    /// <summary>
    /// Shows or hides only the get-in button object and changes no state. The next state assignment
    /// overrides it.
    /// </summary>
    public void DriverNearTheCar()
    {
        GetInDriverButtonGameObject.SetActive(true);
    }

    public void DriverNotNearTheCar()
    {
        GetInDriverButtonGameObject.SetActive(false);
    }
    #endregion

    // Use this for initialization
    void Start()
    {
        // Both tutorial overlays start hidden. Then the purchase locks are applied once.
        TutorialBlackPage.SetActive(false);
        ExitTutorial.SetActive(false);
        RefreshLocking();
    }

    /// <summary>
    /// Shows each lock overlay when its item is not purchased and hides it when it is, then asks
    /// MyMirror to refresh its own lock. It is public so callers can run it again whenever the
    /// purchase flags change.
    /// </summary>
    public void RefreshLocking()
    {
        if (DataBase.Instance.GetOutDriver.Purchased)
        {
            GetOutButtoLockGameObject.SetActive(false);
        }
        else
        {
            GetOutButtoLockGameObject.SetActive(true);
        }

        if (DataBase.Instance.HandBrake.Purchased)
        {
            HandBrakeLockGameObject.SetActive(false);
        }
        else
        {
            HandBrakeLockGameObject.SetActive(true);
        }

        MyMirror.RefreshLock();
    }



    /// <summary>
    /// MyFanni is opened only in the Start state and closed in every other state.
    /// </summary>
    public GamePlayRepairPage MyFanni;

    public LeagueAlert MyLeagueAlert;

    public GameObject BrakeButtonGameObject;
    public GameObject StartAccGameObject;
    public GameObject HornButtonGameObject;
    public GameObject MirrorObject;
    public GameObject HandBrakeButtonGameOject;
    public GameObject GetOutDriverButtonGameObject;
    public GameObject GetInDriverButtonGameObject;
    public GameObject HandBrakeLockGameObject;
    public GameObject GetOutButtoLockGameObject;
    public GameObject Arrows;
    public GameObject SpeedBoard;


    public Button BrakeButton;
    public Button StartAccButton;
    public Button HornButton;
    public Button HandBrakeButton;
    public Button GetOutDriverButton;
    public Button GetInDriverButton;

    /// <summary>
    /// Each button is paired with its EventTrigger, and the state setter enables or disables these
    /// triggers together with Button.interactable.
    /// </summary>
    public EventTrigger BrakButtonEvent;
    public EventTrigger StartAccButtonEventTrigger;
    public EventTrigger HornButtonEventTrigger;
    public EventTrigger HandBrakeButtonEventTrigger;
    public EventTrigger GetOutDriverButtonEventTrigger;
    public EventTrigger GetinDriverButton;
    public Text GasAccText;

    
    public GameObject TotalDistanceObj ,  LeagueTotalDistanceObj ;
    public Text TotalDistanceText, LeagueTotalDistanceText;

    public CloudMessage MyCloudMessage;
    public Mirror MyMirror;

    /// <summary>
    /// Set by the matching Down handler and cleared by Up or Cancel. Because the flags are public,
    /// other code that changes them also changes whether the next release raises an event.
    /// </summary>
    public bool HandBrakeHolded = false;
    public bool GetOutDriverHolded = false;


    public GameObject Tutorial;
    public GameObject BrakeTutorial;
    public GameObject StartAccTutorial;
    public GameObject HandBrakeTutorial;
    public GameObject GetOutDriverTutorial;
    public GameObject GetInDriverTutorial;
    public GameObject RepairTutorial;
    public GameObject TutorialBlackPage;
    public GameObject HornTutorial;
    public GameObject PauseButtonTutorial;
    public GameObject ExitTutorial;
    public Animator GetoOutButtonAnimator;

    [Header("Radio Voice")]
    public Animator MyRadioImageAnimator;
    /// <summary>
    /// The radio image is shown and hidden only through the animator's Show bool.
    /// </summary>
    public void ShowRadioVector()
    {
        MyRadioImageAnimator.SetBool("Show", true);
    }

    public void HideRadioVector()
    {
        MyRadioImageAnimator.SetBool("Show", false);
    }

    public Image GetOutImage;

    public Color ActiveColor;
    public Color DeactiveColor;

    public GameObject CloudObj;

	// Update is called once per frame
    void Update()
    {
        // Rebuilt every frame. The trip distance is rounded with Mathf.RoundToInt and formatted by
        // MathHelper.GetStringWithComma after a fixed prefix.
        TotalDistanceText.text = "ﺮﺘﻣ " + MathHelper.GetStringWithComma(Mathf.RoundToInt(CarControler.Instance.TotalDistance));
        // The league text adds the league's starting score to TotalDistance or to
        // TotalDistanceOverSpeed, depending on the alert state. In any other state it keeps its
        // last text. Example: StartBaseLeagueScore 1200 and TotalDistance 345.6 give
        // RoundToInt(1545.6) = 1546.
        if(CoreManager.Instance.CurrentLeagueAlertState == CoreManager.LeagueAlertsState.TotalDistance)
        LeagueTotalDistanceText.text = "ﺮﺘﻣ " + MathHelper.GetStringWithComma(Mathf.RoundToInt(CoreManager.Instance.StartBaseLeagueScore  + CarControler.Instance.TotalDistance));
        else if (CoreManager.Instance.CurrentLeagueAlertState == CoreManager.LeagueAlertsState.TotalDistanceWithSpeed)
            LeagueTotalDistanceText.text = "ﺮﺘﻣ " + MathHelper.GetStringWithComma(Mathf.RoundToInt(CoreManager.Instance.StartBaseLeagueScore  + CarControler.Instance.TotalDistanceOverSpeed));

    }
}
