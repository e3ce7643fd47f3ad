/*
 * Camera rig that follows the player car and turns camera states into animator parameters. The
 * first UpdateTransfrom call turns on following, and from then on Update moves the rig toward the
 * car's body position and base rotation each frame. ChangeState sets the animator's State integer,
 * and the BackView bool chooses between side and back view based on the stored camera setting.
 */
using UnityEngine;

public class CameraSystem : MonoBehaviour
{

	public Camera GameMainCamera;
	public CameraStates CurrentCameraState;
	public float MaxDistance = 20;

	public CameraShake MyCameraShake;

	public GameObject CameraParent;
	public GameObject CameraObj;

	public Animator CameraParentAnimator;


	public Transform SystemTransfrom;
	public Transform CameraTransfrom;

	private Vector3 _targetPos;
	private Quaternion _targetRotation = new Quaternion();
	private bool Seted;

	public void UpdateTransfrom(CameraStates state, Vector3 pos, Quaternion rot)
	{
		// The state is applied with speed 0 on every call, and following is turned on by the first
		// call.
		ChangeState(state, 0);

		if (!Seted)
		{
			Seted = true;
		}
	}

	/// <summary>
	/// Each enable syncs the view with the saved setting, so a mode chosen earlier is restored.
	/// </summary>
	void OnEnable()
	{
		if (SettingsInformation.Instance.CameraMode == CameraMode.SideView)
		{
			CameraParentAnimator.SetBool("BackView", false);
		}
		else
		{
			CameraParentAnimator.SetBool("BackView", true);
		}
	}

	public void ChangeView(CameraMode cm)
	{
		Debug.Log("Clicked2");
		SettingsInformation.Instance.CameraMode = cm;
		Debug.Log(SettingsInformation.Instance.CameraMode);
		if (cm == CameraMode.SideView)
		{
			CameraParentAnimator.SetBool("BackView", false);
		}
		else
		{
			CameraParentAnimator.SetBool("BackView", true);
		}
	}

	void Update()
	{
		if (Seted)
		{
			var p = SystemTransfrom.position;
			// Each frame closes a fraction deltaTime*8 of the gap, about 27% at 30 fps, so the
			// camera trails the car slightly.
			p = Vector3.Lerp(p, CarControler.Instance.BodyTransform.position, Time.deltaTime * 8);

			SystemTransfrom.position = p;

			var r = SystemTransfrom.rotation;
			r = Quaternion.Lerp(r, CarControler.Instance.BaseTransfrom.rotation, Time.deltaTime * 8);
			SystemTransfrom.rotation = r;
		}
	}

	public void ChangeState(CameraStates state, float speed)
	{
		// Requests for the current state are ignored, so calling this every frame does not restart
		// animator transitions.
		if (CurrentCameraState != state)
		{
			CurrentCameraState = state;
			switch (state)
			{
				// Init leaves the animator as it is. Off, Starting and Crash all use value 4, and
				// StartMinigamePersuit reuses the idle value 1.
				case CameraStates.Init:
					break;
				case CameraStates.Off:
					CameraParentAnimator.SetInteger("State", 4);
					break;
				case CameraStates.Starting:
					CameraParentAnimator.SetInteger("State", 4);
					break;
				case CameraStates.Idel:
					CameraParentAnimator.SetInteger("State", 1);
					break;
				case CameraStates.Acceleration:
					CameraParentAnimator.SetInteger("State", 2);
					break;
				case CameraStates.Braking:
					CameraParentAnimator.SetInteger("State", 3);
					break;
				case CameraStates.Crash:
					CameraParentAnimator.SetInteger("State", 4);
					break;

				case CameraStates.DriverOut:
					CameraParentAnimator.SetInteger("State", 6);
					break;

				case CameraStates.StartMinigamePersuit:
					CameraParentAnimator.SetInteger("State", 1);
					break;



				default:
					break;
			}
		}
	}

	/// <summary>
	/// Sets the animator's playback speed; the default of 1 is normal speed.
	/// </summary>
	public void ChangeSpeed(float speed = 1f)
	{
		CameraParentAnimator.speed = speed;
	}
}
