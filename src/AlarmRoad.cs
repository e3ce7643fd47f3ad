/*
 * The warning an ambulance lays on the road ahead of it, in its lane, while it comes up behind the
 * taxi. AlarmSystem shows and hides it.
 */
using UnityEngine;

public class AlarmRoad : MonoBehaviour
{
	public GameObject MyGameObject;
}
