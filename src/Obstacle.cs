/*
 * Crash reaction for road obstacles: static, cone and trash types set the CrashF animator flag,
 * cones also play their sound, and jump roads do nothing. Activation and deactivation pass
 * straight to EnvironmentObject.
 */
using UnityEngine;

public class Obstacle : EnvironmentObject {

	public Animator MyAnimator;

	public override void Interact ()
	{
		if (Type == ObstacleType.JumpRoad) {

		} else if (Type == ObstacleType.Static) {
			MyAnimator.SetBool ("CrashF" , true);
		} else if (Type == ObstacleType.Cone) {
			MyAnimator.SetBool ("CrashF" , true);
			CarAudioSystem.Instance.PlayConeSound ();
		} else if (Type == ObstacleType.Trash) {
			MyAnimator.SetBool ("CrashF" , true);
		}
	}

	public override void Activate (int lineNumber, float z,LineManager linemanager)
	{
		base.Activate (lineNumber, z,linemanager);
	}

	public override void Deactive ()
	{
		base.Deactive ();
	}

}
