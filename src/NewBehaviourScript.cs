/*
 * Holds a transform, an object array and a base object; its Start and Update do nothing.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour {
	public Transform MyTransform;
	public GameObject[] MyGameObjects;
	public GameObject Base;
	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		
	}
}
