/*
 * Holds references to a driver model's parts for DriverController and hides all carried loads on
 * Start.
 */
using UnityEngine;

public class DriverIstance : MonoBehaviour {
	public Transform MyTransform;
	public GameObject[] Loads;
	public Transform FaceTransform;
	public Animator MyAnimator;
	public float Speed=1.8f;
	void Start(){
		for (int i = 0; i < Loads.Length; i++) {
			Loads [i].SetActive (false);
		}
	}
}
