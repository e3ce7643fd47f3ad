/*
 * Drives the player's taxi on a lane-based road as a singleton MonoBehaviour built around a
 * CarState state machine. Assigning CurrentCarState starts the animator, exhaust and audio side
 * effects for that state. Update runs only while the Map scene is loaded: it moves Speed according
 * to the state, applies the foot brake and handbrake, boards and drops passengers, interpolates
 * lane changes and moves the car along z. SetCarDetails must run first: it instantiates the car
 * model and copies its tuning, then CoreStart lets Init scale that tuning by the match car's part
 * values and Calcute derive per-second rates. Input comes through public methods, and other
 * systems follow the car through its events.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class CarControler : MonoBehaviour
{
	/// <summary>
	/// Backing field for Instance, assigned in Awake, so Instance returns whichever CarControler
	/// woke last.
	/// </summary>
	static CarControler _refrence;
	public static CarControler Instance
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
	/// Destroys whatever component the static field points at, which may not be this one if another
	/// instance woke later.
	/// </summary>
	void OnDisable()
	{
		Destroy(_refrence);
	}
	public bool TutorialMode = false;
	//Access
	public Transform BodyParent;

	/// <summary>
	/// Set only by SetCarDetails. AgainInit reads its base tuning from here, so AgainInit must not
	/// run before SetCarDetails.
	/// </summary>
	private CarModel carModelObject;
	public MeshRenderer ShadowMeshRenderer;
	public Animator BodyAnimator;
	public ExhaustScript ExhaustManager;
	public Consumer MyConsumer;
	public AirTrailSystem MyAirTrailSystem;
	public CarAudioSource MyAudio;
	public ArrowSystem MyArrowSystem;
	public DynamicShadowSystem MyDSS;
	public Collider MyCollider;
	public GameObject JumpCollider;
	public Transform CarTransform;
	public Transform BodyTransform;
	public Transform BaseTransfrom;
	public Transform[] CarWheelDiffrencial;
	public Transform[] CarWheel;
	public Transform[] ForwardWheel;
	public Transform[] DoorPosition;
	public Transform EnterPassengerToCarPosition;
	/// <summary>
	/// Recreated in CoreStart with one entry per DoorPosition, all false. SetFreeDoor clears the
	/// entry that matches a door transform.
	/// </summary>
	public bool[] DoorsUsed;
	public Transform CarBackPosition;
	public Transform FogPosition;
	public Transform PoliceBackCarPosition;
	public CameraSystem MyCameraSystem;
	public BackLight MyBackLights;
	public Transform MainCamera;
	public Animator CameraAnimator;
	public Animator JumpAnimator;
	public float CameraRatioDistance;
	public Transform CameraPos;
	/// <summary>
	/// Distance driven while Speed*4 is above the league reward speed, accumulated at the end of
	/// Update.
	/// </summary>
	public float TotalDistanceOverSpeed = 0;
	/// <summary>
	/// Sum of Speed*deltaTime over all Map frames. Rounded to an int when crashes are reported to
	/// the quest system.
	/// </summary>
	public float TotalDistance = 0;
	public float StartGameTime;

	/// <summary>
	/// Lane index from just before the latest lane change. Mooooiii compares it with the current
	/// lane to decide the direction.
	/// </summary>
	public int PreviusLine;
	public HealthState CurrentHealth;
	/// <summary>
	/// The setter below copies this into _lastCarState on every assignment, even when the value
	/// does not change, so _lastCarState can equal the current state.
	/// </summary>
	CarState _currentCarState;
	public CarState _lastCarState;
	/// <summary>
	/// Forward speed in units per second. Update multiplies it by deltaTime to move the car.
	/// </summary>
	public float _speed;
	/// <summary>
	/// Launch boost built up by holding gas with a brake on at zero speed. It is added once on the
	/// first free-acceleration frame, then cleared.
	/// </summary>
	float _takeOffSpeed;
	float _lastSpeed = 0;
	float _lastPosZ;
	/// <summary>
	/// Distance along z between consumer wear calls. With 10, wear taken at z=100 happens next at
	/// z&gt;=110.
	/// </summary>
	public float UseConsumerInWhatPer =10f;
	float lastPlayerZGetUseConsumer;

	#region Car Variable
	public float MinSpeed;
	public float MaxSpeed;
	public float RangeLevelSpeed;
	public float GasAddTime;
	public float BrakeReduceSpeedTime;
	public float IdleReduceSpeedTime;
	public float StartChance;
	public float StartingCarTime;
	/// <summary>
	/// Copies of MaxSpeed, BrakeReduceSpeedTime and StartChance taken in CoreStart just before Init
	/// rescales those fields.
	/// </summary>
	float MaxSpeedCatch;
	float ReduceTimeCatch;
	float StartChanceCatch;
	#endregion
	/// <summary>
	/// Wheel spin in degrees per unit of speed per second, applied around local x.
	/// </summary>
	public float RotateWheelsRatio;
	//For wheels
	public float ChangeLineWheelsRotateMax;
	/// <summary>
	/// Front wheel yaw while changing lanes: the Max value for moves to a higher lane index, the
	/// Min value negated for moves to a lower one.
	/// </summary>
	public float ChangeLineWheelsRotateMin;

	//Passenger
	public int CurrnetPassengerCount;
	/// <summary>
	/// Multiplier on forward movement while in CarState.Jump only.
	/// </summary>
	public float JumpSpeedRatio = 2f;
	public float OverSpeedRatio;
	/// <summary>
	/// Lane changes below this speed are ignored by OnChangeLineClick.
	/// </summary>
	public float ChangeLineMinSpeed = 2.5f;

	/// <summary>
	/// Rounded second of the last story progress save. Keeps the 5-second save from repeating
	/// within the same rounded second.
	/// </summary>
	int lastSaveSecondeProgress;
	float timeSaveProgressCurrent;
	/// <summary>
	/// Crash camera gate: canW starts the one-second wait once, and canGo lets CamUpdate switch to
	/// the crash camera afterwards. The Crash state clears both.
	/// </summary>
	bool canGo;
	bool canW;
	RaycastHit MyHit;
	/// <summary>
	/// Time spent in the Starting state. Compared with StartingCarTime and reset to zero when the
	/// engine catches.
	/// </summary>
	float _currentStartingTime;
	IEnumerator _myCoroutine;
	/// <summary>
	/// Distance covered while a brake is held. Reset when a brake goes on and handed to the
	/// consumer when it comes off.
	/// </summary>
	float _brakingDistance;
	CarState _catchState;
	/// <summary>
	/// Jump approach values filled by EnterToJumpPos and read by the BeforeJump lerp in Update.
	/// </summary>
	float _jumpSpeed;
	float _catchJumpSpeed;
	float _deltaPosJumpRoad;
	float _startJumpRoadPos;
	/// <summary>
	/// Starts at -2 so the first many-tries check compares against a time two seconds before zero.
	/// </summary>
	float lastDialogManyStatTime = -2f;
	public DetectPassegerState CurrentDetectedPassengerState = DetectPassegerState.NotAvailbe;
	public EnvironmentObject MyObjectCrashed;
	/// <summary>
	/// Obstacle that last produced a Mooii reaction (or that was crashed into). Mooooiii fires
	/// again only for a different object.
	/// </summary>
	EnvironmentObject _catchObtacleMooii;
	EnvironmentObject _newDetectedMooii;
	/// <summary>
	/// Set when a lane change starts with a car or police car close ahead in the lane. Checked when
	/// the lane lerp finishes.
	/// </summary>
	public bool ThisIsMooiiMove;
	public LineManager MyLineController;

	/// <summary>
	/// Editor context action: turns off shadow casting, shadow receiving, light probes and
	/// reflection probes on every child renderer.
	/// </summary>
	[ContextMenu("FixRenderers")]
	public void FixRenderers()
	{
		Renderer[] rs = GetComponentsInChildren<Renderer>();
		for (int i = 0; i < rs.Length; i++)
		{
			rs[i].receiveShadows = false;
			rs[i].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			rs[i].useLightProbes = false;
			rs[i].reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
		}
	}
	/// <summary>
	/// Editor context action: creates a child object named Consumer with a Consumer component
	/// linked back to this car.
	/// </summary>
	[ContextMenu("CreateConsumer")]
	public void CreateConsumer()
	{
		GameObject cons = new GameObject();
		cons.transform.parent = gameObject.transform;
		cons.name = "Consumer";
		MyConsumer = cons.AddComponent<Consumer>();
		MyConsumer.MyCar = this;
	}
	/// <summary>
	/// Restores the model's unscaled tuning and zeroes the derived rates before running Init again.
	/// Init rescales the fields in place, so calling it twice without this reset would compound the
	/// scaling.
	/// </summary>
	public void AgainInit()
	{
		MinSpeed = carModelObject.MinSpeed;
		MaxSpeed = carModelObject.MaxSpeed;
		RangeLevelSpeed = carModelObject.RangeLevelSpeed;
		GasAddTime = carModelObject.GasAddTime;
		BrakeReduceSpeedTime = carModelObject.BrakeReduceSpeedTime;
		IdleReduceSpeedTime = carModelObject.IdleReduceSpeedTime;
		StartChance = carModelObject.StartChance;
		StartingCarTime = carModelObject.StartingCarTime;

		GasAddSpeed = 0f;
		BrakeReduceSpeed = 0f;
		IdleReduceSpeed = 0f;
		OffToIdleAddSpeed = 0f;
		
		Init();
	}
	/// <summary>
	/// Scales the tuning fields in place by the match car's part values, rolls a start time, then
	/// derives per-second rates. Example for MaxSpeed=20, oil and tire percents 0.1, both values
	/// 100: 20-2-2=16, then 16+1.6=17.6, then 17.6+1.76=19.36. Each step uses the already updated
	/// MaxSpeed.
	/// </summary>
	public void Init()
	{
		//Reference
		#region car
		MaxSpeed = MaxSpeed - (MaxSpeed * NecessaryInfo.Instance.InfluxOilOnMaxSpeedPercent) - (MaxSpeed * NecessaryInfo.Instance.InfluxTireOnMaxSpeedPercent);
		MaxSpeed = MaxSpeed + (MaxSpeed * NecessaryInfo.Instance.InfluxOilOnMaxSpeedPercent) * (MainManager.Instance.CurrentMacth.Car.OilValue / 100f);
		MaxSpeed = MaxSpeed + (MaxSpeed * NecessaryInfo.Instance.InfluxTireOnMaxSpeedPercent) * (MainManager.Instance.CurrentMacth.Car.TireValue / 100f);
		// StartChance becomes the product of the model's chance, PileValue/100 and
		// InfluxPilOnStartPercent.
		StartChance = StartChance * (MainManager.Instance.CurrentMacth.Car.PileValue / 100f) * NecessaryInfo.Instance.InfluxPilOnStartPercent;
		// Simulates start attempts half a second apart: each try adds 0.5 s and succeeds when a
		// random value falls below StartChance. After 10 s the loop stops anyway, so the result is
		// a multiple of 0.5 between 0.5 and 10.5. A StartChance of 0 always gives 10.5.
		float StartingTime = 0;
		while (true)
		{
			StartingTime += 0.5f;
			float chance = UnityEngine.Random.value;

			if (chance < StartChance || StartingTime > 10f)
			{
				break;
			}
		}
		StartingCarTime = StartingTime;
		// Same reduce-then-restore pattern as MaxSpeed, applied to brake time using TireValue and
		// BreakePadValue.
		BrakeReduceSpeedTime = BrakeReduceSpeedTime - (BrakeReduceSpeedTime * NecessaryInfo.Instance.InfluxTireOnBrakeTimePercent) - (BrakeReduceSpeedTime * NecessaryInfo.Instance.InfluxBreakePadOnBrakeTimePercent);
		BrakeReduceSpeedTime = BrakeReduceSpeedTime + (BrakeReduceSpeedTime * NecessaryInfo.Instance.InfluxTireOnBrakeTimePercent) * (MainManager.Instance.CurrentMacth.Car.TireValue / 100f);
		BrakeReduceSpeedTime = BrakeReduceSpeedTime + (BrakeReduceSpeedTime * NecessaryInfo.Instance.InfluxBreakePadOnBrakeTimePercent) * (MainManager.Instance.CurrentMacth.Car.BreakePadValue / 100f);
		Calcute();
		#endregion
	}
	/// <summary>
	/// Turns tuning times into per-second rates used by Update. Example: MinSpeed 5, MaxSpeed 25,
	/// GasAddTime 4 gives GasAddSpeed 5 and OffToIdleAddSpeed 2.5. A zero time gives an infinite
	/// float rate rather than an exception.
	/// </summary>
	public void Calcute()
	{
		GasAddSpeed = (MaxSpeed - MinSpeed) / GasAddTime;
		BrakeReduceSpeed = MaxSpeed / BrakeReduceSpeedTime;
		IdleReduceSpeed = (MaxSpeed - MinSpeed) / IdleReduceSpeedTime;
		OffToIdleAddSpeed = (GasAddSpeed / 2f);
	}
	/// <summary>
	/// Instantiates the given prefab, which must carry a CarModel, and parents it under BodyParent
	/// at the origin. Exhaust and back lights are re-parented to the model's body so they follow
	/// its animation, and the car's arrays and base tuning are taken from the model. Ends with
	/// CoreStart.
	/// </summary>
	public void SetCarDetails(GameObject c)
	{
		CurrentHealth = MainManager.Instance.CurrentMacth.Car.CarHealthState;
		carModelObject = ((GameObject)Instantiate(c)).GetComponent<CarModel>();
		carModelObject.MyTransform.parent = BodyParent;

		carModelObject.MyTransform.localPosition = new Vector3(0, 0, 0);
		BodyAnimator = carModelObject.BodyAnimator;
		BodyTransform = carModelObject.BodyTransform;
		ExhaustManager.transform.parent = BodyTransform;
		ExhaustManager.transform.localPosition = carModelObject.ExuastPos.localPosition;
		MyAudio = Instantiate(carModelObject.GetAudioSource());

		//Init
		MinSpeed = carModelObject.MinSpeed;
		MaxSpeed = carModelObject.MaxSpeed;
		RangeLevelSpeed = carModelObject.RangeLevelSpeed;
		GasAddTime = carModelObject.GasAddTime;
		BrakeReduceSpeedTime = carModelObject.BrakeReduceSpeedTime;
		IdleReduceSpeedTime = carModelObject.IdleReduceSpeedTime;
		StartChance = carModelObject.StartChance;
		StartingCarTime = carModelObject.StartingCarTime;

		PassengerCapacityMax = carModelObject.PassengerCapacityMax;

		CarWheelDiffrencial = carModelObject.CarWheelDiffrencial;
		CarWheel = carModelObject.CarWheel;
		ForwardWheel = carModelObject.ForwardWheel;

		//For BackLight
		MyBackLights.transform.parent = BodyTransform;
		MyBackLights.transform.localPosition = new Vector3(0, 0, 0);
		MyBackLights.SetPos(carModelObject.RightLight, carModelObject.LeftRight);

		MyDSS.Materials = carModelObject.MyMaterial;
		// One slot more than the model's renderers: the last slot holds ShadowMeshRenderer, so
		// GhostMode blinks the shadow together with the body.
		carMeshRenderers = new MeshRenderer[carModelObject.carMeshRenderers.Length + 1];

		for (int i = 0; i < (carMeshRenderers.Length - 1); i++)
		{
			carMeshRenderers[i] = carModelObject.carMeshRenderers[i];
		}
		carMeshRenderers[carMeshRenderers.Length - 1] = ShadowMeshRenderer;

		// An x of -1 from the model means no override, and the collider keeps its current size.
		if (carModelObject.GetSizeCarCollider().x != -1)
		{
			MyCollider.GetComponent<BoxCollider>().size = carModelObject.GetSizeCarCollider();
		}
		// The same -1 x rule applies to the per-car passenger entry position.
		if (NecessaryInfo.Instance.GetPassengerEnterPosCars(MainManager.Instance.CurrentMacth.Car.MyType).x != -1)
		{
			EnterPassengerToCarPosition.localPosition = NecessaryInfo.Instance.GetPassengerEnterPosCars(MainManager.Instance.CurrentMacth.Car.MyType);
		}
		CoreStart();
	}

	void Start()
	{
		StartGameTime = Time.time;
	}
	/// <summary>
	/// Caches the unscaled tuning, applies Init, refreshes the mirror with the current passengers,
	/// and resets the wear start point and door flags. Runs after SetCarDetails has copied the
	/// model's values.
	/// </summary>
	public void CoreStart()
	{
		MaxSpeedCatch = MaxSpeed;
		ReduceTimeCatch = BrakeReduceSpeedTime;
		StartChanceCatch = StartChance;

		Init();

		if (CoreManager.Instance != null)
			CoreManager.Instance.RefreshMirror(MyPassengers, false);


		lastPlayerZGetUseConsumer = CarTransform.position.z;
		DoorsUsed = new bool[DoorPosition.Length];
		for (int i = 0; i < DoorsUsed.Length; i++)
		{
			DoorsUsed[i] = false;
		}
	}
	/// <summary>
	/// Car z shifted 20 units backward.
	/// </summary>
	public float MyZ
	{
		get
		{
			return CarTransform.position.z - 20;
		}
	}
	#region Car
	/// <summary>
	/// Setting a state raises OnChangeCarState only when the value differs. The switch below still
	/// runs on every assignment, so reassigning the same state repeats its side effects.
	/// </summary>
	public CarState CurrentCarState
	{
		get
		{
			return _currentCarState;
		}
		set
		{
			if (_currentCarState != value)
			{
				if (OnChangeCarState != null)
				{
					OnChangeCarState(value);
				}
			}
			_lastCarState = _currentCarState;
			_currentCarState = value;
			switch (value)
			{
				// Engine off: exhaust, animator and engine audio are stopped and both brakes are
				// released. The ShowLog2 calls mark progress through these steps.
				case CarState.Off:
					MainManager.Instance.ShowLog2("l21");
					ExhaustManager.ChangeExhaustState(ExhaustCarStat.Off);
					MainManager.Instance.ShowLog2("l22");
					BodyAnimator.SetInteger("State", 0);
					MainManager.Instance.ShowLog2("l23");
					BodyAnimator.SetBool("Gas", false);
					MainManager.Instance.ShowLog2("l24");
					CarAudioSystem.Instance.Starting = false;
					MainManager.Instance.ShowLog2("l25");
					CarAudioSystem.Instance.StartEngine = false;
					MainManager.Instance.ShowLog2("l26");
					if (CarAudioSystem.Instance)
					{
						MainManager.Instance.ShowLog2("not singlton null");
					}
					else
					{
						MainManager.Instance.ShowLog2("singlton null");
					}
					CarAudioSystem.Instance.StopDamgeAudio();
					MainManager.Instance.ShowLog2("l27");
					BrakeOff();
					MainManager.Instance.ShowLog2("l28");
					HandBrakeOff();
					MainManager.Instance.ShowLog2("l29");
					CoreManager.Instance._oneCheckConversationUnfinish = false;
					break;
				// Pauses any lane lerp at its current x and clears the crash camera gate, so
				// CamUpdate starts its one-second wait.
				case CarState.Crash:
					ExhaustManager.ChangeExhaustState(ExhaustCarStat.Off);
					BodyAnimator.SetInteger("State", 3);
					BodyAnimator.SetBool("Gas", false);
					ChangeLineLerpPause = true;
					canW = false;
					canGo = false;
					CarAudioSystem.Instance.Starting = false;
					CarAudioSystem.Instance.StopDamgeAudio();

					CoreManager.Instance.SendGameOeverEventToConversation();
					break;
				case CarState.Starting:
					BodyAnimator.SetInteger("State", 1);
					BodyAnimator.SetBool("Gas", false);
					CarAudioSystem.Instance.Starting = true;
					CarAudioSystem.Instance.StartEngine = false;
					CarAudioSystem.Instance.StopDamgeAudio();
					break;
				// Entering Idle starts moving in CoreManager and allows random turn-offs again. It
				// also plays damage audio for a Ruined car and releases the pursuit minigame
				// freeze the first time.
				case CarState.Idle:
					if (!Nim_Manager.Instance.ConversationIsPlay)
					{
						CoreManager.Instance._checkConversationUnfinish();
					}

					CoreManager.Instance.StartMovingCar();
					BodyAnimator.SetInteger("State", 2);
					ExhaustManager.ChangeExhaustState(ExhaustCarStat.Idle);
					BodyAnimator.SetBool("Gas", false);
					CanMakeRandomTurnOff = true;
					CarAudioSystem.Instance.Starting = false;
					CarAudioSystem.Instance.StartEngine = true;

					// RefreshCar sets this flag, so the first Idle after a repechage runs
					// GhostMode once.
					if (RepacheRefresh)
					{
						RepacheRefresh = false;
						StartCoroutine(GhostMode(0f));
					}
					if (CurrentHealth == HealthState.Ruined)
					{
						CarAudioSystem.Instance.StartDamgeAudio();
					}
					if (CoreManager.Instance.IsMinigamePersuit && !CoreManager.Instance.minigamePersuit_FirstStart)
					{
						
						CoreManager.Instance.minigamePersuit_FirstStart = true;
						CoreManager.Instance.FreezeNimMinigamePersuit = false;
					}
					break;
				case CarState.SpeedUp:
					ExhaustManager.ChangeExhaustState(ExhaustCarStat.SpeedUp);
					BodyAnimator.SetInteger("State", 2);
					BodyAnimator.SetBool("Gas", true);
					CarAudioSystem.Instance.Starting = false;
					break;
				case CarState.Braking:
					BodyAnimator.SetInteger("State", 2);
					BodyAnimator.SetBool("Gas", false);
					break;
				case CarState.PassengerEntering:
					BodyAnimator.SetInteger("State", 2);
					CarAudioSystem.Instance.Starting = false;
					break;
				case CarState.Wasted:
					BodyAnimator.SetInteger("State", 0);
					CarAudioSystem.Instance.Starting = false;
					ExhaustManager.ChangeExhaustState(ExhaustCarStat.Off);
					CarAudioSystem.Instance.StopDamgeAudio();
					break;
				case CarState.DriverOut:
					BodyAnimator.SetInteger("State", 4);
					CarAudioSystem.Instance.Starting = false;
					break;
				// Ends the day: engine effects and audio are stopped, then CoreManager is told.
				// Update keeps Speed at 0 in this state.
				case CarState.NIM_EndDay:

					ExhaustManager.ChangeExhaustState(ExhaustCarStat.Off);
					// تغییر بصری و صوتی ماشین برای پایان روز
					if(BodyAnimator != null)
					{
						BodyAnimator.SetInteger("State", 0);
						BodyAnimator.SetBool("Gas", false);
					}
					
					CarAudioSystem.Instance.Starting = false;
					CarAudioSystem.Instance.StartEngine = false;

					CoreManager.Instance.Nim_EndDayFunc();


					break;
				// No side effects. Update and CamUpdate keep the car stopped and on the idle
				// camera.
				case CarState.NIM_Freeze:
					break;
				default:
					break;
			}

		}
	}
	/// <summary>
	/// Speed for Animation
	/// </summary>
	public float Speed
	{
		get
		{
			return _speed;
		}
		// Each write also pushes the value to the body animator and the car audio, so Update's
		// per-frame writes keep both in step.
		set
		{
			_speed = value;
			BodyAnimator.SetFloat("Speed", _speed);
			CarAudioSystem.Instance.Speed = value;
		}
	}
	public int PassengerCapacityMax = 4;
	/// <summary>
	/// Capacity used for pickups: the model's maximum, plus one when the PlusPassenger purchase is
	/// owned.
	/// </summary>
	public int PassengerAvailbeNumber
	{
		get
		{
			if (DataBase.Instance.PlusPassenger.Purchased)
			{
				return PassengerCapacityMax + 1;
			}
			return PassengerCapacityMax;
		}
	}
	#endregion
	#region UpdateCar `PRIVATE` Variable
	/// <summary>
	/// Per-second rates filled by Calcute from MaxSpeed, MinSpeed and the tuning times.
	/// ActiveTutorialMode overwrites BrakeReduceSpeed directly.
	/// </summary>
	float GasAddSpeed;
	float BrakeReduceSpeed;
	float IdleReduceSpeed;
	float OffToIdleAddSpeed;
	public float BrakeReduceSpeedPublic
	{
		get
		{
			return BrakeReduceSpeed;
		}
	}
	float _setedChangeLineTime;
	public bool Braking;
	public bool HandBrake;
	public bool Horning;
	/// <summary>
	/// Set true on entering Idle or when the wait coroutine finishes, and false in TurnOff.
	/// </summary>
	bool CanMakeRandomTurnOff;
	Coroutine WaitForMakeRandomCorotine;


	#endregion

	/// <summary>
	/// Lane change duration: 0.3 s at or below RangeLevelSpeed, 0.2 s above. OnChangeLineClick
	/// takes one value for the whole move.
	/// </summary>
	float _changeLineTime
	{
		get
		{
			if (Speed <= RangeLevelSpeed)
			{
				return 0.3f;
			}
			return 0.2f;
		}
	}
	/// <summary>
	/// Waits s seconds, then rolls for a random engine stall and allows further stalls.
	/// </summary>
	IEnumerator WaitForMakeRandomTurnOff(float s)
	{
		yield return new WaitForSeconds(s);
		MakeRandomForTurnOff();
		CanMakeRandomTurnOff = true;
	}
	/// <summary>
	/// Rolls a random engine stall. Skipped in tutorial mode, outside Idle and SpeedUp, at
	/// standstill, or while an active police unit can detect, is detecting or arresting, or an
	/// ambulance is active. The chance comes from the car's curve at (PileValue+PileValue)/200, so
	/// PileValue 80 samples the curve at 0.8.
	/// </summary>
	public void MakeRandomForTurnOff()
	{
		if (TutorialMode)
		{
			return;
		}
		if (CurrentCarState != CarState.Idle && CurrentCarState != CarState.SpeedUp)
		{
			return;
		}
		if (Speed == 0)
		{
			return;
		}
		if (EnvironmentAdmin.Instance.PoliceActivated)
		{
			if (EnvironmentAdmin.Instance.PoliceActiveObjectClass.CanDetect ||
				EnvironmentAdmin.Instance.PoliceActiveObjectClass.CurrentPoliceCar == PoliceCarState.Detecting ||
				EnvironmentAdmin.Instance.PoliceActiveObjectClass.CurrentPoliceCar == PoliceCarState.Gereftan ||
				EnvironmentAdmin.Instance.AmblanceActive)
			{
				return;
			}
		}
		float chance = MainManager.Instance.CurrentMacth.Car.TurningOffCurve.Evaluate((CoreManager.Instance.MatchDetails.Car.PileValue + CoreManager.Instance.MatchDetails.Car.PileValue) / 200f);
		if (UnityEngine.Random.value < chance)
		{
			TurnOff();
		}
	}
	/// <summary>
	/// True only while accelerating. Passed to the quest system each frame.
	/// </summary>
	[HideInInspector]
	public bool _questAccBool
	{
		get
		{
			if (CurrentCarState == CarState.SpeedUp)
			{
				return true;
			}
			return false;
		}
	}
	/// <summary>
	/// True when the current lane index is 0 or 3.
	/// </summary>
	[HideInInspector]
	public bool _questInSideLines
	{
		get
		{
			if (MyLineController.CurrentLine == 0 || MyLineController.CurrentLine == 3)
			{
				return true;
			}
			return false;
		}
	}
	/// <summary>
	/// Per-frame order matters: exit plan and stall distance, z event, debug keys, wheels,
	/// standstill exits, wear, the per-state speed update, foot brake, handbrake, lane lerp, then
	/// movement using the final Speed, and last the quest, story, save, distance and camera
	/// updates.
	/// </summary>
	void Update()
	{
		if (SceneLoader.Instance.AvailbeScene == Scenes.Map)
		{
          
            // Shows the exit plan for the first passenger whose mode is not OutOfLentgh.
            // GetAvailbeExitPassenger returns null when every waiting passenger is OutOfLentgh.
            if (WantExitPassengers.Count > 0)
            {
                CoreManager.Instance.ActivePassengerExitPlan(GetAvailbeExitPassenger());
            }
            else
            {
                CoreManager.Instance.DeActivePassengerExitPlan();
            }

            // Distance accumulates in every state but is checked only in Idle and SpeedUp. After
            // each roll it resets to zero, so stalls are rolled once per TurningOffDistance
            // driven.
            LastTurnOffDistance = LastTurnOffDistance + Speed * Time.deltaTime;
            if (CurrentCarState == CarState.Idle || CurrentCarState == CarState.SpeedUp)
            {
                if (LastTurnOffDistance >= NecessaryInfo.Instance.TurningOffDistance)
                {
                    MakeRandomForTurnOff();
                    LastTurnOffDistance = 0;
                }
            }

            #region DialogSection

            // Listeners receive the car's z only on frames where it changed.
            if (CarTransform.position.z != _lastPosZ)
            {
                if (PlayerChangePosZEvent != null)
                    PlayerChangePosZEvent(CarTransform.position.z);
            }
            _lastPosZ = CarTransform.position.z;
			_lastSpeed= Speed;
#endregion
			// Keyboard shortcuts in development builds: W for gas, S for brake, Q for jump.
			if (Debug.isDebugBuild)
			{
				if (Input.GetKeyDown(KeyCode.W))
				{
					AccelerationOn();
				}
				else if (Input.GetKeyUp(KeyCode.W))
				{
					AccelerationOff();
				}
				if (Input.GetKeyDown(KeyCode.S))
				{
					BrakeOn();
				}
				else if (Input.GetKeyUp(KeyCode.S))
				{
					BrakeOff();
				}
				if (Input.GetKeyDown(KeyCode.Q))
				{
					Jump();
				}
			}

			if (Speed > 0)
			{
				for (int i = 0; i < CarWheel.Length; i++)
				{
					CarWheel[i].Rotate((RotateWheelsRatio) * Speed * Time.deltaTime, 0, 0);
				}
				for (int i = 0; i < CarWheelDiffrencial.Length; i++)
				{
					CarWheelDiffrencial[i].Rotate((RotateWheelsRatio) * Speed * Time.deltaTime, 0, 0);
				}
			}
			//Check overSpeed
			if (Speed > 30)
			{
				// Reported on every frame while Speed is above 30, not once per episode.
				if (OnAbuseProbabiltityEvent != null)
				{
					OnAbuseProbabiltityEvent(Abuse.Overspeed);
				}
			}
			// At standstill outside Block sections, waiting passengers may leave. The get-out
			// button is shown whenever stopped outside Block sections, and hidden otherwise.
			if (Speed == 0)
			{
				if (CoreManager.Instance.CurrentSectionType != SectionType.Block)
				{
					if (CurrentCarState != CarState.Wasted && CurrentCarState != CarState.Crash && CurrentCarState != CarState.Off)
					{
						
						// At most one passenger leaves per frame, tracked by _exot. OutOfLentgh
						// passengers leave from any lane. The rest need lane 3 when the current
						// exit plan is on the right, otherwise lane 0. In the wrong lane,
						// PassengerExiting takes whether someone already left this frame.
						if (WantExitPassengers.Count > 0)
						{
							bool _exot = false;
							for (int i = 0; i < WantExitPassengers.Count; i++)
							{
								if (!WantExitPassengers[i].Exiting)
								{
									if (WantExitPassengers[i].CurrentMode() == ExitingMode.OutOfLentgh)
									{
										if (!_exot)
										{
											_exot = true;
											PassengerExiting = true;
											MakeCoinRainOnCar(WantExitPassengers[i].CurrentMode());
											WantExitPassengers[i].ExitTaxi(false);
                      
										}
									}
									else if (CoreManager.Instance.CurrentExitPlanRight)
									{
										if (MyLineController.CurrentLine == 3)
										{
											if (!_exot)
											{
												_exot = true;
												PassengerExiting = true;
												MakeCoinRainOnCar(WantExitPassengers[i].CurrentMode());
												WantExitPassengers[i].ExitTaxi(false);
                        
											}
										}
										else
										{
											PassengerExiting = _exot;
										}
									}
									else
									{
										if (MyLineController.CurrentLine == 0)
										{
											if (!_exot)
											{
												_exot = true;
												PassengerExiting = true;
												MakeCoinRainOnCar(WantExitPassengers[i].CurrentMode());
												WantExitPassengers[i].ExitTaxi(false);

                            
											}
										}
										else
										{
											PassengerExiting = _exot;
										}
									}
								}
							}
						}
						else
						{
							PassengerExiting = false;
						}
					}
					
					CoreManager.Instance.ActiveGetOutButton();
				}
				else
				{
					CoreManager.Instance.DeActiveGetOutButton();
				}
			}
			else
			{
				CoreManager.Instance.DeActiveGetOutButton();
			}

            // Applies oil and tire wear each time the car has moved UseConsumerInWhatPer beyond
            // the last wear point.
            if (SceneLoader.Instance.CurrentScene == Scenes.Map)
			{
				if (lastPlayerZGetUseConsumer + UseConsumerInWhatPer <= CarTransform.position.z)
				{
					lastPlayerZGetUseConsumer = CarTransform.position.z;
					MyConsumer.UseOil();
					MyConsumer.UseTire();
				}
			}
			switch (CurrentCarState)
			{
				case CarState.Off:
					break;
				case CarState.Starting:
					// When the rolled start time is reached, the engine catches: battery wear,
					// starting exhaust and engine audio. The state switches to Idle through
					// GoFirstIdle after 0.9 s, and the timer is reset.
					_currentStartingTime += Time.deltaTime;
					if (_currentStartingTime >= StartingCarTime)
					{

						MyConsumer.UsePile();
						ExhaustManager.ChangeExhaustState(ExhaustCarStat.Starting);
						CarAudioSystem.Instance.StartEngine = true;
						CoreManager.Instance.MyGamePlayHUD.Tutorial.SetActive(false);
						Invoke("GoFirstIdle", 0.9f);
						_currentStartingTime = 0;
					}
					// Every DriverManyStartDialog seconds during starting, the driver comments if
					// the rolled start time exceeds 3 s.
					if (Time.time - lastDialogManyStatTime >= NecessaryInfo.Instance.DriverManyStartDialog)
					{

						lastDialogManyStatTime = Time.time;
						if (StartingCarTime > 3)
						{
							DriverVoices.Instance.Play(DriverVoices.DriverDiloges.StartingWithManyTry);
						}
					}
					break;
				case CarState.Idle:
					#region Idle
					// Pulls Speed toward MinSpeed: it decelerates at IdleReduceSpeed from above
					// and accelerates at OffToIdleAddSpeed from below. It snaps to MinSpeed when
					// the next step would overshoot. Example: MinSpeed 5, Speed 4.99, rate 2.5, dt
					// 0.02 gives 5.04, which overshoots, so Speed becomes 5.
					if (!PassengerExiting)
					{
						if (Speed - IdleReduceSpeed * Time.deltaTime >= MinSpeed)
						{
							Speed = Speed - IdleReduceSpeed * Time.deltaTime;
						}
						else if (Speed + OffToIdleAddSpeed * Time.deltaTime <= MinSpeed)
						{
							Speed = Speed + OffToIdleAddSpeed * Time.deltaTime;
						}
						else
						{
							Speed = MinSpeed;
						}
					}
					else
					{
						Speed = 0;
					}
					#endregion
					break;
				case CarState.SpeedUp:

					// The air trail shows only above twice MinSpeed.
					if (MyAirTrailSystem != null)
					{
						if (Speed > MinSpeed * 2)
						{
							MyAirTrailSystem.Activate();
						}
						else
						{
							MyAirTrailSystem.Deactive();
						}
					}
					// Free acceleration adds any stored launch boost, then GasAddSpeed*dt, capped
					// at MaxSpeed. A passenger exit holds speed unchanged.
					if (!Braking && !HandBrake)
					{
						if (!PassengerExiting)
						{
							BodyAnimator.SetBool("Shake", false);
							Speed += _takeOffSpeed;
							Speed = Mathf.Min(Speed + GasAddSpeed * Time.deltaTime, MaxSpeed);
							_takeOffSpeed = 0;
						}
					}
					else
					{
						// Gas with a brake held at zero speed charges the launch boost by
						// GasAddSpeed per frame, not per second, clamped to MaxSpeed/5. It also
						// shakes the body and spins the driven wheels in place.
						if (Speed == 0)
						{
							_takeOffSpeed += (GasAddSpeed);
							_takeOffSpeed = Mathf.Clamp(_takeOffSpeed, 0, MaxSpeed / 5);
							BodyAnimator.SetBool("Shake", true);
							for (int i = 0; i < CarWheelDiffrencial.Length; i++)
							{
								CarWheelDiffrencial[i].Rotate((RotateWheelsRatio * 10) * Time.deltaTime, 0, 0);
							}
						}
					}
					break;
				// Blends from the entry speed to the jump speed by the fraction of the ramp
				// distance covered. With start 100, distance 20 and the car at 110, Speed is
				// halfway. Mathf.Lerp clamps, so past the end it stays at the jump speed.
				case CarState.BeforeJump:
					Speed = Mathf.Lerp(_catchJumpSpeed, _jumpSpeed, (CarTransform.position.z - (_startJumpRoadPos)) / _deltaPosJumpRoad);
					break;
				case CarState.Braking:
					break;
				case CarState.Crash:
					Speed = 0;
					break;
				case CarState.PassengerEntering:
					Speed = 0;
					break;
				case CarState.Jump:

					break;
				case CarState.Wasted:
					Speed = 0;
					break;
				case CarState.NIM_EndDay:
					Speed = 0;
					break;
				case CarState.NIM_Freeze:
					Speed = 0;
					break;

				default:
					break;
			}
			// Foot brake: removes BrakeReduceSpeed*dt each frame. When that would go below zero,
			// Speed becomes 0, a Stop abuse is raised, and a pickup is tried unless the state is
			// Wasted, Off, Starting, NIM_Freeze or Crash.
			if (Braking)
			{
				_brakingDistance += Speed * Time.deltaTime;
				if (Speed - BrakeReduceSpeed * Time.deltaTime >= 0)
				{
					Speed = Speed - BrakeReduceSpeed * Time.deltaTime;
				}
				else
				{
					if (OnAbuseProbabiltityEvent != null)
					{
						OnAbuseProbabiltityEvent(Abuse.Stop);
					}
					Speed = 0;
					if (CurrentCarState != CarState.Wasted && CurrentCarState != CarState.Off && CurrentCarState != CarState.Starting && CurrentCarState != CarState.NIM_Freeze && CurrentCarState != CarState.Crash )
					{
						if (MyPassengers.Count < PassengerAvailbeNumber)
						{
							// FindPassenger must run before the switch, because it sets
							// CurrentDetectedPassengerState as a side effect. A passenger ahead of
							// the car's back boards directly, and one behind boards only while the
							// horn is held.
							if (FindPassenger() != null)
							{
								switch (CurrentDetectedPassengerState)
								{
									case DetectPassegerState.Forward:

										AddPassenger(FindPassenger());
										// AddPassenger appends, so the newly found passenger is
										// expected at the end of the list.
										MyPassengers[MyPassengers.Count - 1].MyPlayer = this;
										if (!MyPassengers[MyPassengers.Count - 1].PassengerGoingExit)
										{
											// The callback finishes boarding only when entry
											// succeeded. PassengerEnter then switches to
											// PassengerEntering, which holds speed at 0 and makes
											// FindPassenger return null.
											MyPassengers[MyPassengers.Count - 1].EnterTheTaxi((entered, shipment, type, passengerRefrence) =>
											{
												if (entered)
												{
													PassengerEnterEnd(shipment, type, passengerRefrence);
												}
											});
											PassengerEnter();
										}
										break;
									case DetectPassegerState.Backward:
										if (Horning)
										{
											AddPassenger(FindPassenger());
											MyPassengers[MyPassengers.Count - 1].MyPlayer = this;
											if (!MyPassengers[MyPassengers.Count - 1].PassengerGoingExit)
											{
												MyPassengers[MyPassengers.Count - 1].EnterTheTaxi((entered, shipment, type, passengerRefrence) =>
												{
													if (entered)
													{
														PassengerEnterEnd(shipment, type, passengerRefrence, true);
													}
												});
												PassengerEnter();
											}
										}
										break;
									case DetectPassegerState.NotAvailbe:
										break;
									default:
										break;
								}
							}
						}
						else
						{
							// With every seat taken and a passenger detected in Idle, a
							// notification text is shown.
							if (!PassengerExiting)
							{
								if (CurrentCarState == CarState.Idle)
								{
									if (DetectPassenger != null)
									{
										CoreManager.Instance.MyNotfication.Show(".ﻩﺪﺷ ﻞﯿﻤﻜﺗ ﻦﯿﺷﺎﻣ ﺖﯿﻓﺮﻇ");
									}
								}
							}
						}
					}
				}
			}
			// Handbrake removes three times the brake rate per frame and lays tire trails while
			// slowing. Example: rate 10, dt 0.02 gives 0.6 per frame. A Stop abuse is raised every
			// frame it is held. At zero, the jump animator is disabled and SpeedZero is set, and
			// HandBrakeOff undoes both.
			if (HandBrake)
			{
				_brakingDistance += Speed * Time.deltaTime;
				if (OnAbuseProbabiltityEvent != null)
				{
					OnAbuseProbabiltityEvent(Abuse.Stop);
				}
				if (Speed - BrakeReduceSpeed * Time.deltaTime * 3 >= 0)
				{
					Speed = Speed - BrakeReduceSpeed * Time.deltaTime * 3;
					CoreManager.Instance.MakeTireTrail();
				}
				else
				{
					Speed = 0;
					JumpAnimator.enabled = false;
					BodyAnimator.SetBool("SpeedZero", true);
				}
				// Unlike the foot brake, pickup here is tried on every handbrake frame and only
				// Wasted, Off and Starting block it.
				if (CurrentCarState != CarState.Wasted && CurrentCarState != CarState.Off && CurrentCarState != CarState.Starting )
				{
					if (MyPassengers.Count < PassengerAvailbeNumber)
					{
						if (FindPassenger() != null)
						{
							switch (CurrentDetectedPassengerState)
							{
								case DetectPassegerState.Forward:

									AddPassenger(FindPassenger());
									MyPassengers[MyPassengers.Count - 1].MyPlayer = this;
									if (!MyPassengers[MyPassengers.Count - 1].PassengerGoingExit)
									{
										MyPassengers[MyPassengers.Count - 1].EnterTheTaxi((entered, shipment, type, passengerRefrence) =>
										{
											if (entered)
											{
												PassengerEnterEnd(shipment, type, passengerRefrence);
											}
										});
										PassengerEnter();
									}
									break;
								case DetectPassegerState.Backward:
									if (Horning)
									{
										AddPassenger(FindPassenger());
										MyPassengers[MyPassengers.Count - 1].MyPlayer = this;
										if (!MyPassengers[MyPassengers.Count - 1].PassengerGoingExit)
										{
											MyPassengers[MyPassengers.Count - 1].EnterTheTaxi((entered, shipment, type, passengerRefrence) =>
											{
												if (entered)
												{
													PassengerEnterEnd(shipment, type, passengerRefrence, true);
												}
											});
											PassengerEnter();
										}
									}
									break;
								case DetectPassegerState.NotAvailbe:
									break;
								default:
									break;
							}
						}
					}
					else
					{
						if (!PassengerExiting)
						{
							if (CurrentCarState == CarState.Idle)
							{
								if (DetectPassenger != null)
								{
									CoreManager.Instance.MyNotfication.Show(".ﻩﺪﺷ ﻞﯿﻤﻜﺗ ﻦﯿﺷﺎﻣ ﺖﯿﻓﺮﻇ");
								}
							}
						}
					}
				}
			}
			#region Lerp Area
			// Interpolates x from the start to the target lane over the duration chosen at the
			// start, while the z position keeps the current value. Mathf.Lerp clamps, so once t
			// passes the duration x lands exactly on the target and the equality check below ends
			// the move. At 0.2 s and 50 fps that takes about 10 frames. A crash pauses the lerp in
			// place.
			if (ChangeLineLerp && !ChangeLineLerpPause)
			{
				t = t + Time.deltaTime;
				MainManager.Instance.ShowLog2("L1 " + t);
				Vector3 tt = CarTransform.position;
				MainManager.Instance.ShowLog2("L2 ");
				tt.x = Mathf.Lerp(_lastPos.x, _catchPos.x, t / _setedChangeLineTime);
				MainManager.Instance.ShowLog2("L3 ");
				CarTransform.position = tt;
				MainManager.Instance.ShowLog2("L4 ");
				// On arrival, a pending Mooii move reacts only if the car is still in Idle,
				// Braking or SpeedUp. The front wheels are straightened and the animator's lane
				// flags are cleared.
				if (CarTransform.position.x == _catchPos.x)
				{
					MainManager.Instance.ShowLog2("L5 ");
					if (ThisIsMooiiMove)
					{
						if (CurrentCarState == CarState.Idle ||
							CurrentCarState == CarState.Braking ||
							CurrentCarState == CarState.SpeedUp)
						{
							Mooooiii();
							ThisIsMooiiMove = false;
						}
					}
					ChangeLineLerp = false;
					if (BodyAnimator.GetBool("ChangeLineRight"))
					{
						for (int i = 0; i < ForwardWheel.Length; i++)
						{
							ForwardWheel[i].localRotation = Quaternion.AngleAxis(0, Vector3.up);
						}
					}
					else if (BodyAnimator.GetBool("ChangeLineLeft"))
					{
						for (int i = 0; i < ForwardWheel.Length; i++)
						{
							ForwardWheel[i].localRotation = Quaternion.AngleAxis(0, Vector3.up);
						}
					}
					BodyAnimator.SetBool("ChangingLine", false);
					BodyAnimator.SetBool("ChangeLineRight", false);
					BodyAnimator.SetBool("ChangeLineLeft", false);
				}
			}
			#endregion
			
			// Movement happens after all speed changes this frame, so braking and lerps affect the
			// same frame's travel.
			if (CurrentCarState == CarState.Jump)
			{
				CarTransform.Translate(0, 0, JumpSpeedRatio * Speed * Time.deltaTime);
			}
			else
			{
				CarTransform.Translate(0, 0, Speed * Time.deltaTime);
			}
			// Besides distance, the quest system receives the side-lane and accelerating flags and
			// Speed*4.
			QuestManager.Instance.DistanceCovered(Speed * Time.deltaTime, _questInSideLines, _questAccBool, Speed * 4);
			StoryManager.Instance.PlayerLeftDistance(Speed * Time.deltaTime);
			// Saves story progress when the rounded elapsed time is a multiple of 5 not saved yet.
			// At 4.6 s it rounds to 5 and saves, at 5.4 s it is skipped, and the next save comes
			// near 10 s. The start is skipped because 0 equals the initial last value.
			timeSaveProgressCurrent += Time.deltaTime;
			if (Mathf.RoundToInt(timeSaveProgressCurrent) % 5 == 0 && Mathf.RoundToInt(timeSaveProgressCurrent) != lastSaveSecondeProgress)
			{
				lastSaveSecondeProgress = Mathf.RoundToInt(timeSaveProgressCurrent);
				StoryManager.Instance.ActiveStoryLine.SaveProgress();
			}
			TotalDistance += Speed * Time.deltaTime;

			if (Speed* 4 > LeagueRewards.Instance.Speed)
			{
				TotalDistanceOverSpeed += Speed * Time.deltaTime;
			}
			
			Vector3 temp = new Vector3(-2, 2, -3);
			Vector3 desiredposition = CarTransform.position + temp;
			desiredposition.z -= (Speed - _lastSpeed) * Time.deltaTime * (CameraRatioDistance);
			// The camera follows after the car has moved this frame.
			CamUpdate();
		}
	}
	/// <summary>
	/// Called by name from the Starting branch 0.9 s after the engine catches. The one-try line
	/// plays for start times of 3 s or less, matching the many-tries line used above 3 s.
	/// </summary>
	void GoFirstIdle()
	{
		CurrentCarState = CarState.Idle;
		if (StartingCarTime <= 3)
		{
			DriverVoices.Instance.Play(DriverVoices.DriverDiloges.StartingWithOneTry);
		}
	}
	/// <summary>
	/// Maps the car state to a camera state. The jump, before-jump and driver-out states follow
	/// BodyTransform, so the camera tracks the animated body.
	/// </summary>
	void CamUpdate()
	{
		switch (CurrentCarState)
		{
			case CarState.Off:
				if (MyCameraSystem != null)
				{
					if (CoreManager.Instance.IsMinigamePersuit)
					{
						MyCameraSystem.UpdateTransfrom(CameraStates.StartMinigamePersuit, CarTransform.position, CarTransform.rotation);
					}
					else
					{
						MyCameraSystem.UpdateTransfrom(CameraStates.Off, CarTransform.position, CarTransform.rotation);
					}
				}
				break;
			case CarState.Starting:
				if (MyCameraSystem != null && !CoreManager.Instance.IsMinigamePersuit)
				{
					MyCameraSystem.UpdateTransfrom(CameraStates.Starting, CarTransform.position, CarTransform.rotation);
				}
				break;
			case CarState.Idle:
				if (MyCameraSystem != null)
				{
					MyCameraSystem.UpdateTransfrom(CameraStates.Idel, CarTransform.position, CarTransform.rotation);
				}
				break;
			case CarState.SpeedUp:
				if (MyCameraSystem != null)
				{
					MyCameraSystem.UpdateTransfrom(CameraStates.Acceleration, CarTransform.position, CarTransform.rotation);
				}
				break;
			case CarState.Braking:
				if (MyCameraSystem != null)
				{
					MyCameraSystem.UpdateTransfrom(CameraStates.Braking, CarTransform.position, CarTransform.rotation);
				}
				break;
			// The crash camera is used only after the one-second wait started the first time this
			// branch runs.
			case CarState.Crash:
				if (canGo)
				{
					if (MyCameraSystem != null)
					{
						MyCameraSystem.UpdateTransfrom(CameraStates.Crash, CarTransform.position, CarTransform.rotation);
					}
				}
				else
				{
					if (!canW)
					{
						canW = true;
						StartCoroutine(WaitForChangeCameraCrash(1f));
					}
				}
				break;
			// Speed is also forced to 0 here, in addition to the Update branch.
			case CarState.PassengerEntering:
				Speed = 0;
				break;
			case CarState.Jump:
				if (MyCameraSystem != null)
				{
					MyCameraSystem.UpdateTransfrom(CameraStates.Idel, BodyTransform.position, CarTransform.rotation);
				}
				break;
			case CarState.BeforeJump:
				if (MyCameraSystem != null)
				{
					MyCameraSystem.UpdateTransfrom(CameraStates.Idel, BodyTransform.position, CarTransform.rotation);
				}
				break;
			case CarState.Wasted:
				break;
			case CarState.DriverOut:
				if (MyCameraSystem != null)
				{
					MyCameraSystem.UpdateTransfrom(CameraStates.DriverOut, BodyTransform.position, CarTransform.rotation);
				}
				break;
			case CarState.NIM_Freeze:
				if (MyCameraSystem != null)
				{
					MyCameraSystem.UpdateTransfrom(CameraStates.Idel, CarTransform.position, CarTransform.rotation);
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Opens the crash camera gate after s seconds.
	/// </summary>
	IEnumerator WaitForChangeCameraCrash(float s)
	{
		yield return new WaitForSeconds(s);
		canGo = true;
	}
	#region Passenger_Driver
	/// <summary>
	/// Waiting state for a shipment passenger. AccelerationOn leaves it by dropping an unconfirmed
	/// shipment passenger.
	/// </summary>
	public void PassengerShipmentWait()
	{
		CurrentCarState = CarState.PassengerWithShipmentWaiting;
	}
	/// <summary>
	/// MyPassengers holds passengers in boarding order. WantExitPassengers is filled by their
	/// disembark events. DetectPassenger is the candidate registered through UseMeForPassenger.
	/// </summary>
	public List<Passenger> MyPassengers;
	public List<Passenger> WantExitPassengers;
	public Passenger DetectPassenger;
	public bool PassengerExiting;
	/// <summary>
	/// Ignores a passenger already on board, so the disembark handler is subscribed only once per
	/// boarding.
	/// </summary>
	public void AddPassenger(Passenger p)
	{
		for (int i = 0; i < MyPassengers.Count; i++)
		{
			if (MyPassengers[i] == p)
			{
				return;
			}
		}
		MyPassengers.Add(p);
		p.OnDisembarkEvent += p_OnDisembarkEvent;
	}
	/// <summary>
	/// Queues the passenger for exit and forwards the request to listeners.
	/// </summary>
	void p_OnDisembarkEvent(Passenger p)
	{
		WantExitPassengers.Add(p);
		if (OnWantToDisembarkEvent != null)
		{
			OnWantToDisembarkEvent(p);
		}
	}
	/// <summary>
	/// First waiting passenger whose mode is not OutOfLentgh, or null when none qualify.
	/// </summary>
	public Passenger GetAvailbeExitPassenger()
	{
		for (int i = 0; i < WantExitPassengers.Count; i++)
		{
			if (WantExitPassengers[i].CurrentMode() != ExitingMode.OutOfLentgh)
			{
				return WantExitPassengers[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns false for null, otherwise whether the passenger is in MyPassengers.
	/// </summary>
	public bool ThisPassengerIsInCar(Passenger p = null)
	{
		
		if (p == null)
		{
			return false;
		}
		for (int i = 0; i < MyPassengers.Count; i++)
		{
			if (p == MyPassengers[i])
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Drops a coin pack on the car, sized by exit mode: Green 3, Yellow 2, Red 1, OutOfLentgh 0.
	/// The null check covers only a pooled object without a ShipmentCoinPack.
	/// </summary>
	public void MakeCoinRainOnCar(ExitingMode b = ExitingMode.Green)
	{
		ShipmentCoinPack temp = EnvironmentAdmin.Instance.CoinPackPool.GetFreeRandom().GetComponent<ShipmentCoinPack>();
		int coinLevel = 0;
		if (temp != null)
		{
			switch (b)
			{
				case ExitingMode.Green:
					coinLevel = 3;
					break;
				case ExitingMode.Yellow:
					coinLevel = 2;
					break;
				case ExitingMode.Red:
					coinLevel = 1;
					break;
				case ExitingMode.OutOfLentgh:
					coinLevel = 0;
					break;
				default:
					break;
			}
			temp.Active(CarTransform.position, coinLevel);
		}
	}
	public void PassengerEnter()
	{
		CurrentCarState = CarState.PassengerEntering;
	}
	/// <summary>
	/// Story boarding counterpart of PassengerEnterEnd. It counts the passenger, handles a
	/// confirmed shipment and returns to Idle, without quest reports or voices.
	/// </summary>
	public void PassengerStoryEnterEnd(bool shipment, PassengerType type, Passenger p, bool byHorn = false)
	{
		//Passenger Enter Statistics
		CurrnetPassengerCount += 1;
		//**********************
		if (shipment)
		{
			if (MyPassengers[MyPassengers.Count - 1].ShipmentOk)
			{
				CoreManager.Instance.DeactiveDriverCamera();
				if (CurrentCarState != CarState.Wasted)
				{
					CurrentCarState = CarState.Idle;
				}
			}
		}
		bool IsPassengerFull = false;
		if (MyPassengers.Count == PassengerAvailbeNumber)
		{
			IsPassengerFull = true;
		}
		else
		{
			IsPassengerFull = false;
		}

		BackToIdel();
	}
	/// <summary>
	/// Finishes a normal boarding: shows the mirror HUD, returns to Idle, and counts the passenger.
	/// A confirmed shipment closes the driver camera. Quests get the type, horn flag and whether
	/// the car is now full, and voice lines play.
	/// </summary>
	public void PassengerEnterEnd(bool shipment, PassengerType type, Passenger p, bool byHorn =false)
	{
		Debug.LogWarning("Shipppppppppp" + p.name + "ssss:::" + shipment);
		CoreManager.Instance.MyMirrorHUD.Show();
		
		BackToIdel();
		//Passenger Enter Statistics
		CurrnetPassengerCount += 1;
		//**********************
		if (shipment)
		{
			if (MyPassengers[MyPassengers.Count - 1].ShipmentOk)
			{
				CoreManager.Instance.DeactiveDriverCamera();
				if (CurrentCarState != CarState.Wasted)
				{
					CurrentCarState = CarState.Idle;
				}
			}
		}
		bool IsPassengerFull = false;
		if (MyPassengers.Count == PassengerAvailbeNumber)
		{
			IsPassengerFull = true;
		}
		else
		{
			IsPassengerFull = false;
		}
		QuestManager.Instance.PickedUpPassenger(type, byHorn, IsPassengerFull);
		if (shipment)
		{
			p.PlayVoice(PassengerVoices.PassengerDialogs.WantEnter);
		}
		else
		{
			p.PlayVoice(PassengerVoices.PassengerDialogs.WantEnter, PassengerVoices.PassengerDialogs.WantEnterWithoutBar);
		}
		// The enum name's last letter picks the driver's line pair: names ending in "m" use the
		// EnterPassengerMale set.
		if (type.ToString().EndsWith("m"))
		{
			DriverVoices.Instance.Play(DriverVoices.DriverDiloges.EnterPassengerMale, DriverVoices.DriverDiloges.EnterPassenger);
		}
		else
		{
			DriverVoices.Instance.Play(DriverVoices.DriverDiloges.EnterPassenger, DriverVoices.DriverDiloges.EnterPassengerFemale);
		}
		
	}
	/// <summary>
	/// Returns to Idle unless Wasted or crashed, releasing any held brake and refreshing the
	/// mirror.
	/// </summary>
	public void BackToIdel()
	{
		if (CurrentCarState != CarState.Wasted && CurrentCarState != CarState.Crash)
		{
			CurrentCarState = CarState.Idle;
			if (Braking)
			{
				BrakeOff();
			}
			if (HandBrake)
			{
				HandBrakeOff();
			}
			CoreManager.Instance.RefreshMirror(MyPassengers, true);
		}
	}
	
	/// <summary>
	/// Sets CurrentDetectedPassengerState as a side effect. Forward means the passenger's look-at
	/// point is beyond CarBackPosition in z, and anything else counts as Backward. Returns null
	/// while a passenger is already entering.
	/// </summary>
	public Passenger FindPassenger()
	{
		if (CurrentCarState != CarState.PassengerEntering)
		{
			if (DetectPassenger != null)
			{
				if (DetectPassenger.LookAterTransfrom.position.z > CarBackPosition.position.z)
				{
					CurrentDetectedPassengerState = DetectPassegerState.Forward;
					return DetectPassenger;
				}
				else
				{
					CurrentDetectedPassengerState = DetectPassegerState.Backward;
					return DetectPassenger;
				}
			}
			else
			{
				CurrentDetectedPassengerState = DetectPassegerState.NotAvailbe;
				return null;
			}
		}
		CurrentDetectedPassengerState = DetectPassegerState.NotAvailbe;
		return null;
	}
	/// <summary>
	/// Registers the passenger a pickup will use. A later call replaces an earlier one.
	/// </summary>
	public void UseMeForPassenger(Passenger p)
	{
		DetectPassenger = p;
	}
	/// <summary>
	/// Clears the candidate only if it is still this passenger, so a newer registration survives.
	/// </summary>
	public void DontUseMeForPassenger(Passenger p)
	{
		if (DetectPassenger == p)
		{
			DetectPassenger = null;
		}
	}
	/// <summary>
	/// Removes a passenger who left mid-ride and unsubscribes. Entries in WantExitPassengers are
	/// left as they are.
	/// </summary>
	public void PassengerJumpDown(Passenger p)
	{
		MyPassengers.Remove(p);
		p.OnDisembarkEvent -= p_OnDisembarkEvent;
		CoreManager.Instance.RefreshMirror(MyPassengers, false);

	}
	/// <summary>
	/// The empty flag is computed before removal: a count of 1 means this passenger was the last
	/// one. The passenger is then removed from both lists and unsubscribed.
	/// </summary>
	public void ExitPassneger(Passenger p)
	{
		bool IsPassengerEmpty = false;
		if (MyPassengers.Count == 1)
		{
			IsPassengerEmpty = true;
		}
		else
		{
			IsPassengerEmpty = false;
		}
		QuestManager.Instance.DropOffPassenger(p.MyType, IsPassengerEmpty);
		MyPassengers.Remove(p);
		WantExitPassengers.Remove(p);
		p.OnDisembarkEvent -= p_OnDisembarkEvent;
	}
	#endregion
	#region Cotrol
	public delegate void ChangePozDelegate(float z);
	public delegate void WantToDisembark(Passenger p);
	public enum RightOrLeft
	{
		Right = 0,
		Left = 1,
	}
	public event ChangePozDelegate PlayerChangePosZEvent;
	public event WantToDisembark OnWantToDisembarkEvent;
	public event Action<CarState> OnChangeCarState;
	public event Action<Abuse> OnAbuseProbabiltityEvent;
	#region access
	/// <summary>
	/// Gas pedal down: Off begins starting the engine, Idle switches to SpeedUp with gas audio. In
	/// the shipment-waiting state, the car returns to Idle and drops the last passenger if their
	/// shipment is not confirmed.
	/// </summary>
	public void AccelerationOn()
	{
		switch (CurrentCarState)
		{
			case CarState.Off:
				CurrentCarState = CarState.Starting;
				break;
			case CarState.Starting:

				break;
			case CarState.Idle:
				CurrentCarState = CarState.SpeedUp;
				CarAudioSystem.Instance.Gas = true;
				break;
			case CarState.SpeedUp:
				break;
			case CarState.Braking:
				break;
			case CarState.PassengerWithShipmentWaiting:
				if (CurrentCarState != CarState.Wasted)
				{
					if (Braking)
					{
						BrakeOff();
					}
					if (HandBrake)
					{
						HandBrakeOff();
					}
					CurrentCarState = CarState.Idle;
					if (MyPassengers[MyPassengers.Count - 1].WithShipment && !MyPassengers[MyPassengers.Count - 1].ShipmentOk)
					{
						Debug.Log("Removed " + MyPassengers[MyPassengers.Count - 1]);
						MyPassengers[MyPassengers.Count - 1].Refresh();
						MyPassengers.Remove(MyPassengers[MyPassengers.Count - 1]);
						CoreManager.Instance.RefreshMirror(MyPassengers, false);
					}
					Braking = false;
					HandBrake = false;
				}
				break;
			default:
				break;
		}
	}
	/// <summary>
	/// Each s seconds rolls against StartChance. On success it applies battery wear and starting
	/// exhaust, and goes Idle after 0.5 s. On failure it schedules itself again after 1 s.
	/// </summary>
	IEnumerator WaitForStartCar(float s)
	{
		yield return new WaitForSeconds(s);
		if (UnityEngine.Random.Range(0f, 1f) < StartChance)
		{
			MyConsumer.UsePile();

			ExhaustManager.ChangeExhaustState(ExhaustCarStat.Starting);

			yield return new WaitForSeconds(0.5f);

			CurrentCarState = CarState.Idle;
			StopCoroutine(WaitForMakeRandomCorotine);
		}
		else
		{
			_myCoroutine = WaitForStartCar(1);
			StartCoroutine(_myCoroutine);
		}
	}
	/// <summary>
	/// Gas released: Starting falls back to Off, so the engine must be held to start, and SpeedUp
	/// returns to Idle. The air trail and body shake always stop.
	/// </summary>
	public void AccelerationOff()
	{
		MyAirTrailSystem.Deactive();
		switch (CurrentCarState)
		{
			case CarState.Off:

				break;
			case CarState.Starting:
				CurrentCarState = CarState.Off;
				break;
			case CarState.Idle:
				break;
			case CarState.SpeedUp:
				if (CurrentCarState != CarState.Wasted)
				{
					CurrentCarState = CarState.Idle;
					CarAudioSystem.Instance.Gas = false;
				}
				break;
			case CarState.Braking:
				break;
			default:
				break;
		}
		BodyAnimator.SetBool("Shake", false);
	}
	/// <summary>
	/// Handbrake engages only in Idle or SpeedUp and only while the foot brake is not held, so the
	/// two brakes exclude each other.
	/// </summary>
	public void HandBrakeOn()
	{
		if (!Braking)
		{
			switch (CurrentCarState)
			{
				case CarState.Off:

					break;
				case CarState.Starting:
					break;
				case CarState.Idle:
					_brakingDistance = 0;
					HandBrake = true;
					JumpAnimator.SetBool("HandBrake", true);
					BodyAnimator.SetBool("HandBrake", true);
					CarAudioSystem.Instance.HandBrake = true;
					break;
				case CarState.SpeedUp:
					_brakingDistance = 0;
					HandBrake = true;
					JumpAnimator.SetBool("HandBrake", true);
					BodyAnimator.SetBool("HandBrake", true);
					CarAudioSystem.Instance.HandBrake = true;
					break;
				case CarState.Braking:
					break;
				case CarState.Crash:
					break;
				case CarState.PassengerEntering:
					break;
				case CarState.Jump:
					break;
				case CarState.Wasted:
					break;
				case CarState.DriverOut:
					break;
				default:
					break;
			}
		}
	}
	/// <summary>
	/// Always releases handbrake state and animators, re-enables the jump animator disabled at a
	/// stop, and reports the braking distance for brake pad wear.
	/// </summary>
	public void HandBrakeOff()
	{
		CarAudioSystem.Instance.HandBrake = false;
		HandBrake = false;
		JumpAnimator.enabled = true;
		JumpAnimator.SetBool("HandBrake", false);
		BodyAnimator.SetBool("HandBrake", false);
		BodyAnimator.SetBool("SpeedZero", false);
		MyConsumer.UseBreakePad(_brakingDistance);
		switch (CurrentCarState)
		{
			case CarState.Off:

				break;
			case CarState.Starting:
				break;
			case CarState.Idle:
				break;
			case CarState.SpeedUp:
				break;
			case CarState.Braking:
				break;
			case CarState.Crash:
				break;
			case CarState.PassengerEntering:
				break;
			case CarState.Jump:
				break;
			case CarState.Wasted:
				break;
			case CarState.DriverOut:
				break;
			default:
				break;
		}
	}
	/// <summary>
	/// Foot brake engages only in Idle or SpeedUp and only without the handbrake. It resets the
	/// braking distance and lights the back lights.
	/// </summary>
	public void BrakeOn()
	{
		if (!HandBrake)
		{
			switch (CurrentCarState)
			{
				case CarState.Off:

					break;
				case CarState.Starting:
					break;
				case CarState.Idle:
					_brakingDistance = 0;
					BodyAnimator.SetBool("Brake", true);
					Braking = true;
					MyBackLights.TurnOn();
					CarAudioSystem.Instance.Brake = true;
					break;
				case CarState.SpeedUp:
					_brakingDistance = 0;
					BodyAnimator.SetBool("Brake", true);

					Braking = true;
					CarAudioSystem.Instance.Brake = true;
					MyBackLights.TurnOn();
					break;
				case CarState.Braking:
					break;
				default:
					break;
			}
		}
	}
	/// <summary>
	/// Always releases the foot brake and reports braking distance for wear. Only the Braking state
	/// changes back to Idle.
	/// </summary>
	public void BrakeOff()
	{
		BodyAnimator.SetBool("Brake", false);
		Braking = false;
		CarAudioSystem.Instance.Brake = false;
		MyBackLights.TurnOff();
		MyConsumer.UseBreakePad(_brakingDistance);

		switch (CurrentCarState)
		{
			case CarState.Off:

				break;
			case CarState.Starting:
				break;
			case CarState.Idle:
				break;
			case CarState.SpeedUp:
				break;
			case CarState.Braking:
				if (CurrentCarState != CarState.Wasted)
				{
					CurrentCarState = CarState.Idle;
				}
				break;
			default:
				break;
		}
	}
	/// <summary>
	/// Swaps the body collider for the jump collider and triggers the jump animation.
	/// JumpBackToIdle swaps them back. Quests, league counters and statistics are credited, and a
	/// voice line plays.
	/// </summary>
	public void Jump()
	{
		CurrentCarState = CarState.Jump;
		MyCollider.enabled = false;
		JumpCollider.SetActive(true);
		JumpAnimator.SetTrigger("Jump");

		CarAudioSystem.Instance.PlayJumpSound();
		#region For Quest
		QuestManager.Instance.Jumped();
		#endregion
		#region LeaguJumps
		LeagueRewards.Instance.AddValue(LeagueRewards.LeagueType.JumpAll, 1);
		LeagueRewards.Instance.AddValue(LeagueRewards.LeagueType.JumpMatch, 1);
		#endregion

		#region Jump SD
		StatisticsData.Instance.AddSdValue(StatisticsData.SDType.JumpCount, 1);
		#endregion

		//Passenger,Driver Dialog
		PlayJumpAndMooiiDrvierOrPassengers(true);
	}
	/// <summary>
	/// Stores the entry speed, ramp start z, ramp length and target speed that the BeforeJump lerp
	/// in Update reads.
	/// </summary>
	public void EnterToJumpPos(float jumpSpeed, float startPos, float distance)
	{
		_lastCarState = CarState.Idle;
		CurrentCarState = CarState.BeforeJump;
		_catchJumpSpeed = Speed;
		_deltaPosJumpRoad = distance;
		_startJumpRoadPos = startPos;
		_jumpSpeed = jumpSpeed;
	}
	/// <summary>
	/// JumpBackToIdle
	/// </summary>
	public void JumpBackToIdle()
	{
		// Restores the body collider. Wasted and Crash keep their state instead of returning to
		// Idle.
		MyCollider.enabled = true;
		JumpCollider.SetActive(false);
		if (CurrentCarState != CarState.Wasted && CurrentCarState != CarState.Crash)
		{
			CurrentCarState = CarState.Idle;
		}
	}

	#endregion
	#region Interact
	/// <summary>
	/// Collision dispatch by tag. A Stopple obstacle crashes the car unless it is in a stopped,
	/// entering, exiting, driver-out, off, wasted or crashed state. Quests are told which obstacle
	/// type was hit.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Obstacle")
		{
			other.gameObject.GetComponent<Obstacle>().Interact();
			if (other.GetComponent<Obstacle>().Field == ObstacleField.Stopple)
			{
				if (CurrentCarState != CarState.DriverOut && CurrentCarState != CarState.PassengerEntering && CurrentCarState != CarState.Wasted && CurrentCarState != CarState.PassengerWithShipmentWaiting && CurrentCarState != CarState.Off && CurrentCarState != CarState.Crash && CurrentCarState != CarState.PassengerExiting)
				{
					Crash(CrashType.Forward, other.GetComponent<EnvironmentObject>());
				}
			}
			switch (other.gameObject.GetComponent<Obstacle>().Type)
			{
				case ObstacleType.None:
					break;
				case ObstacleType.Cone:
					QuestManager.Instance.CrashedIntoObstacle(ObstacleType.Cone, Mathf.RoundToInt(TotalDistance));
					break;
				case ObstacleType.Barricade:
					QuestManager.Instance.CrashedIntoObstacle(ObstacleType.Barricade, Mathf.RoundToInt(TotalDistance));
					break;
				case ObstacleType.Pit:
					break;
				case ObstacleType.Bump:
					break;
				case ObstacleType.Trash:
					QuestManager.Instance.CrashedIntoObstacle(ObstacleType.Trash, Mathf.RoundToInt(TotalDistance));
					break;
				case ObstacleType.Car:
					// A car obstacle without an ObstacleCar component is reported as a Nissan.
					if (other.GetComponent<ObstacleCar>() == null)
					{
						QuestManager.Instance.CrashedIntoCar(CarType.Nissan, Mathf.RoundToInt(Instance.TotalDistance));
					}
					else
					{
						switch (other.GetComponent<ObstacleCar>().MyType)
						{
							case ObstacleCarType.Pegout206:
								QuestManager.Instance.CrashedIntoCar(CarType.PersonalPeugeot206, Mathf.RoundToInt(Instance.TotalDistance));
								break;
							case ObstacleCarType.Samand:
								QuestManager.Instance.CrashedIntoCar(CarType.PersonalSamand, Mathf.RoundToInt(Instance.TotalDistance));
								break;
							case ObstacleCarType.Nissan:
								QuestManager.Instance.CrashedIntoCar(CarType.Nissan, Mathf.RoundToInt(Instance.TotalDistance));
								break;
							case ObstacleCarType.Pride:
								QuestManager.Instance.CrashedIntoCar(CarType.PersonalPride, Mathf.RoundToInt(Instance.TotalDistance));
								break;
							case ObstacleCarType.L90:
								QuestManager.Instance.CrashedIntoCar(CarType.PersonalL90, Mathf.RoundToInt(Instance.TotalDistance));
								break;
							default:
								break;
						}
					}
					break;
				case ObstacleType.JumpRoad:
					break;
				case ObstacleType.Beton:
					QuestManager.Instance.CrashedIntoObstacle(ObstacleType.Beton, Mathf.RoundToInt(TotalDistance));
					break;
				case ObstacleType.Passer:
					break;
				case ObstacleType.Beggar:
					break;
				case ObstacleType.Coin:
					break;
				default:
					break;
			}
		}
		if (other.tag == "JumpRoadBaricade")
		{
			if (CurrentCarState != CarState.DriverOut && CurrentCarState != CarState.PassengerEntering && CurrentCarState != CarState.Wasted && CurrentCarState != CarState.PassengerWithShipmentWaiting && CurrentCarState != CarState.Off && CurrentCarState != CarState.Crash)
			{
				Crash(CrashType.Forward, other.GetComponent<BaricadeCollider>().MyBaricade.MyJumpRoad);

			}
		}
		// Police contact calls Crash with no state filter here. Crash's own state checks still
		// apply.
		if (other.tag == "Police")
		{
            Crash(CrashType.Forward, other.GetComponent<EnvironmentObject>());

        }
	}
	/// <summary>
	/// A fake crash freezes the car, remembers the object, shakes the camera and plays the accident
	/// line without entering the Crash state.
	/// </summary>
	public void Crash(CrashType c, EnvironmentObject CrashObject)
	{
		#region FakeCrash
		if (CoreManager.Instance.IsFakeCrash())
		{
			CurrentCarState = CarState.NIM_Freeze;
			StoryManager.Instance.PlayerCrashed();
			if (CrashObject != null)
			{
				MyObjectCrashed = CrashObject;
				Obstacle temp = CrashObject.GetComponent<Obstacle>();
				if (temp != null)
				{
					_catchObtacleMooii = temp;

				}
			}
			MyCameraSystem.MyCameraShake.Shake();
			CarAudioSystem.Instance.PlayPiece(CarAudioState.Idle, false);
			DriverVoices.Instance.Play(DriverVoices.DriverDiloges.Accident);
			return;
		}
		#endregion
		#region Real
		// Real crashes are ignored while frozen, at end of day, or when already crashed, so one
		// crash runs once.
		if (CurrentCarState == CarState.NIM_Freeze || CurrentCarState == CarState.NIM_EndDay)
		{
			return;
		}
		if (CurrentCarState == CarState.Crash)
		{
			return;
		}
		CoreManager.Instance.CarCrashed();
		StoryManager.Instance.PlayerCrashed();
		CarAudioSystem.Instance.Crash =true;

		if (CrashObject != null)
		{
			MyObjectCrashed = CrashObject;
			Obstacle temp = CrashObject.GetComponent<Obstacle>();
			if (temp != null)
			{
				_catchObtacleMooii = temp;

			}
		}
		CurrentCarState = CarState.Crash;
		// Crash direction picks the animator flag. Forward and backward crashes also place an
		// accident particle at offsets 1 and -1.5, and side crashes place none.
		switch (c)
		{
			case CrashType.Forward:
				BodyAnimator.SetBool("CrashF", true);
				CoreManager.Instance.ActiveAccidentParticle(CarTransform.position, 1f);
				break;
			case CrashType.Backward:
				BodyAnimator.SetBool("CrashB", true);
				CoreManager.Instance.ActiveAccidentParticle(CarTransform.position, -1.5f);
				break;
			case CrashType.RightSide:
				BodyAnimator.SetBool("CrashR", true);
				break;
			case CrashType.LeftSide:
				BodyAnimator.SetBool("CrashL", true);
				break;
			default:
				break;
		}
		// Ends the crash sequence: after the delay the game moves to the repechage state. Health
		// damage of 1.5 is applied and the camera shakes.
		StartCoroutine(WaitForEndCrash(1));
		MyConsumer.DamageHealth(1.5f);
		MyCameraSystem.MyCameraShake.Shake();
		DriverVoices.Instance.Play(DriverVoices.DriverDiloges.Accident);

		StatisticsData.Instance.AddSdValue(StatisticsData.SDType.AccidentCount, 1);
		#endregion
	}
	/// <summary>
	/// The crash flags stay set for 0.1 s so the animator can react, then clear. After s more
	/// seconds the game state becomes Repechage.
	/// </summary>
	IEnumerator WaitForEndCrash(float s)
	{
		yield return new WaitForSeconds(0.1f);
		BodyAnimator.SetBool("CrashF", false);
		BodyAnimator.SetBool("CrashB", false);
		BodyAnimator.SetBool("CrashR", false);
		BodyAnimator.SetBool("CrashL", false);
		yield return new WaitForSeconds(s);
		CoreManager.Instance.CurrentGameState = GameState.Repechage;
	}
	#endregion

	#endregion


	/// <summary>
	/// Editor context action that refills carMeshRenderers with every child MeshRenderer.
	/// </summary>
	[ContextMenu("MeshRenderer")]
	void MeshRenderer()
	{
		carMeshRenderers = gameObject.GetComponentsInChildren<MeshRenderer>();
	}
	public MeshRenderer[] carMeshRenderers;
	/// <summary>
	/// Set by RefreshCar and consumed on the next Idle entry to start GhostMode.
	/// </summary>
	public bool RepacheRefresh;
	/// <summary>
	/// Refresh this instance. Call by Repecages
	/// </summary>
	#region Refresh for Repacches
	public void RefreshCar()
	{
		//Init
		AgainInit();
		// Repechage reset: AgainInit restores the tuning, the car turns Off, the lane lerp is
		// unpaused and ghost mode is armed. An obstacle car that is not part of the pursuit
		// minigame is left in place, and any other crashed object is removed and deactivated.
		MainManager.Instance.ShowLog2("Before Current Chanege");
		MainManager.Instance.ShowLog2(CurrentCarState.ToString());
		CurrentCarState = CarState.Off;
		MainManager.Instance.ShowLog2("after Current Chanege");
		ChangeLineLerpPause = false;
		MainManager.Instance.ShowLog2("ChangeLineLerpPause");
		RepacheRefresh = true;
		MainManager.Instance.ShowLog("RefreshCar Complete");
		//Info
		if (MyObjectCrashed != null)
		{

			ObstacleCar crashedCar = MyObjectCrashed.GetComponent<ObstacleCar>();
			if (crashedCar != null)
			{
				if (!crashedCar.MiniGamePersuit)
				{
					return;
				}
			}
			MainManager.Instance.ShowLog("MyObjectCrashed Name:" + MyObjectCrashed);
			CoreManager.Instance.RemoveEnvironmentObject(MyObjectCrashed);
			MainManager.Instance.ShowLog("Start RemoveEnvironmentObject");
			MyObjectCrashed.Deactive();
			MainManager.Instance.ShowLog("MyObjectCrashed Deactived");
		}
	}
	/// <summary>
	/// Removes and deactivates the crashed object regardless of its type.
	/// </summary>
	public void _deleteCrashCar()
	{
		Debug.Log("call delete and :" + MyObjectCrashed);
		if (MyObjectCrashed != null)
		{
			MainManager.Instance.ShowLog("MyObjectCrashed Name:" + MyObjectCrashed);
			CoreManager.Instance.RemoveEnvironmentObject(MyObjectCrashed);
			MainManager.Instance.ShowLog("Start RemoveEnvironmentObject");
			MyObjectCrashed.Deactive();
			MainManager.Instance.ShowLog("MyObjectCrashed Deactived");
		}
	}
	
	/// <summary>
	/// Disables the collider and toggles every renderer 20 times at 0.2 s intervals, about 4 s.
	/// Twenty toggles return each renderer to its starting state, then all are forced on and the
	/// back lights follow the first light renderer. The collider comes back after that.
	/// </summary>
	IEnumerator GhostMode(float s)
	{
		MyCollider.enabled = false;
		for(int i=0;i<20;i++)
		{
			yield return new WaitForSeconds(0.2f);
			for (int j = 0; j < carMeshRenderers.Length; j++)
			{
				carMeshRenderers[j].enabled = !carMeshRenderers[j].enabled;
			}
			MyBackLights.SwitchOff(!MyBackLights.MyRenderer[0].enabled);
		}
		for (int i = 0; i < carMeshRenderers.Length; i++)
		{
			carMeshRenderers[i].enabled = true;
		}
		MyBackLights.SwitchOff(true);
		MyCollider.enabled = true;
		JumpCollider.SetActive(false);
	}
	#endregion

	#region Mooui
	/// <summary>
	/// CheckForwardForMooii
	/// </summary>
	/// <returns></returns>
	public bool CheckForwardForMooii()
	{
			// Looks at the first object in the current lane from the car's z. Any active object
			// within MooiiDistance becomes _newDetectedMooii, but only Car and PoliceCar types
			// return true.
			EnvironmentObject temp = EnvironmentAdmin.Instance.SearchFirstEnvironmentObjectInLine(MyLineController.CurrentLine, CarTransform.position.z);
			if (temp != null)
			{
				if (temp.MyGameObject.activeSelf)
				{
					if (Mathf.Abs(CarTransform.position.z - temp.MyTransform.position.z) <= NecessaryInfo.Instance.MooiiDistance)
					{
						_newDetectedMooii = temp;
						switch (temp.Type)
						{
							case ObstacleType.None:
								break;
							case ObstacleType.Cone:
								break;
							case ObstacleType.Barricade:
								break;
							case ObstacleType.Pit:
								break;
							case ObstacleType.Bump:
								break;
							case ObstacleType.Trash:
								break;
							case ObstacleType.Car:
								return true;
							case ObstacleType.JumpRoad:
								break;
							case ObstacleType.Beton:
								break;
							case ObstacleType.Passer:
								break;
							case ObstacleType.Beggar:
								break;
							case ObstacleType.Coin:
								break;
							case ObstacleType.PoliceCar:
								return true;
							default:
								break;
						}

					}
				}
			}
		return false;
	}

	/// <summary>
	/// Reacts once per distinct obstacle. The direction counts as right when the lane index
	/// increased.
	/// </summary>
	public void Mooooiii()
	{
		if (_catchObtacleMooii == null || _catchObtacleMooii != _newDetectedMooii)
		{
			_catchObtacleMooii = _newDetectedMooii;
			bool right = false;
			if (MyLineController.CurrentLine > PreviusLine)
			{
				right = true;
			}
			else
			{
				right = false;
			}
			CoreManager.Instance.Mooooiii(right);
		}
	}
	#endregion
	#region Lerp Area
	/// <summary>
	/// Lane lerp state: the lerp runs while ChangeLineLerp is set and ChangeLineLerpPause is clear.
	/// _lastPos and _catchPos give the start and target x, and t is the elapsed time.
	/// </summary>
	public bool ChangeLineLerp;
	public bool ChangeLineLerpPause;
	public Vector3 _catchPos;
	public Vector3 _lastPos;
	float t;
	/// <summary>
	/// r 1 raises the lane index and r 2 lowers it. Requests at the lane bounds, below
	/// ChangeLineMinSpeed, or outside Idle, SpeedUp and Braking are ignored.
	/// </summary>
	public void OnChangeLineClick(int r)
	{
		if (CurrentCarState == CarState.Idle || CurrentCarState == CarState.SpeedUp || CurrentCarState == CarState.Braking)
		{
			if (Speed >= ChangeLineMinSpeed)
			{
				PreviusLine = MyLineController.CurrentLine;
				switch (r)
				{
					case 1:
						// The Mooii check runs before the lane index changes, so it inspects the
						// lane being left.
						if (MyLineController.CurrentLine < MyLineController.MyLine.Length - 1)
						{
							if (CheckForwardForMooii())
							{
								ThisIsMooiiMove = true;
							}
							else
							{
								ThisIsMooiiMove = false;
							}

							MyLineController.CurrentLine++;
							_lastPos = CarTransform.position;
							_catchPos.x = MyLineController.MyLine[MyLineController.CurrentLine].X;
							ChangeLineLerp = true;
							MainManager.Instance.ShowLog2("ChangeBoolean :" + ChangeLineLerp + "_ Pause = " + ChangeLineLerpPause);
							CarAudioSystem.Instance.PlayChangeLineSound();
							t = 0;
							_setedChangeLineTime = _changeLineTime;
							for (int i = 0; i < ForwardWheel.Length; i++)
							{
								ForwardWheel[i].localRotation = Quaternion.AngleAxis(ChangeLineWheelsRotateMax, Vector3.up);
							}
							BodyAnimator.SetBool("ChangingLine", true);
							BodyAnimator.SetBool("ChangeLineRight", true);
							BodyAnimator.SetBool("ChangeLineLeft", false);
						}
						break;
					case 2:
						if (MyLineController.CurrentLine > 0)
						{
							if (CheckForwardForMooii())
							{
								ThisIsMooiiMove = true;
							}
							else
							{
								ThisIsMooiiMove = false;
							}
							MyLineController.CurrentLine--;
							_lastPos = CarTransform.position;
							_catchPos.x = MyLineController.MyLine[MyLineController.CurrentLine].X;
							ChangeLineLerp = true;
							CarAudioSystem.Instance.PlayChangeLineSound();
							t = 0;
							_setedChangeLineTime = _changeLineTime;
							for (int i = 0; i < ForwardWheel.Length; i++)
							{
								ForwardWheel[i].localRotation = Quaternion.AngleAxis(-ChangeLineWheelsRotateMin, Vector3.up);
							}
							BodyAnimator.SetBool("ChangingLine", true);
							BodyAnimator.SetBool("ChangeLineLeft", true);
							BodyAnimator.SetBool("ChangeLineRight", false);
						}
						break;
					default:
						break;
				}
			}
		}
	}
	#endregion
	/// <summary>
	/// Horn press raises a Horn abuse and hurries nearby cars. It also enables backward pickups
	/// while held, and releases itself after 3 s.
	/// </summary>
	public void OnHornClick_Down()
	{
		if (OnAbuseProbabiltityEvent != null)
		{
			OnAbuseProbabiltityEvent(Abuse.Horn);
		}
		Horning = true;
		CoreManager.Instance.OnHornHurryUpCars();
        _hornCoroutine = StartCoroutine(WaitForStopHorning(3f));
	}
	IEnumerator WaitForStopHorning(float s)
	{
		yield return new WaitForSeconds(s);
		OnHornClick_Up();
	}
	public float LastTurnOffDistance;
	Coroutine _hornCoroutine;
	/// <summary>
	/// Clears the horn and stops the auto-release coroutine if one was started.
	/// </summary>
	public void OnHornClick_Up()
	{
		Horning = false;
        if (_hornCoroutine != null)
            StopCoroutine(_hornCoroutine);
	}

	/// <summary>
	/// Police capture: the Wasted state stops the engine effects and Update holds speed at 0.
	/// </summary>
	public void PoliceDetectMe()
	{
		CurrentCarState = CarState.Wasted;
	}

	/// <summary>
	/// The driver can leave only at standstill and not while crashed. If the last passenger carries
	/// an unconfirmed shipment, the shipment is placed on the ground 0.1 s later instead of playing
	/// the free-exit line.
	/// </summary>
	public void GetOutDriver()
	{
		if (Speed == 0 && CurrentCarState != CarState.Crash)
		{

			CarAudioSystem.Instance.PlayDoorSound();
			CurrentCarState = CarState.DriverOut;
			CoreManager.Instance.ActiveDriverCamera();
			bool doSomeThing = true;
			if (MyPassengers.Count > 0)
			{
				if (MyPassengers[MyPassengers.Count - 1])
				{
					if (MyPassengers[MyPassengers.Count - 1].WithShipment)
					{
						if (!MyPassengers[MyPassengers.Count - 1].ShipmentOk)
						{
							doSomeThing = false;
							Invoke("SetUpShipment", 0.1f);
						}
					}
				}
			}
			if (doSomeThing)
			{
				DriverVoices.Instance.Play(DriverVoices.DriverDiloges.GoFreeGetOut);
			}
		}
	}
	/// <summary>
	/// Assumes the last passenger is still the shipment passenger checked by GetOutDriver.
	/// </summary>
	void SetUpShipment()
	{
		DriverController.Instance.MakeShipmentOnGround(MyPassengers[MyPassengers.Count - 1]);
	}
	/// <summary>
	/// Driver returns: Idle unless Wasted. A last passenger with an unconfirmed shipment is
	/// refreshed and removed, and any held brake is released.
	/// </summary>
	public void GetInDriver()
	{
		CarAudioSystem.Instance.PlayDoorSound();
		CoreManager.Instance.DeactiveDriverCamera();
		if (CurrentCarState != CarState.Wasted)
		{
			CurrentCarState = CarState.Idle;
		}
		if (MyPassengers.Count > 0)
		{
			if (MyPassengers[MyPassengers.Count - 1].WithShipment && !MyPassengers[MyPassengers.Count - 1].ShipmentOk)
			{
				DriverController.Instance.DriverBackInCarWithoutShipment();
				Debug.Log("Removed " + MyPassengers[MyPassengers.Count - 1]);
				MyPassengers[MyPassengers.Count - 1].Refresh();
				MyPassengers.Remove(MyPassengers[MyPassengers.Count - 1]);
				CoreManager.Instance.RefreshMirror(MyPassengers, false);
			}
		}

		CoreManager.Instance.RefreshMirror(MyPassengers, false);
		if (Braking)
		{
			BrakeOff();
		}
		if (HandBrake)
		{
			HandBrakeOff();
		}
	}
	/// <summary>
	/// Completes the shipment for the last passenger, drops a level-3 coin pack and awards the
	/// driver's shipment coins.
	/// </summary>
	public void DriverFinishedShipmentProject()
	{
		MyPassengers[MyPassengers.Count - 1].EnterWithShipment();
		ShipmentCoinPack temp = EnvironmentAdmin.Instance.CoinPackPool.GetFreeRandom().GetComponent<ShipmentCoinPack>();
		if (temp != null)
		{
			temp.Active(CarTransform.position, 3);
		}
		CoreManager.Instance.AddCoin(NecessaryInfo.Instance.ShipmentPassengerDriverCoin);
	}
	/// <summary>
	/// Stalls the engine: Off state, no further random stalls until Idle, speed zero and a message
	/// shown.
	/// </summary>
	public void TurnOff()
	{
		CurrentCarState = CarState.Off;
		CanMakeRandomTurnOff = false;
		CarAudioSystem.Instance.TurnOffMachine();
		Speed = 0;
		CoreManager.Instance.ShowTurnOffMessage();
	}

    int nj;
	/// <summary>
	/// Get Free Door
	/// </summary>
	public Transform GetFreeDoor(Passenger p = null)
	{
		// A passenger's door is the one at their index in WantExitPassengers, so that index must
		// stay below DoorPosition.Length. A passenger who is not queued, or a null one, gets null.
		if (p != null)
		{
			nj++;
			for (int i = 0; i < WantExitPassengers.Count; i++)
			{
				if (p == WantExitPassengers[i])
				{
					return DoorPosition[i];
				}
			}
			return null;
		}
		return null;
	}
	/// <summary>
	/// Marks the matching door free. Unknown transforms change nothing.
	/// </summary>
	public void SetFreeDoor(Transform d)
	{
		for (int i = 0; i < DoorPosition.Length; i++)
		{
			if (d == DoorPosition[i])
			{
				DoorsUsed[i] = false;
			}
		}
	}

	/// <summary>
	/// With passengers aboard, the driver speaks 60% of the time and a random passenger speaks
	/// otherwise. With nobody aboard, the driver always speaks.
	/// </summary>
	public void PlayJumpAndMooiiDrvierOrPassengers(bool jump)
	{
		if (MyPassengers.Count > 0)
		{
			if (UnityEngine.Random.value < 0.6f)
			{
				if (jump)
				{
					DriverVoices.Instance.Play(DriverVoices.DriverDiloges.Jump);
				}
				else
				{
					DriverVoices.Instance.Play(DriverVoices.DriverDiloges.Mooii);
				}
			}
			else
			{
				MyPassengers[UnityEngine.Random.Range(0, MyPassengers.Count)].PlayVoice(PassengerVoices.PassengerDialogs.JumpingOrMooii);
			}
		}
		else
		{
			if (jump)
			{
				DriverVoices.Instance.Play(DriverVoices.DriverDiloges.Jump);
			}
			else
			{
				DriverVoices.Instance.Play(DriverVoices.DriverDiloges.Mooii);
			}
		}
	}
	
	#region TuorialMode
	/// <summary>
	/// Tutorial tuning: sets speeds, brake rate and start time directly and blocks random stalls. A
	/// later Init or Calcute would overwrite BrakeReduceSpeed.
	/// </summary>
	public void ActiveTutorialMode(int StartingTime, float _minspeed, float reducebrake, float maxspeed)
	{
		TutorialMode = true;
		MinSpeed = _minspeed;
		MaxSpeed = maxspeed;
		BrakeReduceSpeed = reducebrake;
		StartingCarTime = StartingTime;
		_currentStartingTime = 0;
	}

    #endregion

	#region Story Mode

	/// <summary>
	/// Boards a story passenger through the same PassengerEntering state. When the entry animation
	/// ends, PassengerStoryEnterEnd runs before the caller's end callback.
	/// </summary>
	public void EnterStoryPassenger(Passenger p, Action end)
	{
		AddPassenger(p);
		p.MyPlayer = this;
		if (!p.PassengerGoingExit)
		{
			p.EnterTaxiStoryMode((type, refrence) =>
			{
				PassengerStoryEnterEnd(false, type, refrence);
				end();
				
			});
			PassengerEnter();
		}
	}
	
	#endregion
}
