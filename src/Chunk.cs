/*
 * Runs one pooled road segment that ChunkMaker hands out: Activate resets per-use flags and places
 * the chunk, then Update drives behaviour for its type each frame. Crossroad chunks cycle a green,
 * yellow and red traffic light whose colour toggles two blocking colliders, and report a one-time
 * quest success when the player's car stands still before the south collider on red. Crossroad
 * activation also hands a shifting choice of car models to its CrossRoadCar slots and shows or
 * hides a HajiFirouz object from the current feature set. Alley chunks drive a parked car whose
 * state setter toggles its components, and which may pull out once the player passes CheckPoint.
 */
using UnityEngine;

public class Chunk : MonoBehaviour
{
    public ChunkType MyType;
    #region TrafficLight
    public bool Living = true;
    public TrafficLightState MyCurrentTrafficLightState;
    /// <summary>
    /// Seconds spent in the current light colour; reset to zero on each colour change and on
    /// Activate.
    /// </summary>
    public float Timer;
    public Animator TrafficLightAnimator;
    #endregion
    public ChunkMaker MyManager;
    public Transform MyTransform;
    public GameObject MyGameObejct;
    public MeshRenderer MyMeshRenderer;
    public Transform EndPivotPosition;
    public Quaternion EndPivotRotation;
    #region Car
    /// <summary>
    /// Gates the whole traffic-light cycle in Update; while false the timer stays still and the
    /// colliders stay as Activate left them.
    /// </summary>
    public bool TrafficOk;
    public GameObject SouthColider;
    public Transform SouthColliderTransform;
    public GameObject WestEastCollider;
    public CrossRoadCar[] MyCars;
    /// <summary>
    /// Rotating offset into Cars: each crossroad Activate wraps it into 0..Cars.Length-1 and then
    /// adds one, so the model assignment shifts by one per reuse.
    /// </summary>
    public int order = 0;
    public GameObject[] Cars;
    public Transform[] CarsTranform;
    public bool JarimeShodam = false;
    /// <summary>
    /// Set once the red-light stop is reported, so the quest call and voice line fire at most once
    /// per activation.
    /// </summary>
    bool _questPassed = false;
    /// <summary>
    /// Raised together with _questPassed when the player stops on red, and cleared on the next
    /// green frame.
    /// </summary>
    bool _accessPoint = false;
    #endregion
    #region HajiFirouz
    public HajiFirouz MyHajiFirouz;
    #endregion
    #region ParkingCar
    public Transform CheckPoint;
    ParkingCarState _currentParking;
    public ParkingCar MyParkingCar;
    public Animator ParkingCarAnimator;
    public Collider ParkingCarCollider;
    #endregion
    #region Property and  Method
    /// <summary>
    /// Setting the state also toggles the parked car's components: InGarage enables animator and
    /// collider, Out keeps the collider on, Crashed turns the collider off.
    /// </summary>
    public ParkingCarState CurrentParkingCarState
    {
        get
        {
            return _currentParking;
        }
        set
        {
            _currentParking = value;
            switch (_currentParking)
            {
                case ParkingCarState.InGarage:
                    {
                        ParkingCarAnimator.enabled = true;
                        ParkingCarCollider.enabled = true;
                    }
                    break;
                case ParkingCarState.Out:
                    {
                        ParkingCarCollider.enabled = true;
                    }
                    break;
                case ParkingCarState.Crashed:
                    {
                        ParkingCarCollider.enabled = false;
                    }
                    break;
                default:
                    break;
            }
        }
    }
    public NecessaryInfo.ZDetail MyZDetailCatch;
    /// <summary>
    /// Builds a fresh ZDetail from the chunk's own z as start and EndPivotPosition's z as end, and
    /// keeps it in MyZDetailCatch as well.
    /// </summary>
    public NecessaryInfo.ZDetail MyZDetail()
    {
        MyZDetailCatch = new NecessaryInfo.ZDetail();
        MyZDetailCatch.Start = MyTransform.position.z;
        MyZDetailCatch.End = EndPivotPosition.position.z;
        return MyZDetailCatch;
    }


