/*
 * Animation-event hook that tells DriverController the pickup animation has finished.
 */
using UnityEngine;

public class DriverAnimatorEventer : MonoBehaviour {

	public void End(){
		DriverController.Instance.DriverPickedUpFinish ();
	}
}
