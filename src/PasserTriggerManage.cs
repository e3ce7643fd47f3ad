/*
 * Trigger around a passer-by that sees the taxi coming: the passer-by takes fright and runs off the
 * lane (Passer.Danger, which takes half a lane walk), and the trigger stays off for one lane walk's
 * time, after which Passer.ActiveColider turns it back on and the passer-by walks on.
 */
using UnityEngine;

public class PasserTriggerManage : MonoBehaviour
{
	public Collider MyCollier;
	public Passer MyPasser;

	void OnTriggerEnter(Collider c)
	{
		if (c.tag == "Player")
		{
			MyCollier.enabled = false;
			MyPasser.Danger();
			MyPasser.Invoke("ActiveColider", MyPasser.WalkTime / MyPasser.GeneralSpeed);
		}
	}
}
