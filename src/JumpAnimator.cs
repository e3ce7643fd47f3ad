/*
 * Animation-event receiver that tells the linked car controller, via JumpBackToIdle, that the jump
 * animation has ended.
 */
using UnityEngine;

public class JumpAnimator : MonoBehaviour {

	public CarControler m;
	public void End ()
	{
		m.JumpBackToIdle ();
	}
}
