/*
 * An emergency vehicle that drives along a lane at the player car's speed plus PlusSpeed, with its
 * siren playing. When it is more than DistanceDetect behind the player it eases into the player's
 * lane; otherwise it eases into its own lane. Activate resets its per-run state and registers it
 * with EnvironmentAdmin's alarm, and Crash clears that alarm. Touching the player either moves it
 * one lane aside, when the player car is not in a driving state, or crashes both cars. HurryUp
 * uses three forward raycasts to choose between the acceleration flags and a lane change, which
 * ChangeLine prepares and Update then animates.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// کلاس مربوط به رفتار چراغ چر
/// </summary>
public class Ambulance : EnvironmentObject
{

    #region variabels

    [Header("Type")]
    public EmergencyCarType MyType;

    /// <summary>
    /// Played once in Activate, using the clip's own Instant setting.
    /// </summary>
    [Header("Audio")]
    public AudioManager.AudioPart MyAudio;

    [Header("Car")]
    public ObstacleCarState CurrentState;
    /// <summary>
    /// The three ray origins used by CheckRight, CheckLeft and CheckForward.
    /// </summary>
    public Transform RightRaycastPoint;
    public Transform LeftRaycastPoint;
    public Transform CenterRaycastPoint;
    public Animator BodyAniamtor;
    public AlarmRoad MyAlarmRoad;


    [Header("Values")]
    public float DistanceDetect;
    public float AccelerationTime;
    public float MaxSpeed;
    public float MinSpeed;


    // ---------ֳAcceleration
    private bool _accLerp;
    private float _timeLerp;
    private float _accSpeedCatch;

    // -----Brake
    private bool _brakeLerp;
    private float _timeBrake;
    private float _brakeSpeedCatch;

    // ------Line

    private bool _changeLine;
    private float _timeChangeLine;
    private float _currentLineXCatch;
    private float _NextLineXCatch;

    private bool _checkForward;


    private bool _questPassed;

    [Header("Details")]
    public float PlusSpeed;

    [Header("Health")]
    public bool Live = true;

    public float zzz; 
    /// <summary>
    /// Counts seconds between samples of the player's lane while the ambulance is following from
    /// behind.
    /// </summary>
    private float timer;


    #endregion variabels

    #region movementfunction

    /// <summary>
    /// گرفتن سرعت ماشین ترافیک
    /// </summary>
    public float Speed
    {

        get
        {
            // Example: player at 20 units/s and PlusSpeed 5 gives 25 units/s, so the gap to the
            // player shrinks by 5 units each second.
            return CoreManager.Instance.MyCarController.Speed + PlusSpeed;
        }

    }

    /// <summary>
    /// این تابع ماشین ترافیک را فعال میکرد
    /// </summary>
    /// <param name="lineNumber"></param>
    /// <param name="z"></param>
    /// <param name="linemanager"></param>
    public override void Activate(int lineNumber, float z, LineManager linemanager)
    {
        // The ambulance info panel is shown only the first time, because its Used flag is set
        // right after.
        if(!CoreManager.Instance.MyShowEOI.GetEOI(ShowInformationThings.EOIType.Ambulance).Used)
        {
            CoreManager.Instance.MyShowEOI.Active(ShowInformationThings.EOIType.Ambulance);
            CoreManager.Instance.MyShowEOI.GetEOI(ShowInformationThings.EOIType.Ambulance).Used = true ;
        }
        AudioManager.Instance.Play(MyAudio, MyAudio.Instant);
        _questPassed = false;
        // Starting at 1 makes the first follow-mode frame sample the player's lane at once,
        // instead of waiting a second.
        timer = 1;
        CurrentState = ObstacleCarState.Normal;
        EnvironmentAdmin.Instance.IwantAlarm(MyTransform, this);

        base.Activate(lineNumber, z, linemanager);
    }

    public override void Interact()
    {

    }
    /// <summary>
    /// ﭼه زمانی ماشین ترافیک دیگر ماشین ما را شناسایی مکرد
    /// </summary>
    /// <param name="c"></param>
    private void OnTriggerEnter(Collider c)
    {
        if (c.tag == "Player")
        {
            var car = c.GetComponent<CarControler>(); 

            // When the player car is crashed, off, starting or otherwise not driving, the
            // ambulance steps aside instead of crashing. It prefers the next higher lane index and
            // uses the lower one only when it is already in the last lane. Example: with 3 lanes,
            // from lane 2 it moves to lane 1.
            if (car.CurrentCarState == CarState.Crash || car.CurrentCarState == CarState.Off || car.CurrentCarState == CarState.DriverOut || car.CurrentCarState == CarState.Skiper || car.CurrentCarState == CarState.Starting || car.CurrentCarState == CarState.PassengerWithShipmentWaiting)
            {
                if (CurrentLineNumber < MyLineManager.MyLine.Length - 1)
                {
                    var t = MyTransform.position;
                    t.x = MyLineManager.MyLine[CurrentLineNumber + 1].X;
                    MyTransform.position = t;
                    CurrentLineNumber++;
                }
                else if (CurrentLineNumber > 0)
                {
                    var t = MyTransform.position;
                    t.x = MyLineManager.MyLine[CurrentLineNumber - 1].X;
                    MyTransform.position = t;
                    CurrentLineNumber--;
                }
            }
            else
            {
                // The quest receives the player's distance rounded to a whole number before both
                // cars are set to crashed.
                QuestManager.Instance.CrashIntoAmbulance(Mathf.RoundToInt(car.TotalDistance));
                car.Crash(CrashType.Backward, this);
                Crash();
            }
        }
    }

    /// <summary>
    /// نحوه برخورد با ماشین ما
    /// </summary>
    public void Crash()
    {
        // Once in Crash state, Update stops all movement, because its whole body runs only when
        // the state is not Crash.
        CurrentState = ObstacleCarState.Crash;
        EnvironmentAdmin.Instance.AmblanceActive = false;
        EnvironmentAdmin.Instance.DEACTIVEAralrm();
    }

    /// <summary>
    /// ارجاع موقعیت روی محور
    /// </summary>
    public float DontChangeLinePosz
    {
        get
        {
            return DistanceDetect;
        }
    }

    #endregion movementfunction

    /// <summary>
    /// تابع آپدیت ماشین ترافیک
    /// </summary>
    private void Update()
    {
        if (CurrentState != ObstacleCarState.Crash)
        {
            MyTransform.Translate(0, 0, Speed * Time.deltaTime);

            // True when the ambulance is more than DistanceDetect behind the player car in z.
            if (MyTransform.position.z < CoreManager.Instance.MyCarController.CarTransform.position.z - DistanceDetect)
            {
                timer += Time.deltaTime;
                // The target x is sampled at most once per second, so the ambulance follows lane
                // switches by the player with up to a second of delay.
                if (timer >= 1)
                {
                    timer = 0;
                    _currentLineXCatch = MyLineManager.MyLine[MyLineManager.CurrentLine].X;
                }

                var t = MyTransform.position;
                // Each frame closes a fraction deltaTime*3 of the x gap. At 60 fps that is 5% per
                // frame, so the move is smooth and never overshoots.
                t.x = Mathf.Lerp(t.x, _currentLineXCatch , Time.deltaTime * 3);
                MyTransform.position = t;
                // While following, the lane index mirrors the player's lane, so the lane checks
                // elsewhere work from that lane.
                CurrentLineNumber = MyLineManager.CurrentLine;
            }
            else
            {
                var t = MyTransform.position;
                t.x = Mathf.Lerp(t.x, MyLineManager.MyLine[CurrentLineNumber].X, Time.deltaTime * 3);
                MyTransform.position = t;
            }

            // -------movements check
            #region movements check

            // --------Quest
            if (MyTransform.position.z > CoreManager.Instance.MyCarController.CarTransform.position.z + 2 && !_questPassed)
            {
                _questPassed = true;
                QuestManager.Instance.AmbulanceAvoided();
            }

            // ------------changeLine
            if (_changeLine)
            {
                CurrentState = ObstacleCarState.ChangingLine;
                _timeChangeLine += Time.deltaTime;
                var p = MyTransform.position;
                // Runs after the lane easing above, so during a change it sets the final x. Since
                // t is multiplied by 2, the move takes 0.5 s. Lerp clamps t at 1 and then returns
                // exactly _NextLineXCatch, which lets the equality test below end the change.
                p.x = Mathf.Lerp(_currentLineXCatch, _NextLineXCatch, _timeChangeLine * 2);
                MyTransform.position = p;
                if (MyTransform.position.x == _NextLineXCatch)
                {
                    CurrentState = ObstacleCarState.Normal;
                    _changeLine = false;
                }
            }

            #endregion movements check
        }
    }
    #region movement info

    public void HurryUp()
    {
        // With nothing ahead, it cancels braking and starts acceleration from the current Speed.
        // Otherwise it tries a lane change, checking the higher-index side first unless it is
        // already in the last lane.
        if (CheckForward())
        {
            if (_brakeLerp)
            {
                _brakeLerp = false;
                _accLerp = true;
                _accSpeedCatch = Speed;
                _timeLerp = 0;
            }
            else
            {
                _accLerp = true;
                _accSpeedCatch = Speed;
                _timeLerp = 0;
            }
        }
        else
        {
            // The bound checks make sure ChangeLine is only called when the neighbouring lane
            // index exists.
            if (CurrentLineNumber < MyLineManager.MyLine.Length - 1)
            {
                if (CheckRight())
                {
                    ChangeLine(0);
                }
                else if (CurrentLineNumber > 0 && CheckLeft())
                {
                    ChangeLine(1);
                }
            }
            else if (CurrentLineNumber > 0)
            {
                if (CheckLeft())
                {
                    ChangeLine(1);
                }
                else if (CurrentLineNumber < MyLineManager.MyLine.Length - 1 && CheckRight())
                {
                    ChangeLine(0);
                }
            }

        }
    }

    /// <summary>
    /// After s seconds, switches to braking and records the speed at that moment as its starting
    /// point.
    /// </summary>
    private System.Collections.IEnumerator WaitForBrake(float s)
    {
        yield return new WaitForSeconds(s);
        _brakeLerp = true;
        _brakeSpeedCatch = Speed;
        _timeBrake = 0;
    }

    /// <summary>
    /// Records the start and target x and updates CurrentLineNumber at once, before the car has
    /// moved. The caller must make sure the neighbouring lane exists.
    /// </summary>
    public void ChangeLine(int o)     //o => (0)==>right , (1)==>left
    {
        if (o == 0)
        {
            _timeChangeLine = 0;
            _changeLine = true;
            _currentLineXCatch = MyLineManager.MyLine[CurrentLineNumber].X;
            _NextLineXCatch = MyLineManager.MyLine[CurrentLineNumber + 1].X;
            CurrentLineNumber++;
            BodyAniamtor.SetBool("ChangeLineRight", true);
        }
        else
        {
            _timeChangeLine = 0;
            _changeLine = true;
            _currentLineXCatch = MyLineManager.MyLine[CurrentLineNumber].X;
            _NextLineXCatch = MyLineManager.MyLine[CurrentLineNumber - 1].X;
            CurrentLineNumber--;
            BodyAniamtor.SetBool("ChangeLineLeft", true);
        }
    }

    public bool CheckLeft()
    {
        // Physics.Raycast returns true on a hit, so this reports the left side free when nothing
        // lies within DistanceDetect ahead of LeftRaycastPoint.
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
    #endregion movement info
}
