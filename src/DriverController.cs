/*
 * Runs the on-foot driver scene. It spawns the selected driver model, walks it left or right while
 * an arrow is held, keeps the camera aimed at its face and narrows the field of view as it moves
 * from local x zero. A passenger places a shipment on the ground. After the pickup animation's end
 * event the load sits in the driver's hands, and coming back within DistanceToCarCameraZoom of
 * local x zero reports the delivery to CarControler. Every frame also tells CoreManager whether
 * the driver is within that distance.
 */
using UnityEngine;
using System;

public class DriverController : MonoBehaviour
{
	
	static DriverController _refrence = null;

	public static DriverController Instance {
		get {
			return _refrence;
		}
	}
	void Start () {
	}
	bool left, right;
	public WorldToScreen MyUIeffector;


	void Awake ()
	{
		_refrence = this;
	}

	void OnDestroy ()
	{
		// Clears the reference only if it still points here, so a newer instance stays registered.
		if (_refrence == this) _refrence = null;
	}

	public enum ShipmentState
	{
		Off,OnGround,OnPlayerHand,InCab,Exit
	}

	private ShipmentState _currentShipment = ShipmentState.Exit;

	public ShipmentState CurrentShipment {
		get {
			return _currentShipment;
		}
		set {
			_currentShipment = value;
			switch (_currentShipment) {
			case ShipmentState.Off:
				break;
			case ShipmentState.OnGround:
				break;
			case ShipmentState.OnPlayerHand:
				break;
			case ShipmentState.InCab:
				break;
			case ShipmentState.Exit:
				break;

			}
		}
	}

	public Transform RootTransfrom,DefualtCamPos;

	public Animator CamAnimator;
	
	public enum StateCam
	{
		ZoomIn,ZoomOut
	}
	public StateCam _currentCam = StateCam.ZoomOut;
	
	/// <summary>
	/// Setting this drives the camera animator's Zoom bool: true for ZoomIn, false for ZoomOut.
	/// </summary>
	public StateCam CurrentZoming {
		get {
			return _currentCam; 
		}
		set {
			_currentCam = value;
			switch (_currentCam) {
			case StateCam.ZoomIn:
				CamAnimator.SetBool ("Zoom", true);
				break;
			case StateCam.ZoomOut:
				CamAnimator.SetBool ("Zoom", false);
				break;
			}
		}
	}


	public Transform AnimatorTransform;

	public Camera MyCamera;
	public Transform LookAtPosition;
	public Animator DriverAnimator;
	public Transform DriverObjTransform;
	public Transform FaceCharacter;
	public Transform CCcam;

	public DriverIstance CurrentDriverInstance;
	/// <summary>
	/// Spawns the prefab for DataBase.Instance.CurrentDriverId, hides its loads and places it under
	/// RootTransfrom at the origin, rotated 90 degrees on X. Update relies on the DriverAnimator
	/// and LookAtPosition set here. The prefab's Speed scales both the walking rate and the
	/// animation speed.
	/// </summary>
	public void Init(){
		left = false;
		right = false;
		CurrentDriverInstance= Instantiate(DataBase.Instance.Drivers[DataBase.Instance.CurrentDriverId].DriverPrefab).GetComponent<DriverIstance>();
		for (int i = 0; i < CurrentDriverInstance.Loads.Length; i++) {
			CurrentDriverInstance.Loads [i].SetActive (false);
		}
		CurrentDriverInstance.MyTransform.parent = RootTransfrom;
		CurrentDriverInstance.MyTransform.localPosition=new Vector3(0f,0f,0f);
		CurrentDriverInstance.MyTransform.localEulerAngles=new Vector3(90,0,0);
		LookAtPosition = CurrentDriverInstance.FaceTransform;
		DriverAnimator = CurrentDriverInstance.MyAnimator;
		RatioSystemMove = CurrentDriverInstance.Speed;
		DriverAnimator.speed = RatioSystemMove;
		Nim_CharacterController NCC = CurrentDriverInstance.GetComponent<Nim_CharacterController> ();
		// Any Nim_CharacterController on the prefab is switched off, leaving movement to this
		// class.
		if (NCC != null) {
			NCC.enabled = false;
		}
	}

	/// <summary>
	/// The null check covers enabling before Init has spawned a driver.
	/// </summary>
	void OnEnable(){
		left = false;
		right = false;
		CCcam.localRotation=DefualtCamPos.localRotation;
		CurrentShipment = ShipmentState.Off;
		if (CurrentDriverInstance != null) {
			for (int i = 0; i < CurrentDriverInstance.Loads.Length; i++) {
				CurrentDriverInstance.Loads [i].SetActive (false);
			}
		}
	}

	public float RatioSystemMove = 1;