    /// <summary>
    /// True while the player is more than 20 units short of the end pivot in z; with end z 100, any
    /// z below 80 gives true.
    /// </summary>
    public bool CheckPlayerPos(Transform playerTransfrom)
    {
        if (playerTransfrom.position.z < EndPivotPosition.position.z - 20)
        {
            return true;
        }
        return false;
    }
    void Start()
    {
        if (MyType == ChunkType.CrossRoad)
        {
            // Cached only for crossroads; the red-light check in Update reads it, so it must be
            // set before a red frame runs.
            SouthColliderTransform = SouthColider.transform;
        }
    }
    public void Activate(Vector3 p, Quaternion r)
    {
        _questPassed = false;
        _accessPoint = false;
        JarimeShodam = false;
        MyTransform.position = p;
        // The rotation argument r is not used; every chunk is faced 180 degrees about up, the same
        // turn ChunkMaker applies at start.
        MyTransform.rotation = Quaternion.AngleAxis(180, Vector3.up);
        MyGameObejct.SetActive(true);
        if (MyType == ChunkType.CrossRoad)
        {
            // With 4 car models and order 4, the wrap gives 0 and the increment 1, so the sequence
            // runs 1, 2, 3, 4, 1.
            order = order % Cars.Length;
            order++;
            Living = true;
            Timer = 0;
            #region TrafficLight
            // Integer Random.Range excludes the upper bound, so one of the three cases is picked;
            // green and yellow hide the south collider and show west-east, red the reverse.
            switch (UnityEngine.Random.Range(0, 3))
            {
                case 0:
                    {
                        MyCurrentTrafficLightState = TrafficLightState.Green;
                        SouthColider.SetActive(false);
                        WestEastCollider.SetActive(true);
                        break;
                    }
                case 1:
                    {
                        MyCurrentTrafficLightState = TrafficLightState.Red;
                        SouthColider.SetActive(true);
                        WestEastCollider.SetActive(false);
                        break;
                    }
                case 2:
                    {
                        MyCurrentTrafficLightState = TrafficLightState.Yellow;
                        SouthColider.SetActive(false);
                        WestEastCollider.SetActive(true);
                        break;
                    }
                default:
                    break;
            }
            #endregion
            #region Cars
            for (int i = 0; i < MyCars.Length; i++)
            {
                // Slot i takes model (i + order) mod Cars.Length; with 3 slots, 4 models and order
                // 2 the slots get models 2, 3 and 0. CarsTranform must line up index for index
                // with Cars, since the model is reparented under the slot and zeroed locally.
                int c = (i + order) % Cars.Length;
                MyCars[i].GeneralGameObject.SetActive(true);
                MyCars[i].MyGameObject = Cars[c];
                MyCars[i].MyGameObject.SetActive(true);
                CarsTranform[c].parent = MyCars[i].MyTransform;
                CarsTranform[c].localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                CarsTranform[c].localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            }
            #endregion
            #region HajiFirouz
            if (FeaturesSystem.Instance.GetCurrentFeatures().HajiFirouz)
            {
                MyHajiFirouz.Active();
            }
            else
            {
                MyHajiFirouz.Deactive();
            }
            #endregion
        }
        else if (MyType == ChunkType.Alley)
        {
            // Resetting to InGarage re-enables the parked car's animator and collider after an
            // earlier crash.
            CurrentParkingCarState = ParkingCarState.InGarage;
            MyParkingCar.ActiveEmergency();
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (MyType == ChunkType.CrossRoad)
        {
            #region ٍTrafficLight
            if (TrafficOk)
            {
                Timer += Time.deltaTime;
                switch (MyCurrentTrafficLightState)
                {
                    case TrafficLightState.Green:
                        {
                            // The animator parameter is written only when it differs: 1 for green,
                            // 2 for yellow, 0 for red.
                            if (TrafficLightAnimator.GetInteger("State") != 1)
                            {
                                TrafficLightAnimator.SetInteger("State", 1);
                            }
                            if (Timer >= NecessaryInfo.Instance.MyTrafficLightTimes.GreenTime)
                            {
                                MyCurrentTrafficLightState = TrafficLightState.Yellow;
                                Timer = 0;

                            }
                            // Colliders are set again every frame, so the light colour alone
                            // decides them even if something else toggled them.
                            SouthColider.SetActive(false);
                            WestEastCollider.SetActive(true);
                            if (_accessPoint)
                            {
                                _accessPoint = false;
                            }
                            break;
                        }
                    case TrafficLightState.Yellow:
                        {
                            if (TrafficLightAnimator.GetInteger("State") != 2)
                            {
                                TrafficLightAnimator.SetInteger("State", 2);
                            }
                            if (Timer >= NecessaryInfo.Instance.MyTrafficLightTimes.YellowTime)
                            {
                                MyCurrentTrafficLightState = TrafficLightState.Red;
                                Timer = 0;
                            }
                            SouthColider.SetActive(false);
                            WestEastCollider.SetActive(true);
                            break;
                        }
                    case TrafficLightState.Red:
                        {
                            if (TrafficLightAnimator.GetInteger("State") != 0)
                            {
                                TrafficLightAnimator.SetInteger("State", 0);
                            }
                            if (Timer >= NecessaryInfo.Instance.MyTrafficLightTimes.GreenTime)
                            {
                                MyCurrentTrafficLightState = TrafficLightState.Green;
                                Timer = 0;
                            }
                            // Counts as a stop only when the car is at or past the chunk's own z,
                            // at least 1 unit short of the south collider, and its speed is
                            // exactly zero.
                            if (!_questPassed)
                            {
                                if (CarControler.Instance.CarTransform.position.z >= MyTransform.position.z)
                                {
                                    if (CarControler.Instance.CarTransform.position.z <= SouthColliderTransform.position.z - 1.0f)
                                    {
                                        if (CarControler.Instance.Speed == 0)
                                        {
                                            QuestManager.Instance.StopBehindRedLight();
                                            DriverVoices.Instance.Play(DriverVoices.DriverDiloges.RedLightStoping);
                                            _accessPoint = true;
                                            _questPassed = true;
                                        }
                                    }
                                }
                            }
                            SouthColider.SetActive(true);
                            WestEastCollider.SetActive(false);
                            break;
                        }
                    default:
                        break;
                }
            }
            #endregion
        }
        else if (MyType == ChunkType.Alley)
        {
            #region ParkingCar
            if (CurrentParkingCarState == ParkingCarState.InGarage)
            {
                // Once the player passes CheckPoint the car is marked Out and has a 50% chance of
                // getting the Go trigger; Out is set either way, so the roll happens once.
                if (CarControler.Instance.CarTransform.position.z > CheckPoint.position.z)
                {
                    CurrentParkingCarState = ParkingCarState.Out;
                    if (UnityEngine.Random.value <= 0.5f)
                    {
                        ParkingCarAnimator.SetTrigger("Go");
                    }
                }
            }
            #endregion
        }
    }
    /// <summary>
    /// Marks the parked car crashed, which disables its collider through the state setter.
    /// </summary>
    public void ParkingCarCrashed()
    {
        CurrentParkingCarState = ParkingCarState.Crashed;
    }


    /// <summary>
    /// Hiding the GameObject returns the chunk to ChunkMaker's pool, since GetFreeChunk treats
    /// inactive chunks as free.
    /// </summary>
    public void Deactive()
    {
        MyGameObejct.SetActive(false);
    }
    /// <summary>
    /// Hides each slot's current model and the slot itself; Activate shows both again.
    /// </summary>
    public void DeactiveCars()
    {
        for (int i = 0; i < MyCars.Length; i++)
        {
            MyCars[i].MyGameObject.SetActive(false);
            MyCars[i].GeneralGameObject.SetActive(false);
        }
    }
    #endregion

}
