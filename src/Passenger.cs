/*
 * Drives a roadside passenger from spawn to payment. Activate (pool spawn) picks a random look,
 * rolls for a parcel and leaves the passenger waiting, and the car trigger offers the passenger to
 * CarControler. EnterTheTaxi walks it along z to the car's door, then hides it off-screen and
 * reports boarding, or with a parcel waits for EnterWithShipment first. While riding, Update
 * compares the car's progress with TripLength and, when CoreManager allows it, raises
 * OnDisembarkEvent. ExitTaxi puts the passenger at a door, pays a fare based on how far the car
 * overshot after the request, and returns it to Normal so the pool can reuse it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Passenger.
/// </summary>
public class Passenger : EnvironmentObject
{
	[Header ("Story")]
	public bool IsStoryPassenger = false;
	public StoryPassengerType StoryPaasengerType;
	[Header ("Passenger Settings")]
	public PassengerVoices MyVoices;
	public PassengerType MyType;
	public bool TutorialPassenger = false;
	/// <summary>
	/// Seconds per unit of z distance for the walk to the door, not a total time; Activate and both
	/// story setups reset it to 0.6.
	/// </summary>
	public float TimeToLerpToDoorPos = 1.0f;
	public float WaitRatio = 0.2f;
	public Material[] MyMaterials;
	public MeshRenderer[] _myMeshRenderer;
	StatePassenger _currentPassenger ;



	bool _readyForDisembark;
	public bool ShipmentOk = false;
	public Vector3 _moveStartPos;
	public Vector3 _moveEndPos;
	public float t = 0;
	public bool cinematkMoveLoop;
	System.Action _endCinematicMove;
	public bool WithShipment = false;
	public GameObject ShipmentIcon;
	public bool ShowShipmentIcon = false;
	public int ShipmentNummber = 0;
	/// <summary>
	/// A single random material is applied to every renderer so all parts match; with an empty
	/// material list the renderers are left untouched.
	/// </summary>
	public void SetMaterialMesh ()
	{
		if (MyMaterials.Length > 0) {
			int randMatNum = UnityEngine.Random.Range (0, MyMaterials.Length);
			for (int i = 0; i < _myMeshRenderer.Length; i++) {
				if (_myMeshRenderer [i] != null) {
					_myMeshRenderer [i].material = MyMaterials [randMatNum];
				}
			}
		}
	}
	/// <summary>
	/// Context-menu helper that fills the renderer array from the children and clears the entries
	/// named Box; the array keeps its length.
	/// </summary>
	[ContextMenu("FixRenderers")]
	public void FixRenderers(){
		_myMeshRenderer = GetComponentsInChildren<MeshRenderer> ();
			for (int i = 0; i < _myMeshRenderer.Length; i++) {
			if (_myMeshRenderer [i].name == "Box") {
				_myMeshRenderer [i] = null;
			}
		}
	}
	public StatePassenger CurrentPassenger {
		get {
			return _currentPassenger;
		}
		// The setter carries side effects: InTaxi records the car's z as the trip start that
		// Update measures from, and ReadyForEntering clears TakeTaxi (only on an initialized
		// animator) and shows the Box prompt for non-story passengers.
		set {
			switch (value) {
			case StatePassenger.Normal:
				_currentPassenger = StatePassenger.Normal;
				Box.SetActive (false);
				break;
			case StatePassenger.InTaxi:
				_currentPassenger = StatePassenger.InTaxi;
				PlayerZ = MyPlayer.CarTransform.position.z;
				Box.SetActive (false);
				break;
			case StatePassenger.ReadyForEntering:
				if (MyAnimator.isInitialized == true) {
					MyAnimator.SetBool ("TakeTaxi", false);
				}
				_currentPassenger = StatePassenger.ReadyForEntering;
				if (IsStoryPassenger) {
					Box.SetActive (false);
				} else {
					Box.SetActive (true);
				}

				break;
			}
		}
	}

	//Delegates
	public delegate void DisembarkDelegate(Passenger p);
	/// <summary>
	/// Raised from StartExiting when the rider asks to get out.
	/// </summary>
	public event DisembarkDelegate OnDisembarkEvent;


	//Status
	bool ltp = false;
	public bool LerpToPos {
		get {
			return ltp; 
		}
		set {
			ltp = value;
		}
	}


	[Header ("Look Ater")]
	public Transform LookAterTransfrom;

	[Header ("Box")]
	public Sprite HeadSprite;
	public GameObject Box;

	[Header ("Animation")]
	public Animator MyAnimator;

	[Header ("Trip Details")]
	public float TripLength;
	public float PlayerZ;

	//Exiting
	public float WaitForExitLength;
	/// <summary>
	/// Car z at the moment the rider asked to leave; CurrentMode and PayMoney measure the overshoot
	/// from here.
	/// </summary>
	public float AskToExitPosz;

	System.Action<PassengerType,Passenger> storyModeEnterTaxiEnd;
	public CarControler MyPlayer;
	[HideInInspector]
	float
		CatchPos ;
	float _tt = 0;
	/// <summary>
	/// Ground height saved at boarding and restored in ExitTaxi, since the door transform may sit
	/// at another height.
	/// </summary>
	float _catchY = 0f;
	public bool PassengerGoingExit = false;
	public override void Interact ()
	{

	}
	/// <summary>
	/// Resets per-trip flags and rolls for a parcel. The chance is higher or lower depending on
	/// whether GetOutDriver is purchased; with a chance of 0.3, Random.value gives a parcel about
	/// 30% of the time, and Range(0,4) picks parcel number 0 to 3.
	/// </summary>
	public override void Activate (int lineNumber, float z, LineManager linemanager)
	{
		SetMaterialMesh ();
		ShipmentOk = false;
		IsStoryPassenger = false;
		_readyForDisembark = false;
		TutorialPassenger = false;
		CurrentPassenger = StatePassenger.ReadyForEntering;

		float shipmentChance = 0;
		if (DataBase.Instance.GetOutDriver.Purchased == true) {
			shipmentChance = NecessaryInfo.Instance.PassengerWithShipmentChangeBuyyed;
		} else {
			shipmentChance = NecessaryInfo.Instance.PassengerWithShipmentChangeNotBuyyed;
		}
		if (UnityEngine.Random.value <= shipmentChance) {
			WithShipment = true;
			ShipmentNummber = UnityEngine.Random.Range (0, 4);
			if (ShipmentIcon != null) {
				ShipmentIcon.SetActive (true);
				ShowShipmentIcon = true;
			}
		} else {
			WithShipment = false;

			if (ShipmentIcon != null) {
				ShipmentIcon.SetActive (false);

				ShowShipmentIcon = false;
			}

		}

		pay = false;
		TimeToLerpToDoorPos = 0.6f;
		base.Activate (lineNumber, z,linemanager);


	}
	/// <summary>
	/// Places a story passenger at a given position with no parcel and no Box prompt.
	/// </summary>
	public void ActiveStoryMode (Vector3 pos, LineManager linemanager)
	{
		SetMaterialMesh ();
		ShipmentOk = false;
		_readyForDisembark = false;
		TutorialPassenger = false;
		pay = false;
		TimeToLerpToDoorPos = 0.6f;
		MyLineManager = linemanager;
		CurrentLineNumber = 0;
		LerpToPos = false;
		PassengerGoingExit = false;
		WithShipment = false;
		MyTransform.position = pos;
		IsStoryPassenger = true;
		Vector3 scale = MyTransform.localScale;
		MyTransform.localScale = scale;
		MyGameObject.SetActive (true);
		Box.SetActive (false);
	}
	/// <summary>
	/// Starts a scripted walk that Update lerps over 2 seconds; endMove is called once the
	/// passenger is within 0.1 units of the target.
	/// </summary>
	public void MoveTo(Vector3 pos,System.Action endMove){
		MyAnimator.SetBool ("Walk", true);
		cinematkMoveLoop	 = true;
		_moveStartPos = MyTransform.position;
		_moveEndPos = pos;
		t = 0;
		_endCinematicMove = endMove;
	}
	/// <summary>
	/// Story passenger that starts already seated: it goes straight to the off-screen riding
	/// position and is added to the player's car, skipping the boarding walk.
	/// </summary>
	public void ActiveStoryModeInCab (LineManager linemanager,CarControler player)
	{
		SetMaterialMesh ();
		ShipmentOk = false;
		_readyForDisembark = false;
		TutorialPassenger = false;
		pay = false;
		TimeToLerpToDoorPos = 0.6f;
		MyLineManager = linemanager;
		CurrentLineNumber = 0;
		LerpToPos = false;
		PassengerGoingExit = false;
		WithShipment = false;
		MyTransform.position = new Vector3(-900,-900,-900);
		IsStoryPassenger = true;
		MyGameObject.SetActive (true);
		MyAnimator.SetBool ("Walk", true);
		MyAnimator.SetBool ("InCab", true);
		MyPlayer = player;
		MyPlayer.AddPassenger (this);
		Box.SetActive (false);
	}
	/// <summary>
	/// Tutorial passenger: no parcel, no fare (PayMoney skips it), and a trigger box widened twice
	/// in x and y and three times in z.
	/// </summary>
	public void DeactiveShipmentBaseForTutorial ()
	{
		TutorialPassenger = true;
		WithShipment = false;
		GetComponent<BoxCollider> ().size = new Vector3 (GetComponent<BoxCollider> ().size.x * 2, GetComponent<BoxCollider> ().size.y * 2, GetComponent<BoxCollider> ().size.z * 3);
		if (ShipmentIcon != null) {
			ShipmentIcon.SetActive (false);
			ShowShipmentIcon = false;
		}
	}
	/// <summary>
	/// A rider must not be recycled while in the taxi, whatever the base rule says.
	/// </summary>
	public override bool CanDeactive (float p)
	{
		if (CurrentPassenger == StatePassenger.InTaxi) {
			return false;
		} else {
			return base.CanDeactive (p);
		}
	}
	void OnTriggerEnter (Collider c)
	{
		// Only a waiting passenger offers itself to the car, but leaving the trigger withdraws the
		// offer in any state.
		if (CurrentPassenger == StatePassenger.ReadyForEntering) {
			if (c.tag == "Player") {
				c.GetComponent<CarControler> ().UseMeForPassenger (this);
			}
		}
	}
	void OnTriggerExit (Collider c)
	{
		if (c.tag == "Player") {
			c.GetComponent<CarControler> ().DontUseMeForPassenger (this);
		}
	}
	bool f;
	void Update ()
	{
		if (CurrentPassenger == StatePassenger.ReadyForEntering) {
			// idle is set while a parcel passenger stands at the door, which stops the hailing
			// animation.
			if (idle == false) {
				MyAnimator.SetBool ("TakeTaxi", true);
			} else {
				MyAnimator.SetBool ("TakeTaxi", false);
				MyAnimator.SetBool ("Walk", false);
			}
		}
		if (cinematkMoveLoop) {
			t += Time.deltaTime;
			// The t/2 factor reaches the end after 2 seconds, and the 0.1 distance check ends the
			// move just before that.
			MyTransform.position = Vector3.Lerp (_moveStartPos, _moveEndPos, t / 2.0f);
			if (Vector3.Distance (MyTransform.position, _moveEndPos) < 0.1f) {
				MyAnimator.SetBool ("Walk", false);
				cinematkMoveLoop = false;
				if (_endCinematicMove != null) {
					_endCinematicMove ();
				}
			}
		}
		LookAterTransfrom.LookAt (CoreManager.Instance.MyCameraSystem.CameraTransfrom);
		if (LerpToPos) {
			_tt += Time.deltaTime;
			Vector3 t = MyTransform.position;
			// Duration scales with the gap, so the walking speed stays constant: at 0.6 and a
			// 5-unit gap the walk takes 3 seconds. Only z changes, and the target follows the
			// door's current z.
			t.z = Mathf.Lerp (CatchPos, MyPlayer.EnterPassengerToCarPosition.position.z, _tt / (TimeToLerpToDoorPos * Mathf.Abs (CatchPos - MyPlayer.EnterPassengerToCarPosition.position.z)));
			MyTransform.position = t;
               
			// Within 0.5 of the door, a normal passenger boards after 0.5 s. A parcel passenger
			// stops and waits, and lerpEnd makes the parcel voice and the car's wait request fire
			// only once.
			if (Mathf.Abs (MyTransform.position.z - MyPlayer.EnterPassengerToCarPosition.position.z) < 0.5f) {
				_tt = 0;
				if (WithShipment == false) {
					LerpToPos = false;
					MyAnimator.SetBool ("InCab", true);
					StartCoroutine (WaitForGoOfogh (0.5f));
				} else {
					idle = true;
					LerpToPos = false;
					MyAnimator.SetBool ("Walk", false);
					MyAnimator.SetBool ("TakeTaxi", false);

					if (lerpEnd == false) {
						lerpEnd = true;
						PlayVoice (PassengerVoices.PassengerDialogs.Shipment);
						CarControler.Instance.PassengerShipmentWait ();
					}
				}


			}
		}
		if (_readyForDisembark == true) {
			// Adds the car's Speed once per frame while the passenger is due to leave.
			WaitForExitLength += CarControler.Instance.Speed;
		}
		if (CurrentPassenger == StatePassenger.InTaxi) {
			if (_readyForDisembark == false) {
				// The trip ends once the car passes PlayerZ + TripLength; boarding at z=100 with
				// TripLength 250 ends it beyond z=350. If CoreManager refuses the alert, the
				// passenger joins its waiting list and retries on each frame below.
				if (MyPlayer.CarTransform.position.z > PlayerZ + TripLength) {

					_readyForDisembark = true;
					if (CoreManager.Instance.CanPassengerAlertToExit ()) {
						StartExiting ();
					} else {
						_waitingForAlertToExit = true;
						CoreManager.Instance.PassengerWaitingForAlertExitList.Add (this);
					}
				}
				
			}
			if (_waitingForAlertToExit == true) {
				if (CoreManager.Instance.CanPassengerAlertToExit ()) {
					_waitingForAlertToExit = false;
					CoreManager.Instance.PassengerWaitingForAlertExitList.Remove (this);
					StartExiting ();
				}
			}
		}

		// The icon is reapplied on every frame so CoreManager's global hide flag takes effect at
		// once.
		if (ShowShipmentIcon == true) {
			if (CoreManager.Instance.CantShowShipmentIconBool == false) {
				ShipmentIcon.SetActive (true);
			} else {
				ShipmentIcon.SetActive (false);
			}
		} else {
			ShipmentIcon.SetActive (false);
		}
	}

	public void Refresh ()
	{
		f = false;
		PassengerGoingExit = false;
		CurrentPassenger = StatePassenger.ReadyForEntering;
	}

	System.Action<bool,bool,PassengerType,Passenger> EnteringAction ;

	bool _waitingForAlertToExit = false;
	/// <summary>
	/// State becomes InTaxi immediately, which blocks pool deactivation and records the trip start.
	/// A random trip length is drawn and the door walk starts in Update, while f is cleared so that
	/// WaitForGoOfogh can later call action once.
	/// </summary>
	public void EnterTheTaxi (System.Action<bool,bool,PassengerType,Passenger> action)
	{
		Debug.Log (Time.time);
		PassengerGoingExit = true;
		f = false;

		_catchY = MyTransform.position.y;
		CurrentPassenger = StatePassenger.InTaxi;
		MyAnimator.SetBool ("Walk", true);
		TripLength = UnityEngine.Random.Range (NecessaryInfo.Instance.MinTripLength, NecessaryInfo.Instance.MaxTripLength);
		EnteringAction = action;
		lerpEnd = false;
		LerpToPos = true;
		CatchPos = MyTransform.position.z;

	}
	/// <summary>
	/// Story boarding skips the walk; after 0.5 s EndEnteringTaxiStoryMode hides the passenger and
	/// calls end.
	/// </summary>
	public void EnterTaxiStoryMode (System.Action<PassengerType,Passenger> end)
	{
		StoryManager.Instance.ChangeActivePassenger (StoryPaasengerType, false);
		PassengerGoingExit = true;
		storyModeEnterTaxiEnd = end;
		MyAnimator.SetBool ("Walk", true);
		MyAnimator.SetBool ("InCab", true);
		Invoke ("EndEnteringTaxiStoryMode", 0.5f);
	}
	void EndEnteringTaxiStoryMode ()
	{
		MyTransform.position = new Vector3 (-900, -900, -900);
		PassengerGoingExit = false;
		storyModeEnterTaxiEnd (MyType, this);
	}
	bool idle = false;
	bool lerpEnd = false;
	/// <summary>
	/// Finishes boarding for a parcel passenger waiting at the door: marks ShipmentOk, hides the
	/// icon and hands over after 0.5 s.
	/// </summary>
	public void EnterWithShipment ()
	{
		idle = false;
		MyAnimator.SetBool ("TakeTaxi", true);
		MyAnimator.SetBool ("InCab", true);
		ShipmentOk = true;
		ShipmentIcon.SetActive (false);
		ShowShipmentIcon = false;
		StartCoroutine (WaitForGoOfogh (0.5f));
	}
	IEnumerator WaitForGoOfogh (float s)
	{
		// The f guard makes the hand-over run once per boarding even if it is started twice. The
		// rider is then kept at the off-screen position and reported with its parcel flag, and the
		// pickup counters are raised.
		if (f == false) {
			f = true;
			yield return new WaitForSeconds (s);
			MyTransform.position = new Vector3 (-900, -900, -900);
			EnteringAction (true, WithShipment, MyType, this);
			PassengerGoingExit = false;
			LeagueRewards.Instance.AddValue (LeagueRewards.LeagueType.PassengerPickUpAll, 1);
			LeagueRewards.Instance.AddValue (LeagueRewards.LeagueType.PassengerPickUpMatch, 1);
			StatisticsData.Instance.AddSdValue (StatisticsData.SDType.PassengerPickUpCount, 1);
		}
	}



	/// <summary>
	/// Marks the story character active again and registers the rider as wanting to exit, then
	/// leaves through a door with a fare.
	/// </summary>
	public void StoryModeExit ()
	{
		StoryManager.Instance.ChangeActivePassenger (StoryPaasengerType, true);
		MyPlayer.WantExitPassengers.Add (this);
		ExitTaxi (false);
	}

	public bool Exiting = false;
	Transform _doorCatchTransform;
	System.Action<bool> ExitAction;
	/// <summary>
	/// When jump is false, the passenger takes a free door from the car, pays and leaves after 0.5
	/// s. When jump is true, it reuses _doorCatchTransform as last assigned, pays nothing and
	/// leaves after 0.2 s. In both cases y is put back to the boarding height.
	/// </summary>
	public void ExitTaxi (bool jump)
	{
		Exiting = true;
		CarAudioSystem.Instance.PlayDoorSound ();
		LeagueRewards.Instance.AddValue (LeagueRewards.LeagueType.passengerDropAll, 1);
		LeagueRewards.Instance.AddValue (LeagueRewards.LeagueType.PassengerDropMatch, 1);
		StatisticsData.Instance.AddSdValue (StatisticsData.SDType.PassengerDropOffCount, 1);

		if (jump == false) {
			
			_doorCatchTransform = CarControler.Instance.GetFreeDoor (this);
			Debug.Log (_doorCatchTransform);
			MyTransform.position = _doorCatchTransform.position;
			MyAnimator.SetBool ("Walk", false);
			MyAnimator.SetBool ("InCab", false);
			MyAnimator.SetBool ("TakeTaxi", false);
			StartCoroutine (WaitForExit (0.5f));
			PayMoney ();
		} else {
			MyTransform.position = _doorCatchTransform.position;
			MyAnimator.SetBool ("Walk", false);
			MyAnimator.SetBool ("InCab", false);
			MyAnimator.SetBool ("TakeTaxi", false);
			StartCoroutine (WaitForExit (0.2f));
		}
		Vector3 t = MyTransform.position;
		t.y = _catchY;
		MyTransform.position = t;
	}
	/// <summary>
	/// After the delay the passenger is removed from the car and the door is freed. A story rider
	/// also puts the car back to Idle. State Normal lets the pool reclaim the passenger, and the
	/// mirror is refreshed with the remaining riders.
	/// </summary>
	IEnumerator WaitForExit (float s)
	{
		CarAudioSystem.Instance.PlayDoorSound ();
		yield return new WaitForSeconds (s);
		Exiting = false;
		CarControler.Instance.ExitPassneger (this);
		CarControler.Instance.SetFreeDoor (_doorCatchTransform);
		if (IsStoryPassenger == true) {
			
			MyPlayer.CurrentCarState = CarState.Idle;
		}
		CurrentPassenger = StatePassenger.Normal;
		CoreManager.Instance.RefreshMirror (CarControler.Instance.MyPassengers, false);
	}
	/// <summary>
	/// Starts the overshoot measurement at the car's current z.
	/// </summary>
	public void CalcuteWaitLength ()
	{
		AskToExitPosz = CarControler.Instance.CarTransform.position.z;
		WaitForExitLength = 0;
	}
	bool pay = false;
	public void StartExiting ()
	{
		PlayVoice (PassengerVoices.PassengerDialogs.WantToExit);
		CalcuteWaitLength ();
		if (OnDisembarkEvent != null) {
			OnDisembarkEvent (this);
		}
	}

	/// <summary>
	/// The checks run in order on the distance since the request: Green, then Yellow, then Red,
	/// otherwise OutOfLentgh. Each threshold only matters if it is larger than the one before it.
	/// </summary>
	public ExitingMode CurrentMode ()
	{
		if (CarControler.Instance.CarTransform.position.z - AskToExitPosz < NecessaryInfo.Instance.GreenLenghTripEnd) {
			return ExitingMode.Green;
		}
		if (CarControler.Instance.CarTransform.position.z - AskToExitPosz < NecessaryInfo.Instance.YellowLengthTripEnd) {
			return ExitingMode.Yellow;
		}
		if (CarControler.Instance.CarTransform.position.z - AskToExitPosz < NecessaryInfo.Instance.RedLengthTripEnd) {
			return ExitingMode.Red;
		}
		return ExitingMode.OutOfLentgh;
	}

	/// <summary>
	/// Pays at most once per trip and never for tutorial passengers. The fare is TripLength ×
	/// EveryMeterPrice × car ratio × decoration ratio × band ratio, rounded, then multiplied by the
	/// map ratio and rounded again. For example, 200 × 0.1 × 1 × 1 × 0.5 = 10, and a map ratio of
	/// 1.5 makes it 15 coins. Beyond the red band the ratio is 0, so nothing is earned.
	/// </summary>
	public void PayMoney ()
	{
	 
		if (pay == false && TutorialPassenger == false) {

			pay = true;
			int addCoin = 0;
			float ratio = 1f;
			if (CarControler.Instance.CarTransform.position.z - AskToExitPosz < NecessaryInfo.Instance.GreenLenghTripEnd) {
				ratio = NecessaryInfo.Instance.GreenAreaRatio;

				if (IsStoryPassenger == false) {
					PlayVoice (PassengerVoices.PassengerDialogs.GreenExit);
					DriverVoices.Instance.Play (DriverVoices.DriverDiloges.PassengerGreenPay);
				}
			} else if (CarControler.Instance.CarTransform.position.z - AskToExitPosz < NecessaryInfo.Instance.YellowLengthTripEnd) {
				ratio = NecessaryInfo.Instance.YellowAreaRatio;
				if (IsStoryPassenger == false) {
					PlayVoice (PassengerVoices.PassengerDialogs.GreenExit);
					DriverVoices.Instance.Play (DriverVoices.DriverDiloges.PassengerGreenPay);
				}
			} else if (CarControler.Instance.CarTransform.position.z - AskToExitPosz < NecessaryInfo.Instance.RedLengthTripEnd) {
				ratio = NecessaryInfo.Instance.RedAreaRatio;
				if (IsStoryPassenger == false) {
					PlayVoice (PassengerVoices.PassengerDialogs.RedOrOutExit);
					DriverVoices.Instance.Play (DriverVoices.DriverDiloges.PassengerRedPay);
				}
			} else {
				ratio = 0f;
				if (IsStoryPassenger == false) {
					PlayVoice (PassengerVoices.PassengerDialogs.RedOrOutExit);
					DriverVoices.Instance.Play (DriverVoices.DriverDiloges.PassengerDontPay);

				}
			}
			addCoin = Mathf.RoundToInt (TripLength *
			                            NecessaryInfo.Instance.EveryMeterPrice *
			                            MainManager.Instance.CurrentMacth.Car.RatioCarForPassenger *
			                            DataBase.Instance.GetDecorationsRatio () *
			                            ratio);
			addCoin = Mathf.RoundToInt (MainManager.Instance.CurrentMacth.CurrentMap.PassengerPriceRatio * addCoin);
 
			CoreManager.Instance.AddCoin (addCoin);
			StatisticsData.Instance.AddSdValue (StatisticsData.SDType.TaxiFare, addCoin);
		}
	}

	/// <summary>
	/// Story passengers stay silent; a single dialog plays directly, and several go to the
	/// multi-dialog overload.
	/// </summary>
	public void PlayVoice (params PassengerVoices.PassengerDialogs[] dialog)
	{
		if (IsStoryPassenger == true) {
			return;
		}
		if (MyVoices != null) {
			if (dialog.Length == 1) {
				MyVoices.Play (dialog [0]);
			} else {
				MyVoices.Play (dialog);
			}
		}
	}
}