	void Update ()
	{
		// Field of view shrinks 5.5 degrees per unit of distance from x zero, for example 38 at x
		// = 4, reaching its 20-degree floor beyond about 7.3.
		MyCamera.fieldOfView = Mathf.Clamp (60 - (Mathf.Abs (MyTransform.localPosition.x) * 5.5f),20,60);

		FaceCharacter.LookAt (AnimatorTransform);
		// Lerping by deltaTime times 4 makes the camera ease toward the animator's rotation rather
		// than snap to it.
		CCcam.rotation = Quaternion.Lerp (CCcam.rotation, AnimatorTransform.rotation, Time.deltaTime * 4);

		AnimatorTransform.LookAt (LookAtPosition);

		if (Mathf.Abs (MyTransform.localPosition.x) < DistanceToCarCameraZoom) {
			CoreManager.Instance.DriverIsNearCar ();
			// _getInEnded is cleared on first use, so each pickup reports only one finished
			// shipment.
			if (CurrentShipment == ShipmentState.OnPlayerHand && _getInEnded) {
				_getInEnded = false;
				CarControler.Instance.DriverFinishedShipmentProject ();
			}
		} else {
			CoreManager.Instance.DriverNotNearCar ();
		}
		// Right wins when both arrows are held. Walking stops at world x 9 on the right and -4 on
		// the left. Flipping FaceCharacter's X scale mirrors the model to face the direction of
		// travel.
		if (right) {
			FaceCharacter.localScale = new Vector3 (1f, 1f, 1f);
			if (MyTransform.position.x < 9) {
				DriverAnimator.SetBool ("Walk", true);
				MyTransform.Translate (RatioSystemMove * MoveSpeed * Time.deltaTime, 0, 0);
			} else {
				DriverAnimator.SetBool ("Walk", false);
			}
		} else if (left) {
			FaceCharacter.localScale = new Vector3 (-1f, 1f, 1f);
			if (MyTransform.position.x > -4) {
				DriverAnimator.SetBool ("Walk", true);
				MyTransform.Translate (RatioSystemMove * -MoveSpeed * Time.deltaTime, 0, 0);
			} else {
				DriverAnimator.SetBool ("Walk", false);
			}
		} else {
			DriverAnimator.SetBool ("Walk", false);
		}
	}

	public float MoveSpeed;

	public void OnLeftArrow ()
	{
		left = true;
	}

	public void OnRightArrow ()
	{
		right = true;
	}
	/// <summary>
	/// Called when the arrow input is released; it stops walking in both directions.
	/// </summary>
	public void NARROW(){
		left = false;
		right = false;
	}

	public ShipmentObject[] MyShipmentObjecs;
	public int CurrentShipmentObejct;
	public Transform[] ShipmentPlace;
	public int CurrentShipmentPlaces;
	public Passenger CurrentPassenger;
	public Transform MyTransform;
	public float DistanceToCarCameraZoom;
	public event Action<bool> OnNearTheCar;
	public void MakeShipmentOnGround (Passenger passenger)
	{
		CurrentPassenger = passenger;
		if (passenger.CurrentLineNumber < 2) {
			CurrentShipmentPlaces = 0;
		} else {
			CurrentShipmentPlaces = 1;
		}
		CurrentShipmentObejct = passenger.ShipmentNummber;
		CurrentShipment = ShipmentState.OnGround;
		MyShipmentObjecs [CurrentShipmentObejct].Object.SetActive (true);
		float Xside=0;
		int another = 1- CurrentShipmentPlaces;
		if(ShipmentPlace[CurrentShipmentPlaces].position.x>ShipmentPlace[another].position.x){
			Xside=6;
		}else{
			Xside=-6;
		}
		MyShipmentObjecs [CurrentShipmentObejct].Transfrom.position = new Vector3 (Xside, ShipmentPlace [CurrentShipmentPlaces].position.y, ShipmentPlace [CurrentShipmentPlaces].position.z);
		MyUIeffector.gameObject.SetActive (true);
		MyUIeffector.G = MyShipmentObjecs [CurrentShipmentObejct].UpTransform;
		DriverVoices.Instance.Play (DriverVoices.DriverDiloges.Shipment);
	}

	/// <summary>
	/// The pickup animation's End event, relayed by DriverAnimatorEventer, then calls
	/// DriverPickedUpFinish.
	/// </summary>
	public void PickUpShipment ()
	{
		DriverAnimator.SetTrigger ("PickUp");
		MyUIeffector.gameObject.SetActive (false);
	}

	bool _getInEnded;
	/// <summary>
	/// Swaps the ground object for the hand-held load at the same index, so Loads and
	/// MyShipmentObjecs must be ordered alike.
	/// </summary>
	public void DriverPickedUpFinish ()
	{
		_getInEnded = true;
		CurrentShipment = ShipmentState.OnPlayerHand;
		DriverAnimator.SetBool ("PickedUp", true);
		CurrentDriverInstance.Loads [CurrentShipmentObejct].SetActive (true);
		MyShipmentObjecs [CurrentShipmentObejct].Object.SetActive (false);
	}

	/// <summary>
	/// Abandons the shipment: hides the ground object and its marker and returns to Off.
	/// </summary>
	public void DriverBackInCarWithoutShipment ()
	{
		
		CurrentShipment = ShipmentState.Off;
		MyShipmentObjecs [CurrentShipmentObejct].Object.SetActive (false);
		MyUIeffector.gameObject.SetActive (false);
	}
}
