/*
 * Each enable turns the smoke sprite to a random whole-degree z angle from 0 to 359.
 */
using UnityEngine;

public class Smoke : MonoBehaviour 
{
	public Animator MyAnimator;
	public Transform MyTransform;
	public GameObject MyGameObject;
	public Transform MySmokeTransform;


	void OnEnable () {
		
		Vector3 rot = MySmokeTransform.eulerAngles;
		rot.z = Random.Range(0,360);
		MySmokeTransform.eulerAngles = rot;
	}
}
