/*
 * Turns Lookater toward the camera, but only in the Map scene. Normally it snaps to face the
 * camera on enable and then every frame. With OnlyForward it instead eases a yaw-only turn toward
 * Point, only while the camera has a lower z than Lookater and is within 30 units.
 */
using UnityEngine;

public class LoockAtScript : MonoBehaviour
{
	public Transform Lookater;
	public Transform Point;
	public bool OnlyForward;
	public float damping;

	private int fn = 0;
	void Start ()
	{
		// Start overwrites any inspector value of damping with 2.
		damping = 2;
	}

	void OnEnable ()
	{

		if(SceneLoader.Instance.AvailbeScene == Scenes.Map && !OnlyForward)
		{
			if(CoreManager.Instance.MyCameraSystem.CameraTransfrom)
			{
				Lookater.LookAt (CoreManager.Instance.MyCameraSystem.CameraTransfrom);
			}
		}
	}

	void Update ()
	{
		if(SceneLoader.Instance.AvailbeScene == Scenes.Map)
		{
			if(fn == 0)
			{
				if(OnlyForward)
				{
					if(CoreManager.Instance.MyCameraSystem.CameraTransfrom.position.z < Lookater.position.z && Vector3.Distance (Lookater.position, CoreManager.Instance.MyCameraSystem.CameraTransfrom.position) < 30)
					{
						Vector3 direction = Point.position - Lookater.position;
						// Zeroing y keeps the turn around the vertical axis only.
						direction.y = 0;
						var targetRotation = Quaternion.LookRotation (direction);
						// Eases a fraction of the remaining angle each frame. At 60 fps with
						// damping 2, that is about 3.3% of the remaining turn per frame.
						Lookater.rotation = Quaternion.Slerp(Lookater.rotation, targetRotation, Time.deltaTime * damping);
					}
				}
				else
				{
					Lookater.LookAt (CoreManager.Instance.MyCameraSystem.CameraTransfrom);
				}
			}
			else if(fn < 10)
			{
				fn += 1;
			}
			else
			{
				fn = 0;
			}
		}

	}
}
