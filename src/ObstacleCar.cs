/*
 * Drives one traffic car along its lane. Update moves it along z at Speed and uses raycasts to
 * decide what it does. If its lane is blocked it waits for a gap or hurries into a free side lane;
 * if an ambulance or a jumping player is behind it, it hurries. Hurrying, braking and lane changes
 * are lerps that share Speed and the _accLerp, _brakeLerp and _changeLine flags. In pursuit mode
 * crashes are ignored, speed alternates between two values and the distance band is reported to
 * CoreManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObstacleCar : Obstacle {
	
	//==========================
	//  varaibles
	//==========================
	[Header ("Car")]
	public ObstacleCarState CurrentState;
	public Transform RightRaycastPoint;
	public Transform LeftRaycastPoint;

	public Transform CenterRaycastPoint;
	public Transform CenterBackRaycastPoint;
	public Animator BodyAniamtor;
	public ObstacleCarType MyType;
	
	public float AccelerationTime;
	public float MaxSpeed;
	public float MinSpeed;
	public float Speed;
	public bool Waiting;
	private bool _accLerp;
	private float _timeLerp;
	private float _accSpeedCatch;

	private bool _brakeLerp;
	private float _timeBrake;
	private float _brakeSpeedCatch;

	private bool _changeLine;
	private float _timeChangeLine ;
	private float _currentLineXCatch;
	private float _NextLineXCatch;


	public bool MiniGamePersuit;
	/// <summary>
	/// True only in pursuit mode while CoreManager's freeze flag is set; movement and the distance
	/// check then stop.
	/// </summary>
	public bool Freeze{
		get{
			if(MiniGamePersuit && CoreManager.Instance.FreezeNimMinigamePersuit){
				return true;
			}
			return false;
		}
	}
	public Material MyArrowMaterail;
	public GameObject MinigameEye;
	public bool MinigameCarIsMaxCar;
	


	private bool _checkForward;

	private float hurrySpeed;
	
	public LayerMask LayerMasss; 

	[Header ("Values")]
	public float DistanceDetect = 10;
	public float DistanceDetectBack = 10;
	public float HornRatioDetect = 0.5f;

	[Header ("Health")]
	public  bool Live= true;

	//==========================
	//  function
	//==========================

	public override void Interact ()
	{
		// Pursuit cars ignore crashes. Otherwise Live becomes false, which stops all movement in
		// Update, and the crash animation flag stays on for 0.2 seconds.
		if (MiniGamePersuit) {
			return;
		}
		base.Interact ();
		Live = false;
		CurrentState = ObstacleCarState.Crash;
		BodyAniamtor.SetBool ("CrashObstacleCAR", true);
		StartCoroutine (WaitForDeactiveCrash(0.2f));

	}

	IEnumerator WaitForDeactiveCrash(float s){
		yield return new WaitForSeconds (s);
		BodyAniamtor.SetBool ("CrashObstacleCAR", false);
	}


	void OnTriggerEnter(Collider other){
		if (MiniGamePersuit) {
			return;
		}
		// Only layer 8 colliders that carry an Obstacle with the Stopple field count; both sides
		// then run their crash reaction.
		if (other.gameObject.layer != 8) {
			return;
		}
		if (other.GetComponent<Obstacle>() != null) {
			if ((other.GetComponent<Obstacle>()).Field == ObstacleField.Stopple) {
				Interact ();
				other.GetComponent<Obstacle>().Interact();
			}
		}
	}
	

	public void SetMinigameCar(){
		MiniGamePersuit = true;
		// Both bounds come from the player car: with a player MinSpeed of 20 and MaxSpeed of 60,
		// this car gets MinSpeed 22 and MaxSpeed 26.
		MinSpeed = CarControler.Instance.MinSpeed  + CarControler.Instance.MinSpeed*0.1f;
		MaxSpeed = CarControler.Instance.MinSpeed  + CarControler.Instance.MaxSpeed*0.1f;
		GoToHighSpeed ();
	}

	private void GoToHighSpeed(){
		// Flips between the two pursuit speeds and reschedules itself; the integer Random.Range
		// gives a delay of 5 to 14 seconds.
		MinigameCarIsMaxCar = !MinigameCarIsMaxCar;
		Invoke ("GoToHighSpeed", Random.Range (5, 15));
	}

	public override void Activate (int lineNumber, float z,LineManager linemanager)
	{
		base.Activate (lineNumber, z,linemanager);
		Live = true;
		// hurrySpeed is fixed here, so a car that starts at 5 always hurries toward 30.
		Speed = Random.Range (MinSpeed, MaxSpeed);
		hurrySpeed = Speed * 6;
		
		CurrentState = ObstacleCarState.Normal;
		StartCoroutine (WaitForSetAnimatorState (0.5f));
	}
	
	IEnumerator WaitForSetAnimatorState(float s){
		BodyAniamtor.SetInteger ("State", 1);
		yield return new WaitForSeconds (s);
		BodyAniamtor.SetInteger ("State", 2);
	}

	void Update () {
		if (MiniGamePersuit) {
			Minigame_CheckDistancePlayer ();
			if (MinigameCarIsMaxCar) {
				Speed = MaxSpeed;
			} else {
				Speed = MinSpeed;
			}
		}

		if (Freeze) {
			return;
		}

		if (Live && !Waiting ) {
			// While the driver is out, a car more than 5 units behind the player holds still: with
			// the player at z 100, a car at 94 stops and one at 96 moves. The passenger and
			// shipment-waiting states apply the same rule.
			if(CarControler.Instance.CurrentCarState == CarState.DriverOut){
				if(MyTransform.position.z>CarControler.Instance.CarTransform.position.z-5f){
					MyTransform.Translate(0,0,Speed*Time.deltaTime);
				}
			}else if(CarControler.Instance.CurrentCarState == CarState.PassengerEntering ||CarControler.Instance.CurrentCarState == CarState.PassengerExiting ||CarControler.Instance.CurrentCarState == CarState.PassengerWithShipmentWaiting ){
				if(MyTransform.position.z<CarControler.Instance.CarTransform.position.z-5f){
				}else{
					MyTransform.Translate(0,0,Speed*Time.deltaTime);
				}
			}else{
				MyTransform.Translate(0,0,Speed*Time.deltaTime);
			}

			// CheckForward is true when the lane ahead is clear. A blocked car with neither side
			// free starts waiting, and with a free side it hurries into it. Neither happens while
			// a lane change is still running.
			if (!CheckForward() && !_changeLine) {
				if(!CheckLeft() && !CheckRight()){
					StartingWait ();
				}else{
					HurryUp ();
				}
			} else {
				if (Speed == 0) {
					Speed = MinSpeed;
				}
			}

			if (CheckBackAmbulance() && !_changeLine) {
				HurryUp ();
			}

			if (_accLerp) {
				CurrentState = ObstacleCarState.Acc;
				_timeLerp += Time.deltaTime;
				// Lerp clamps t at 1, so Speed reaches exactly hurrySpeed after 0.5 seconds and
				// the equality test ends the phase. A one-second brake back to MinSpeed then
				// starts after AccelerationTime.
				Speed = Mathf.Lerp(_accSpeedCatch,hurrySpeed,_timeLerp*2);
				if(Speed == hurrySpeed){
					CurrentState = ObstacleCarState.Normal;
					_accLerp = false;
					StartCoroutine (WaitForBrake(AccelerationTime));
				}
			}
			if(_brakeLerp){
				
				_timeBrake += Time.deltaTime;
				Speed = Mathf.Lerp(_brakeSpeedCatch,MinSpeed,_timeBrake);
				if(Speed == MinSpeed){
					CurrentState = ObstacleCarState.Normal;
					_brakeLerp = false;
				}
			}

			if (_changeLine) {
				CurrentState = ObstacleCarState.ChangingLine;
				_timeChangeLine+= Time.deltaTime;
				Vector3 v = MyTransform.position;
				// A half-second slide between the captured lane x values; the clamp makes the
				// exact equality test end it and clear both turn flags.
				v.x = Mathf.Lerp(_currentLineXCatch,_NextLineXCatch,_timeChangeLine*2);
				MyTransform.position = v;
				if(MyTransform.position.x == _NextLineXCatch){
					CurrentState = ObstacleCarState.Normal;
					_changeLine = false;
					BodyAniamtor.SetBool("ChangeLineLeft", false);
					BodyAniamtor.SetBool("ChangeLineRight", false);
				}
			}
		}
		
		
		if (Debug.isDebugBuild) {
			if (Input.GetKeyDown (KeyCode.A)) {
				HurryUp();
			}
		}
		
	}

	public enum Nim_MinigamePersuit_CarState{
		Close,
		Correct,
		Far,
		ForwardCar
	}

	public void Minigame_CheckDistancePlayer(){
		if (Freeze) {
			return;
		}

		Nim_MinigamePersuit_CarState s ;
		// True when this car is level with or ahead of the player; otherwise the band is
		// ForwardCar.
		bool behindPlayer = CarControler.Instance.CarTransform.position.z <= MyTransform.position.z;
		float dis = Mathf.Abs(CarControler.Instance.CarTransform.position.z-MyTransform.position.z);
		//player is forward
		//Dis is Close
		//Dis is Correct
		//Dis is Far

		MinigameEye.SetActive (false);

		// The z gap sets the band: under 10 is Close and shows the eye, under 20 is Correct with
		// the only green arrow, and anything else is Far. A gap of 15 gives Correct.
		if (!behindPlayer) {
			MyArrowMaterail.color = Color.red;
			s = Nim_MinigamePersuit_CarState.ForwardCar;
		} else if(dis<10){
			MyArrowMaterail.color = Color.red;
			s = Nim_MinigamePersuit_CarState.Close;
			MinigameEye.SetActive(true);
		}else if(dis<20){
			MyArrowMaterail.color = Color.green;
			s = Nim_MinigamePersuit_CarState.Correct;
		}else{
			MyArrowMaterail.color = Color.red;
			s = Nim_MinigamePersuit_CarState.Far;
		}

		CoreManager.Instance.Nim_MinigamePersuit_CarLog (s);

	}

	/// <summary>
	/// Waiting stops all movement in Update until EndWaiting clears it.
	/// </summary>
	public void StartingWait(){
		Waiting = true;
		Invoke ("EndWaiting", 1);
		Debug.LogWarning (name + ":Waiting");
	}

	/// <summary>
	/// Runs once a second. A clear lane ahead resumes the car; otherwise a free right lane is taken
	/// before a free left one. With all three blocked it checks again a second later.
	/// </summary>
	public void EndWaiting(){
		if (!CheckForward ()) {
			if(!(CurrentLineNumber < MyLineManager.MyLine.Length-1 && CheckRight())){
				if(!(CurrentLineNumber > 0 && CheckLeft())){
					Invoke ("EndWaiting", 1);
				}else{
					Waiting = false;
					ChangeLine(1);
				}
			}else{
				Waiting = false;
				ChangeLine(0);
			}
		} else {
			Waiting = false;
		}
	}

	/// <summary>
	/// fromCore marks a horn from the player. The car type is reported to QuestManager, and with
	/// probability HornRatioDetect the car ignores the horn, which is half the time at 0.5.
	/// </summary>
	public void HurryUp(bool fromCore = false){
		
		if(fromCore){
			switch (MyType) {
			case ObstacleCarType.Pegout206:
				QuestManager.Instance.HornForCar(CarType.TaxiPeugeot206);
				break;
			case ObstacleCarType.Samand:
				QuestManager.Instance.HornForCar(CarType.TaxiSamand);
				break;
			case ObstacleCarType.Nissan:
				QuestManager.Instance.HornForCar(CarType.Nissan);
				break;
			case ObstacleCarType.Pride:
				QuestManager.Instance.HornForCar(CarType.TaxiPride);
				break;
			case ObstacleCarType.L90:
				QuestManager.Instance.HornForCar(CarType.TaxiL90);
				break;
			default:
				break;
			}
			if (Random.value <HornRatioDetect) {
				return;
			}
		}
		
		// With the lane ahead clear, the car accelerates from its current speed and cancels any
		// running brake. Otherwise it changes lane, trying right first unless it is in the last
		// lane.
		if (CheckForward ()) {
			if(_brakeLerp){
				_brakeLerp = false;
				_accLerp = true;
				_accSpeedCatch = Speed;
				_timeLerp = 0;
			}else{
				_accLerp = true;
				_accSpeedCatch = Speed;
				_timeLerp = 0;
			}
			
			
		} else if(CurrentLineNumber < MyLineManager.MyLine.Length-1){
			if(CheckRight()){
				ChangeLine(0);
			}else if(CurrentLineNumber >0){
				if(CheckLeft()){
					ChangeLine(1);
				}
			}
		}else if(CurrentLineNumber >0){
			if(CheckLeft()){
				ChangeLine(1);
			}else if(CurrentLineNumber <  MyLineManager.MyLine.Length-1){
				if(CheckRight()){
					ChangeLine(0);
				}
			}
		}
	}
	
	IEnumerator WaitForBrake(float s){
		yield return new WaitForSeconds (s);
		_brakeLerp = true;
		_brakeSpeedCatch = Speed;
		_timeBrake  = 0;
	}
	
	
	/// <summary>
	/// o == 0 moves one lane right (index + 1) and any other value moves one lane left.
	/// CurrentLineNumber changes at once while Update slides x. Within 60 units of the player, a
	/// move into the player's lane is refused. Callers must keep the target index in range.
	/// </summary>
	public void ChangeLine(int o){
		if (o == 0) {
			if(Mathf.Abs(MyTransform.position.z - CarControler.Instance.CarTransform.position.z)<60){
				if(CurrentLineNumber+1 != CarControler.Instance.MyLineController.CurrentLine){
					_timeChangeLine = 0;
					_changeLine = true;
					_currentLineXCatch = MyLineManager.MyLine[CurrentLineNumber].X;
					_NextLineXCatch = MyLineManager.MyLine[CurrentLineNumber+1].X;
					CurrentLineNumber ++;
					BodyAniamtor.SetBool("ChangeLineRight", true);
				}
			}else{
				_timeChangeLine = 0;
				_changeLine = true;
				_currentLineXCatch = MyLineManager.MyLine[CurrentLineNumber].X;
				_NextLineXCatch = MyLineManager.MyLine[CurrentLineNumber+1].X;
				CurrentLineNumber ++;
				BodyAniamtor.SetBool("ChangeLineRight", true);
			}
		} else {
			if(Mathf.Abs(MyTransform.position.z - CarControler.Instance.CarTransform.position.z)<60){
				if(CurrentLineNumber-1 != CarControler.Instance.MyLineController.CurrentLine){
					_timeChangeLine = 0;
					_changeLine = true;
					_currentLineXCatch = MyLineManager.MyLine[CurrentLineNumber].X;
					_NextLineXCatch = MyLineManager.MyLine[CurrentLineNumber-1].X;
					CurrentLineNumber --;
					BodyAniamtor.SetBool("ChangeLineLeft", true);
				}
			}else{
				_timeChangeLine = 0;
				_changeLine = true;
				_currentLineXCatch = MyLineManager.MyLine[CurrentLineNumber].X;
				_NextLineXCatch = MyLineManager.MyLine[CurrentLineNumber-1].X;
				CurrentLineNumber --;
				BodyAniamtor.SetBool("ChangeLineLeft", true);
			}
		}
	}
	
	/// <summary>
	/// True when the side is free: nothing is hit within DistanceDetect + Speed ahead of the left
	/// ray point, nor within half that distance behind it. At DistanceDetect 10 and Speed 6, that
	/// is 16 ahead and 8 behind. CheckRight does the same from the right point.
	/// </summary>
	public bool CheckLeft(){
		if (!Physics.Raycast(LeftRaycastPoint.position, MyTransform.forward,DistanceDetect+Speed,LayerMasss.value)) {
			if (!Physics.Raycast(LeftRaycastPoint.position, -MyTransform.forward,(DistanceDetect+Speed)/2,LayerMasss.value)) {
				return true;
			}else{
				return false;
			}
		} else {
			return false;	
		}
	}
	
	public bool CheckRight(){
		if (!Physics.Raycast(RightRaycastPoint.position, MyTransform.forward,DistanceDetect+Speed,LayerMasss.value)) {
			if (!Physics.Raycast(RightRaycastPoint.position, -MyTransform.forward,(DistanceDetect+Speed)/2,LayerMasss.value)) {
				return true;
			}else{
				return false;
			}
		} else {
			return false;	
		}
	}

	/// <summary>
	/// True when the first hit behind lies within DistanceDetectBack + Speed and is tagged
	/// Ambulance, or is tagged Player while the player car is in the Jump state.
	/// </summary>
	public bool CheckBackAmbulance(){
		RaycastHit HitInfo;
		if (Physics.Raycast(CenterBackRaycastPoint.position, -MyTransform.forward,out HitInfo,Mathf.Infinity,LayerMasss.value)) {
			if(HitInfo.distance < DistanceDetectBack+Speed){
				if (HitInfo.collider.tag == "Ambulance") {
					return true;
				}else if (HitInfo.collider.tag == "Player"){
					if(CarControler.Instance.CurrentCarState == CarState.Jump){
						return true;
					}else{
						return false;
					}
				}else{
					return false;
				}
			}else{
				return false;
			}
		} else {
			return false;	
		}
	}

	/// <summary>
	/// The detection range grows with Speed, so faster cars look farther ahead.
	/// </summary>
	public bool CheckForward(){
		if (!Physics.Raycast(CenterRaycastPoint.position, MyTransform.forward,DistanceDetect+Speed,LayerMasss.value)) {
			return true;
		} else {
			return false;	
		}
	}
}
