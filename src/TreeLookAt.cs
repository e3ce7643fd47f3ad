/*
 * Start and Update are empty, so attaching this component has no effect.
 */
using UnityEngine;

public class TreeLookAt : MonoBehaviour {
	
	void Start () {
	
	}
	
	
	void Update () {
	
	}
}
