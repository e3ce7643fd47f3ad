/*
 * Drives a scripted driving tutorial as a state machine held in CurrentState. Active subscribes to
 * car-state, gas, brake and swipe events and puts the car into tutorial mode. Each handler
 * switches on CurrentState and acts only in the states where that input matters, while Update
 * polls car position, car state, speed and the passenger to advance the steps that end on a game
 * condition. Timed steps are chained with Invoke, and hint steps freeze play so it resumes only
 * when the player performs the shown action.
 */
using System;
using UnityEngine;
using RTLService;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialClass:MonoBehaviour
{
    /// <summary>
    /// Steps in the order the tutorial passes through them. A Wait state is a stretch of running
    /// play between two hint steps; it ends by a timer, by the car's position, speed or state, or
    /// by a public method such as ExitPlanActived.
    /// </summary>
    public enum State
    {
        WellCome,
        Start,
        WaitAcc,
        Acc,
        WaitChangeLine,
        ChangeLine,
        WaitForPassengerArea,
        Brake,
        PassengerEntering,
        WaitForWantToExitPassenger,
        PassengerWantExit,
        ExitBraking,
        WaitForEndGame,
        EndGame
    }

    /// <summary>
    /// The single record of progress: every handler and Update branch reads it, so assigning it
    /// both advances the tutorial and stops the previous step's handler from acting again.
    /// </summary>
    public State CurrentState;

    public GameObject MyGameObject;
    /// <summary>
    /// Muted and unmuted together with the time scale by StopTime and PlayTime, as CameraAnimator
    /// is disabled and enabled.
    /// </summary>
    public AudioSource MyAudioSource;
    public Animator CameraAnimator;

    /// <summary>
    /// Each hint is shown when its step freezes play and hidden when the matching input arrives;
    /// BrakeHold is the extra prompt shown when the brake is released during a braking step.
    /// </summary>
    [Header("Hints")]
    public GameObject StartingHint;
    public GameObject AccHint;
    public GameObject ChangeLineHint;
    public GameObject BrakeHint;
    public GameObject MirrorHint;
    public GameObject ChangeLineHint2;
    public GameObject BrakeHint2;
    public GameObject BrakeHold;
    public GameObject KilometerBoardObj;
    /// <summary>
    /// Confirmation shown by ShowTick after each completed step, with its label written to
    /// TickText.
    /// </summary>
    public GameObject Tick;
    public Text TickText;

   
    /// <summary>
    /// Passed once to CarControler.ActiveTutorialMode. MinSpeed is also subtracted from
    /// CreatePassengerPosZ to get the z where braking starts: 300 - 5 - 0.1 = 294.9 with the
    /// defaults.
    /// </summary>
    public float MinSpeed=5f;
    public float MaxSpeed = 16f;
    public float ReduceBrake = 10f;
    public int CarStartingTime=4;
    /// <summary>
    /// z where the tutorial passenger is placed, and the base of the braking threshold in Update.
    /// </summary>
    public float CreatePassengerPosZ = 300f;
    /// <summary>
    /// Delays in seconds for Invoke. Invoke runs on scaled time, so these count down only while
    /// Time.timeScale is nonzero.
    /// </summary>
    public int TimeToAcc = 3;
    public int TimeToWaitChangeLine = 4;
    public int TimeToFirstChangeLine = 3;
    public int HintMirrorTime=3;
    public float TripLength = 50f;
    public float EndGameTime=3f;

    /// <summary>
    /// Created in GotoStartingState and read in Update for boarding and drop-off, so those states
    /// rely on GotoStartingState having run.
    /// </summary>
    private Passenger MyPassenger;

    private bool passengerEntering = false;

    /// <summary>
    /// Set once EndGame is scheduled. The state stays WaitForEndGame until the invoked EndGame
    /// runs, and Update would otherwise schedule it again every frame.
    /// </summary>
    private bool end=false;

    /// <summary>
    /// Entry point. Subscribes all input handlers before ActiveWellcome so the state switches
    /// receive events from the first step. Leaves only the HUD's exit button among its tutorial
    /// panels, and stops quest counting until EndGame turns it back on.
    /// </summary>
    public void Active()
    {
        MyGameObject.SetActive(true);
        CoreManager.Instance.MyGamePlayHUD.Tutorial.SetActive(false);
        CarControler.Instance.OnChangeCarState += Instance_OnChangeCarState;
        CoreManager.Instance.MyEnvironmentAdmin.ActiveDontMakeEnvironmentObject();
        CoreManager.Instance.MyGamePlayHUD.OnBrakeButtonDownEvent += MyGamePlayHUD_OnBrakeButtonDownEvent;
        CoreManager.Instance.MyGamePlayHUD.OnBrakeButtonUpEvent += MyGamePlayHUD_OnBrakeButtonUpEvent; 
        CoreManager.Instance.MyGamePlayHUD.OnGasAccButtonDownEvent += MyGamePlayHUD_OnGasAccButtonDownEvent;
        CoreManager.Instance.MyGamePlayHUD.OnGasAccButtonUpEvent += MyGamePlayHUD_OnGasAccButtonUpEvent;
        CoreManager.Instance.MySwipeSystem.OnSwipe += MySwipeSystem_OnSwipe;
        CarControler.Instance.ActiveTutorialMode(CarStartingTime,MinSpeed,ReduceBrake, MaxSpeed);
        CoreManager.Instance.MyGamePlayHUD.BrakeTutorial.SetActive(false);
        CoreManager.Instance.MyGamePlayHUD.GetInDriverTutorial.SetActive(false);
        CoreManager.Instance.MyGamePlayHUD.GetOutDriverTutorial.SetActive(false);
        CoreManager.Instance.MyGamePlayHUD.HandBrakeTutorial.SetActive(false);
        CoreManager.Instance.MyGamePlayHUD.RepairTutorial.SetActive(false);
        CoreManager.Instance.MyGamePlayHUD.StartAccTutorial.SetActive(false);
        CoreManager.Instance.MyGamePlayHUD.HornTutorial.SetActive(false);
        CoreManager.Instance.MyGamePlayHUD.PauseButtonTutorial.SetActive(false);
        CoreManager.Instance.MyGamePlayHUD.ExitTutorial.SetActive(true);
        Avatar.Instance.Hide();
        QuestManager.Instance.IsCounting = false;
        ActiveWellcome();
    }

    /// <summary>
    /// The callback ignores the dialog's answer, so any way of closing the welcome message leads to
    /// GotoStartingState.
    /// </summary>
    public void ActiveWellcome()
    {
        CurrentState = State.WellCome;
        CoreManager.Instance.MyGamePlayHUD.BrakeTutorial.SetActive(false);
        CoreManager.Instance.MyGamePlayHUD.GetInDriverTutorial.SetActive(false);
        CoreManager.Instance.MyGamePlayHUD.GetOutDriverTutorial.SetActive(false);
        CoreManager.Instance.MyGamePlayHUD.HandBrakeTutorial.SetActive(false);
        CoreManager.Instance.MyGamePlayHUD.RepairTutorial.SetActive(false);
        CoreManager.Instance.MyGamePlayHUD.StartAccTutorial.SetActive(false);
        ShowMessage("به آموزش تاکسیدو خوش آمدید.", (positive) =>
        {
            GotoStartingState();
        });
    }

    /// <summary>
    /// Places the passenger object at CreatePassengerPosZ and keeps its Passenger component, then
    /// overlays the black page and starting hint without stopping time. Instance_OnChangeCarState
    /// ends this step when the car reports Idle.
    /// </summary>
    public void GotoStartingState()
    {
        MyPassenger = CoreManager.Instance.MyEnvironmentAdmin.PassnegerDetail.Maker.PutEnvironmentObject(1, CreatePassengerPosZ).GetComponent<Passenger>();
        MyPassenger.DeactiveShipmentBaseForTutorial();
        CurrentState = State.Start;
        CoreManager.Instance.MyGamePlayHUD.BrakeTutorial.SetActive(false);
        CoreManager.Instance.MyGamePlayHUD.GetInDriverTutorial.SetActive(false);
        CoreManager.Instance.MyGamePlayHUD.GetOutDriverTutorial.SetActive(false);
        CoreManager.Instance.MyGamePlayHUD.HandBrakeTutorial.SetActive(false);
        CoreManager.Instance.MyGamePlayHUD.RepairTutorial.SetActive(false);
        CoreManager.Instance.MyGamePlayHUD.StartAccTutorial.SetActive(true);
        ShowBlackPage();
        StartingHint.SetActive(true);
        
    }

    /// <summary>
    /// Runs TimeToAcc seconds after the start. It sets timeScale to 0 directly, so the Invoke below
    /// waits until the gas handler calls PlayTime. With the default 4, the player must hold gas for
    /// 4 seconds of game time, and each release pauses the count.
    /// </summary>
    public void GoToAcc()
    {
        CurrentState = State.Acc;
        Time.timeScale = 0;
        CoreManager.Instance.MyGamePlayHUD.BrakeTutorial.SetActive(false);
        CoreManager.Instance.MyGamePlayHUD.GetInDriverTutorial.SetActive(false);
        CoreManager.Instance.MyGamePlayHUD.GetOutDriverTutorial.SetActive(false);
        CoreManager.Instance.MyGamePlayHUD.HandBrakeTutorial.SetActive(false);
        CoreManager.Instance.MyGamePlayHUD.RepairTutorial.SetActive(false);
        CoreManager.Instance.MyGamePlayHUD.StartAccTutorial.SetActive(true);
        ShowBlackPage();
        AccHint.SetActive(true);
        Invoke("GoToWaitChangeLine", TimeToWaitChangeLine);
    }

    /// <summary>
    /// Ends the acceleration step: turns acceleration off, shows the tick, and after
    /// TimeToFirstChangeLine seconds of running play shows the lane-change hint.
    /// </summary>
    public void GoToWaitChangeLine()
    {
        CarControler.Instance.AccelerationOff();
        CurrentState = State.WaitChangeLine;
        CoreManager.Instance.MyGamePlayHUD.StartAccTutorial.SetActive(false);
        ShowTick("گاز دادن");
        Invoke("GoToFirstChangeLine", TimeToFirstChangeLine);
    }

    /// <summary>
    /// Freezes play with the lane-change hint; only a swipe in MySwipeSystem_OnSwipe resumes it.
    /// </summary>
    public void GoToFirstChangeLine()
    {
        CurrentState = State.ChangeLine;
        ShowBlackPage();
        ChangeLineHint.SetActive(true);
        StopTime();
    }

    /// <summary>
    /// Resumes the approach to the passenger; Update now watches the car's z to start braking.
    /// </summary>
    public void GotoWaitPassengerArea()
    {
        ShowTick("لاین عوض کردن");
        HideBlackPage();
        ChangeLineHint.SetActive(false);
        CurrentState = State.WaitForPassengerArea;
    }

    /// <summary>
    /// Called once from Update because it leaves WaitForPassengerArea. Play then runs only while
    /// the brake is held, and Update leaves this step when the car state becomes PassengerEntering.
    /// </summary>
    public void GotoBraking()
    {
        CurrentState = State.Brake;
        ShowBlackPage();
        BrakeHint.SetActive(true);
        StopTime();
        CoreManager.Instance.MyGamePlayHUD.BrakeTutorial.SetActive(true);
    }

    /// <summary>
    /// Replaces the kilometer board with the mirror hint for HintMirrorTime seconds. HideHintMirror
    /// undoes both and closes the mirror that Update opened.
    /// </summary>
    public void ShowHintMirror()
    {
        MirrorHint.SetActive(true);
        KilometerBoardObj.SetActive(false);
        Invoke("HideHintMirror", HintMirrorTime);
    }

    public void HideHintMirror()
    {
        MirrorHint.SetActive(false);
        KilometerBoardObj.SetActive(true);
        CoreManager.Instance.MyGamePlayHUD.MyMirror.MyAnimator.SetBool("Full", false);
    }

    /// <summary>
    /// Starts the exit step by freezing play with the second lane-change hint, which only a left
    /// swipe clears.
    /// </summary>
    public void ExitPlanActived()
    {
        CurrentState = State.PassengerWantExit;
        ShowBlackPage();
        ChangeLineHint2.SetActive(true);
        StopTime();
    }

    /// <summary>
    /// Invoked 2 seconds after the exit swipe. Like GotoBraking, it lets play run only while the
    /// brake is held, but Update ends it when the car's speed reaches 0 rather than on a car state.
    /// </summary>
    public void ExitBraking()
    {
        BrakeHint2.SetActive(true);
        ShowBlackPage();
        StopTime();
        CoreManager.Instance.MyGamePlayHUD.BrakeTutorial.SetActive(true);
        CurrentState = State.ExitBraking;
    }

    /// <summary>
    /// Turns quest counting back on and shows the closing dialog; whatever the answer, its callback
    /// loads the map scene.
    /// </summary>
    public void EndGame()
    {
        QuestManager.Instance.IsCounting = true;
        CurrentState = State.EndGame;
        string mm = RTL.GetText("همرو یاد گرفتی. مسافر کشی خوش بگذره.", RTL.NumberFormat.English);
        SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.CustomMessage, mm, string.Empty, (positive) =>
        {
            SceneLoader.Instance.Load(Scenes.Map);
        });
    }

    /// <summary>
    /// Only the Start case acts: the car reporting Idle ends the starting step. Both enums are
    /// compared through int casts.
    /// </summary>
    private void Instance_OnChangeCarState(CarState obj)
    {
        switch (CurrentState)
        {
            case State.WellCome:

                break;

            case State.Start:
               
                if ((int)obj == (int)CarState.Idle)
                {
                    CurrentState = State.WaitAcc;
                    HideBlackPage();
                    StartingHint.SetActive(false);
                    CoreManager.Instance.MyGamePlayHUD.StartAccTutorial.SetActive(false);
                    ShowTick("استارت زدن");
                    // The state is already WaitAcc, so later Idle reports do not schedule GoToAcc
                    // a second time.
                    Invoke("GoToAcc", TimeToAcc);
                }

                break;

            case State.Acc:

                
                break;

            case State.ChangeLine:

                
                break;

            case State.WaitForPassengerArea:


                break;

            case State.Brake:

                
                break;

            case State.PassengerEntering:

                
                break;

            case State.WaitForWantToExitPassenger:
                break;

            case State.PassengerWantExit:

               
                break;

            case State.ExitBraking:

               
                break;


            case State.EndGame:

                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Passes the text through RTL.GetText with English digits before showing it, and forwards the
    /// dialog's bool to the caller's callback.
    /// </summary>
    public void ShowMessage(string message,Action<bool> positive)
    {
        string mm = RTL.GetText(message, RTL.NumberFormat.English);
        SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.CustomMessage, mm, string.Empty, (positiveC) =>
        {
            positive(positiveC);
        });
    }

    /// <summary>
    /// Swipes matter only in the two lane-change steps. Each accepted swipe resumes play and moves
    /// the car with OnChangeLineClick.
    /// </summary>
    private void MySwipeSystem_OnSwipe(SwipeX s)
    {
        switch (CurrentState)
        {
            case State.WellCome:

               
                break;

            case State.Start:


                break;

            case State.WaitAcc:

                break;

            case State.Acc:
               
                break;

            case State.WaitChangeLine:
              

                break;


            case State.ChangeLine:

                // Accepts only the swipe whose enum value is 0, and moves the car with argument 1.
                if ((int)s == 0)
                {
                    PlayTime();
                    CarControler.Instance.OnChangeLineClick(1);
                    GotoWaitPassengerArea();
                }
                break;

            case State.WaitForPassengerArea:

                break;

            case State.Brake:

                
                break;

            case State.PassengerEntering:

                
                break;

            case State.WaitForWantToExitPassenger:
                break;

            case State.PassengerWantExit:

                // The hint is hidden, but the state is not changed here; the step is left only
                // when ExitBraking runs 2 seconds later.
                if (s == SwipeX.Left)
                {
                    PlayTime();
                    CarControler.Instance.OnChangeLineClick(2);
                    HideBlackPage();
                    ChangeLineHint2.SetActive(false);
                    Invoke("ExitBraking", 2);
                }

                break;

            case State.ExitBraking:
               

                break;

            case State.EndGame:

                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Gas down resumes the frozen acceleration step and hides its hint; in Start it only clears
    /// the overlay.
    /// </summary>
    private void MyGamePlayHUD_OnGasAccButtonDownEvent()
    {
        switch (CurrentState)
        {
            case State.WellCome:

                break;

            case State.Start:

                StartingHint.SetActive(false);
                HideBlackPage();
                break;

            case State.Acc:

                PlayTime();
                AccHint.SetActive(false);
                HideBlackPage();
                break;

            case State.ChangeLine:

                break;

            case State.WaitForPassengerArea:

                break;

            case State.Brake:

                break;

            case State.PassengerEntering:

                break;

            case State.WaitForWantToExitPassenger:
                break;

            case State.PassengerWantExit:
                break;

            case State.ExitBraking:
                break;

            case State.EndGame:

                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Mirrors the gas-down handler. In Acc, releasing gas freezes play again, which also pauses
    /// the pending GoToWaitChangeLine Invoke.
    /// </summary>
    private void MyGamePlayHUD_OnGasAccButtonUpEvent()
    {
        switch (CurrentState)
        {
            case State.WellCome:

              
                break;

            case State.Start:

                StartingHint.SetActive(true);
                ShowBlackPage();
                break;

            case State.Acc:

                StopTime();
                ShowBlackPage();
                AccHint.SetActive(true);
                break;

            case State.ChangeLine:

              
                break;

            case State.WaitForPassengerArea:

                break;

            case State.Brake:

                

                break;

            case State.PassengerEntering:

                

                break;

            case State.WaitForWantToExitPassenger:
                break;

            case State.PassengerWantExit:
               

                break;

            case State.ExitBraking:
               

                break;

            case State.EndGame:

                break;

            default:
                break;
        }
    }

    /// <summary>
    /// In both braking steps, pressing the brake hides the hints and resumes play. The brake-up
    /// handler freezes play again, so the car only moves, and slows, while the brake is held.
    /// </summary>
    private void MyGamePlayHUD_OnBrakeButtonDownEvent()
    {
        switch (CurrentState)
        {
            case State.WellCome:

                break;

            case State.Start:

                break;

            case State.WaitAcc:
                break;

            case State.Acc:

                break;

            case State.WaitChangeLine:

                break;

            case State.ChangeLine:

                break;

            case State.WaitForPassengerArea:

                break;

            case State.Brake:

                HideBlackPage();
                BrakeHint.SetActive(false);
                BrakeHold.SetActive(false);
                PlayTime();
                break;

            case State.PassengerEntering:

                break;

            case State.WaitForWantToExitPassenger:
                break;

            case State.PassengerWantExit:
                break;

            case State.ExitBraking:

                HideBlackPage();
                BrakeHint2.SetActive(false);
                BrakeHold.SetActive(false);
                PlayTime();
                break;

            case State.EndGame:

                break;

            default:
                break;
        }
    }

    private void MyGamePlayHUD_OnBrakeButtonUpEvent()
    {
        switch (CurrentState)
        {
            case State.WellCome:

                break;

            case State.Start:

                break;

            case State.WaitAcc:

                break;

            case State.Acc:

                break;

            case State.WaitChangeLine:

                break;

            case State.ChangeLine:

                break;

            case State.WaitForPassengerArea:

                break;

            case State.Brake:
                ShowBlackPage();
                BrakeHold.SetActive(true);
                StopTime();


                break;

            case State.PassengerEntering:

                break;

            case State.WaitForWantToExitPassenger:
                break;

            case State.PassengerWantExit:
                break;

            case State.ExitBraking:
                ShowBlackPage();
                BrakeHold.SetActive(true);
                StopTime();
              
                break;

            case State.EndGame:

                break;

            default:
                break;
        }
    }

    /// <summary>
    /// StopTime and PlayTime always change time scale, camera animation and audio together.
    /// timeScale 0 does not silence audio, so the audio is muted alongside it.
    /// </summary>
    public void StopTime()
    {
        Time.timeScale = 0;
        CameraAnimator.enabled = false;
        MyAudioSource.mute = true;
    }

    public void PlayTime()
    {
        Time.timeScale = 1;
        CameraAnimator.enabled = true;
        MyAudioSource.mute = false;
    }

    public void ShowBlackPage()
    {
        CoreManager.Instance.MyGamePlayHUD.TutorialBlackPage.SetActive(true);
    }
    public void HideBlackPage()
    {
        CoreManager.Instance.MyGamePlayHUD.TutorialBlackPage.SetActive(false);
    }

    /// <summary>
    /// Freezes time before asking whether to leave. The dialog gets no callback, so resuming or
    /// leaving is handled by the dialog system.
    /// </summary>
    public void OnExitClick()
    {
        Time.timeScale = 0;
        SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.WantExitTutorial, string.Empty, string.Empty, null);
    }

    /// <summary>
    /// Turning an active tick off before turning it on again makes every call re-enable it from an
    /// inactive state. Anything it runs on enable therefore restarts, even while the previous tick
    /// is still showing.
    /// </summary>
    public void ShowTick(string text)
    {
        if (Tick.activeSelf)
        {
            Tick.SetActive(false);
        }
        TickText.text = RTL.GetText(text, RTL.NumberFormat.English);
        Tick.SetActive(true);
    
    }

    /// <summary>
    /// Polls the states that end on a game condition rather than an input.
    /// </summary>
    private void Update()
    {
        switch (CurrentState)
        {
            case State.WellCome:
                break;
            case State.Start:
                break;
            case State.WaitAcc:
                break;
            case State.Acc:
                break;
            case State.WaitChangeLine:
                break;
            case State.ChangeLine:
                break;
            case State.WaitForPassengerArea:

               
                // Fires once z exceeds CreatePassengerPosZ - MinSpeed - 0.1, which is 294.9 with
                // the defaults.
                if (CarControler.Instance.CarTransform.position.z > (CreatePassengerPosZ - MinSpeed) - 0.1f)
                {
                   
                        GotoBraking();
                }
                    break;

            case State.Brake:

                // The car reporting PassengerEntering ends the braking step, and the brake
                // handlers no longer act in the new state.
                if ((int)CarControler.Instance.CurrentCarState == (int)CarState.PassengerEntering)
                {
                    CoreManager.Instance.MyGamePlayHUD.BrakeTutorial.SetActive(false);
                    HideBlackPage();
                    BrakeHint.SetActive(false);
                    CurrentState = State.PassengerEntering;
                }

                break;

            case State.PassengerEntering:

                // When the car is Idle again the passenger is aboard: the mirror opens, its hint
                // follows 0.75 s later, and the passenger receives TripLength.
                if ((int)CarControler.Instance.CurrentCarState == (int)CarState.Idle)
                {
                    CoreManager.Instance.MyGamePlayHUD.MyMirror.MyAnimator.SetBool("Full", true);
                    Invoke("ShowHintMirror",0.75f);
                    ShowTick("سوار کردن مسافر");
                    MyPassenger.TripLength = TripLength;
                    CurrentState = State.WaitForWantToExitPassenger;
                }

                break;

            case State.WaitForWantToExitPassenger:
               
                break;

            case State.PassengerWantExit:

                break;

            case State.ExitBraking:

                // Compared with exactly 0, so the step waits until the car has fully stopped.
                if(CarControler.Instance.Speed == 0)
                {
                    CoreManager.Instance.MyGamePlayHUD.BrakeTutorial.SetActive(false);
                    
                    HideBlackPage();
                    PlayTime();
                    CurrentState = State.WaitForEndGame;
                }

                break;

            case State.WaitForEndGame:

                // Waits for the passenger state whose int value is 0, then calls BrakeOff and
                // schedules EndGame.
                if ((int)MyPassenger.CurrentPassenger == 0 && !end) 
                {
                    end = true;
                    CarControler.Instance.BrakeOff();
                    ShowTick("پیاده کردن مسافر");
                    Invoke("EndGame", EndGameTime);
                }


                break;

            case State.EndGame:
                break;
            default:

               


                break;
        }
    }
}
