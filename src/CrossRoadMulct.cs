/*
 * Penalises the player once per chunk for entering this trigger, recording a red-light pass and
 * playing a driver line.
 */
using UnityEngine;

public class CrossRoadMulct : MonoBehaviour {
	public Chunk MyChunk;
	void OnTriggerEnter(Collider C){
		if (C.tag == "Player" && !MyChunk.JarimeShodam) {
			MyChunk.JarimeShodam = true;
			QuestManager.Instance.PassedRedLight();
			CoreManager.Instance.PlayerAbused (Abuse.CrossRoad);
			DriverVoices.Instance.Play (DriverVoices.DriverDiloges.RedLineGoing);
		}
	}
}
