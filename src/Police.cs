/*
 * A pooled roadside police car that stands still until the player commits an offence near it, then
 * chases and stops the player. CoreManager's abuse event sets CanDetect, and Update waits for the
 * player to drive past before WaitForDetecting switches to Detecting after two seconds with the
 * siren on. While Detecting it drives forward and steers into PlayerLineCatch. Once it closes to
 * within DistancePlayerGereftan of the player, or the player sits at zero speed for a second,
 * SetStateToGereftan moves it beside the player and PlayerWasted ends the run. Activate subscribes
 * to CoreManager events and Deactive removes them, so the two calls must stay paired.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Police : EnvironmentObject {

    /// <summary>
    /// The player counts as near when its z exceeds this car's z minus this value, e.g. police at
    /// 100 and player at 75 gives 75 &gt; 70.
    /// </summary>
    public float DetectingPlayerDistance = 30; //Main Detecting Police
    public PoliceCarState CurrentPoliceCar;
    
    

    [Header("Car Detail")]
    public bool Live;
    /// <summary>
    /// Police Speed.
    /// </summary>
    public float Speed;
    /// <summary>
    /// The gap behind the player's z at which the chase ends and the catch begins.
    /// </summary>
    public float DistancePlayerGereftan;
    /// <summary>
    /// Line for catch by car.
    /// </summary>
    public int PlayerLineCatch;
    public Animator MyAnimator;

    [Header("Points")]
    public Transform LeftRaycastPoint;
    public Transform RightRaycastPoint;
    public Transform CenterRaycastPoint;

    [Header("Detect Details")]
    public float DistanceDetect;
    

    /// <summary>
    /// Seconds spent in Detecting after which CanDeactive lets the pool reclaim this car.
    /// </summary>
    public int TimeToNaresidanRemove = 15;
    public bool CanDetect = false;
    /// <summary>
    /// Time.time when Detecting began; CanDeactive measures the timeout from it.
    /// </summary>
    float TimeGoingToWasted = 0;
    bool PlayedPlayerVoices = false;


    [Header("Audios")]
    public AudioManager.AudioPart MyAudio;
    public AudioSource SirenAlarm;

    private Vector3 positionCatch;

    private bool ShowedEOI;

    /// <summary>
    /// False from the offence until the chase starts, so CanDeactive refuses recycling while a
    /// detection is pending.
    /// </summary>
    public bool canDeactive2 = true;
    public bool CanDeactive2 { get { return canDeactive2; } set { canDeactive2 = value; } }

    /// <summary>
    /// Pooled objects are reused, so every per-run flag is reset here before subscribing to
    /// CoreManager events.
    /// </summary>
    public override void Activate(int lineNumber, float z, LineManager linemanager)
    {
        ShowedEOI = false;

        TimeGoingToWasted = 0;
        
        Live = true;

        PlayedPlayerVoices = false;
        DialogsPlayed = false;
        CanDetect = false;
        CanDeactive2 = true;

        this.playerZeroSpeedCoroutine = false;

        if (CoreManager.Instance)
        {
            CoreManager.Instance.OnPlayerAbusedPoliceEvent += Instance_OnPlayerAbusedPoliceEvent;
            CoreManager.Instance.OnCarCrashed += Instance_OnCarCrashed;
        }

        base.Activate(lineNumber, z, linemanager);
    }

    public override void Interact()
    {
        
    }

    public void OnEnable()
    {
        

    }

    /// <summary>
    /// Only a car that is chasing is handed to EnvironmentAdmin when the player crashes; standing
    /// or catching cars stay.
    /// </summary>
    private void Instance_OnCarCrashed()
    {
        if(CurrentPoliceCar == PoliceCarState.Detecting)
            EnvironmentAdmin.Instance.DeactiveEnvirnmentObject(this);
    }

    public override void Deactive()
    {
        if (CoreManager.Instance)
        {
            CoreManager.Instance.OnPlayerAbusedPoliceEvent -= Instance_OnPlayerAbusedPoliceEvent;
            CoreManager.Instance.OnCarCrashed -= Instance_OnCarCrashed;
        }
        

        // Checked before the state is reset to Stand below; once reset, the escape fine could
        // never apply.
        if (CurrentPoliceCar == PoliceCarState.Detecting)
        {
            MulctManager.Instance.PlayerAbused(Abuse.EscapeFromPolice);
        }

        SirenAlarm.Stop();

        if(CoreManager.Instance)
            CoreManager.Instance.DeactiveVisualPolice();

        CurrentPoliceCar = PoliceCarState.Stand;

        base.Deactive();
    }

    /// <summary>
    /// Only a standing car reacts, and only when the player is within DetectingPlayerDistance
    /// behind it or already ahead.
    /// </summary>
    private void Instance_OnPlayerAbusedPoliceEvent(Abuse a)
    {
        if(CurrentPoliceCar ==PoliceCarState.Stand)
        {
            if (CarControler.Instance.CarTransform.position.z > MyTransform.position.z - DetectingPlayerDistance)
            {
                CanDetect = true;
                CanDeactive2 = false;
            }
        }  
    }


    

    public void PlayerBadMove()
    {

    }

    public void SetStateToGereftan()
    {
        CurrentPoliceCar = PoliceCarState.Gereftan;
        QuestManager.Instance.GereftanPolice();
        if(MyLineManager.CurrentLine == 0)
        {
            this.MyTransform.position = new Vector3(MyLineManager.MyLine[1].X, MyTransform.position.y, MyTransform.position.z);
        }else if(MyLineManager.CurrentLine == 1)
        {
            this.MyTransform.position = new Vector3(MyLineManager.MyLine[0].X, MyTransform.position.y, MyTransform.position.z);
        }else if(MyLineManager.CurrentLine == 2)
        {
            this.MyTransform.position = new Vector3(MyLineManager.MyLine[1].X, MyTransform.position.y, MyTransform.position.z);
        }else
        {
            this.MyTransform.position = new Vector3(MyLineManager.MyLine[2].X, MyTransform.position.y, MyTransform.position.z);
        }

        positionCatch = MyTransform.position;

        CoreManager.Instance.PlayerEmalGhanoon();

        SirenAlarm.Stop();

        CoreManager.Instance.DeactiveVisualPolice();
    }

    public void PlayerWasted()
    {
        if (MyLineManager.CurrentLine == 0)
        {
            MyAnimator.SetBool("Right", false);
        }
        else
        {
            MyAnimator.SetBool("Right", true);
        }

        MyAnimator.SetTrigger("Wasted");

        Live = false;
        StartCoroutine(WaitForAlarmWasted(2));

    }
    IEnumerator WaitForAlarmWasted(float s)
    {
        yield return new WaitForSeconds(s);
        CoreManager.Instance.PlayerWasted();
        Deactive();
    }

    /// <summary>
    /// Retries every s seconds while the player's car is crashed or the driver is out. On success
    /// it re-allows recycling and stamps the timeout start.
    /// </summary>
    IEnumerator WaitForDetecting(float s)
    {
        yield return new WaitForSeconds(s);
        if(CarControler.Instance.CurrentCarState != CarState.Crash && CarControler.Instance.CurrentCarState != CarState.DriverOut)
        {
            CanDeactive2 = true;
            CurrentPoliceCar = PoliceCarState.Detecting;
            SirenAlarm.Play();
            CoreManager.Instance.ActiveVisualPolice();
            TimeGoingToWasted = Time.time;
        }else
        {
            StartCoroutine(WaitForDetecting(2));
        }
    }

    private void Update()
    {
        // CanDetect is cleared at once so the coroutine starts only once, and only after the
        // player has passed this car.
        if(CanDetect && CurrentPoliceCar == PoliceCarState.Stand && CarControler.Instance.CurrentCarState != CarState.DriverOut)
        {
            if(MyTransform.position.z < CarControler.Instance.CarTransform.position.z)
            {
                StartCoroutine(WaitForDetecting(2));
                CanDetect = false;
            }
        }
        switch (CurrentPoliceCar)
        {
            case PoliceCarState.Stand:
                // The spotted-police voice plays once per activation when the player comes in
                // range, whether or not an offence happened.
                Speed = 0;
                if (CarControler.Instance.CarTransform.position.z >= MyTransform.position.z - DetectingPlayerDistance)
                {
                    if(!PlayedPlayerVoices)
                    {
                        PlayedPlayerVoices = true;
                        DriverVoices.Instance.Play(DriverVoices.DriverDiloges.SeenPolice);
                    }
                }

                break;
            case PoliceCarState.Detecting:
                // Chase speed is the midpoint of the player's limits, e.g. MaxSpeed 40 and
                // MinSpeed 20 give 30.
                Speed = (CarControler.Instance.MaxSpeed + CarControler.Instance.MinSpeed) / 2;

                // With the player at z 200 and DistancePlayerGereftan 10, the chase continues at z
                // 185 because 185 < 190, and the catch happens at z 192.
                if (MyTransform.position.z < CarControler.Instance.CarTransform.position.z - DistancePlayerGereftan)
                {
                    CurrentLineNumber = PlayerLineCatch;

                    this.MyTransform.position = new Vector3(Mathf.Lerp(MyTransform.position.x,MyLineManager.MyLine[CurrentLineNumber].X,Time.deltaTime*10), MyTransform.position.y, MyTransform.position.z);

                    // A player standing still for one second is caught even from far behind; any
                    // nonzero speed stops the pending timer.
                    if(CarControler.Instance.Speed == 0)
                    {
                        if(!playerZeroSpeedCoroutine)
                        {
                            playerZeroSpeedCoroutine = true;
                            ZeroSpeedCoroutine = StartCoroutine(WaitForZeroSpeedPlayer(1));
                        }
                    }else
                    {
                        if (ZeroSpeedCoroutine != null)
                            StopCoroutine(ZeroSpeedCoroutine);
                        playerZeroSpeedCoroutine = false;
                    }
                }
                else
                {
                    SetStateToGereftan();
                }

                MyTransform.Translate(0, 0, Speed * Time.deltaTime);

                if (!DialogsPlayed)
                {
                    DialogsPlayed = true;
                    AudioManager.Instance.Play(MyAudio, MyAudio.Instant);
                    DriverVoices.Instance.Play(DriverVoices.DriverDiloges.PoliceDetected);
                }

                break;
            case PoliceCarState.Gereftan:
                // The z is snapped onto PoliceBackCarPosition, so the distance test below holds at
                // once and Live limits it to one call.
                this.MyTransform.position = new Vector3(MyTransform.position.x, MyTransform.position.y, CarControler.Instance.PoliceBackCarPosition.position.z);

                if (Mathf.Abs(MyTransform.position.z - CarControler.Instance.PoliceBackCarPosition.position.z) < 1 && Live)
                {
                    PlayerWasted();
                }

                break;
        }
    }

    private bool DialogsPlayed = false;
    private bool playerZeroSpeedCoroutine;

    private Coroutine ZeroSpeedCoroutine;

    IEnumerator WaitForZeroSpeedPlayer(float s)
    {
        yield return new WaitForSeconds(s);
        if (CurrentPoliceCar == PoliceCarState.Detecting)
            SetStateToGereftan();
        playerZeroSpeedCoroutine = false;
    }

    /// <summary>
    /// Checks run in order: the CanDeactive2 veto, then the chase timeout, then the distance behind
    /// p. With p 500 and DistanceDeactiveFromBack 50, a car at z 440 is removable because 450 &gt;
    /// 440.
    /// </summary>
    public override bool CanDeactive(float p)
    {
        if (!CanDeactive2)
            return false;

        if (CurrentPoliceCar == PoliceCarState.Detecting && Time.time - TimeGoingToWasted >= TimeToNaresidanRemove)
            return true;

        if (DeactiveFromBack)
        {
            if (p - DistanceDeactiveFromBack > MyTransform.position.z)
            {
                return true;
            }else
            {
                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// This method and the two below return true when no collider lies within DistanceDetect
    /// straight ahead of their raycast point.
    /// </summary>
    public bool CheckLeft()
    {
        if (!Physics.Raycast(LeftRaycastPoint.position, MyTransform.forward, DistanceDetect))
        {
            return true;
        }
        return false;
    }

    public bool CheckRight()
    {
        if (!Physics.Raycast(RightRaycastPoint.position, MyTransform.forward, DistanceDetect))
        {
            return true;
        }
        return false;
    }

    public bool CheckForward()
    {
        if (!Physics.Raycast(CenterRaycastPoint.position, MyTransform.forward, DistanceDetect))
        {
            return true;
        }
        return false;
    }
}
