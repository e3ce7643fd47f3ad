/*
 * Obstacle whose interaction stops its animator; ActiveEmergency re-shows it.
 */
using UnityEngine;
public class ParkingCar : Obstacle{
	public void ActiveEmergency(){
		MyGameObject.SetActive(true);
	}
	public override void Interact ()
	{
		MyAnimator.enabled = false;
	}
}
