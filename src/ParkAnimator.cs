/*
 * Any trigger contact marks the park minigame crashed; EndPark marks it parked.
 */
using UnityEngine;

public class ParkAnimator : MonoBehaviour {

	public ParkMiniGame p;

	void OnTriggerEnter(Collider c){
		p.CurrentParkState = ParkState.Crash;
	}

	public void EndPark(){
		p.CurrentParkState = ParkState.Parked;
	}
}
