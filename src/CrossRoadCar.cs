/*
 * Drives a crossroad car forward along its local Z axis. It stops while a raycast finds something
 * within DistanceDetect ahead, and moves again at a stored random speed once the path is clear.
 * When the player enters its trigger, it marks its chunk as no longer living, turns off its own
 * collider, crashes the player and reports the car model by object name. If the player's current
 * section uses this chunk and the chunk is no longer living, the car stays stopped.
 */
using UnityEngine;

public class CrossRoadCar : MonoBehaviour {
	public GameObject GeneralGameObject,MyGameObject;
	public Chunk MyChunk;
	public Transform MyTransform;
	public float DistanceDetect;
	public Collider MyCollieder;
	public enum CrossCarState{Stop,Going}
	public CrossCarState CurrentCarState;
	private bool CanChangeSpeed=true,Live=true;
	public float Speed,CatchSpeed;
	public LayerMask Layers;
	/// <summary>
	/// Resets per-spawn state, so a re-enabled car can collide and drive again.
	/// </summary>
	void OnEnable(){
		MyCollieder.enabled = true;
		CanChangeSpeed = true;
		Live = true;
	}
	void Update(){
		// Uses the Speed chosen in the previous frame, so a change of state takes effect one frame
		// later.
		MyTransform.Translate (0, 0, Speed * Time.deltaTime);
		if (CoreManager.Instance.CurrentSection!=null && CoreManager.Instance.CurrentSection.Chunk==MyChunk)
			if(!MyChunk.Living)Live = false;
		if (CheckForward ())
			CurrentCarState = CrossCarState.Going;
		else
			CurrentCarState = CrossCarState.Stop;
		switch (CurrentCarState) {
		case CrossCarState.Stop:
			Speed = 0;
			// CanChangeSpeed lets each stop pick exactly one new speed. Random.Range with two ints
			// returns a whole number from 6 to 14.
			if (CanChangeSpeed) {
				CanChangeSpeed = false;
				CatchSpeed = Random.Range (6, 15);
			}
			break;
		case CrossCarState.Going:
			if (Live) {
				Speed = CatchSpeed;
				CanChangeSpeed = true;
			} else {
				Speed = 0;
			}
			break;
		}
	}
	public bool CheckForward(){
		if (!Physics.Raycast (MyTransform.position, MyTransform.forward, DistanceDetect,Layers.value ))
			return true;
		return false;
	}
	void OnTriggerEnter(Collider c){
		if (c.tag == "Player") {
			MyChunk.Living = false;
			MyCollieder.enabled = false;
			CarControler cc = c.GetComponent<CarControler> ();
			cc.Crash (CrashType.Forward, null);
			switch (MyGameObject.name) {
			case "Pegout206":
				QuestManager.Instance.CrashedIntoCar (CarType.PersonalPeugeot206, Mathf.RoundToInt (CarControler.Instance.TotalDistance));
				break;
			case "L90":
				QuestManager.Instance.CrashedIntoCar (CarType.PersonalL90, Mathf.RoundToInt (CarControler.Instance.TotalDistance));
				break;
			case "PrideShakhsi":
				QuestManager.Instance.CrashedIntoCar (CarType.PersonalPride, Mathf.RoundToInt (CarControler.Instance.TotalDistance));
				break;
			case "Samand":
				QuestManager.Instance.CrashedIntoCar (CarType.PersonalSamand, Mathf.RoundToInt (CarControler.Instance.TotalDistance));
				break;
			}
		}

	}
}
