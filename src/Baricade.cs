/*
 * Barricade at the side of a jump road; running into it is a crash into that jump road.
 */
using UnityEngine;

public class Baricade : MonoBehaviour
{
	public JumpRoad MyJumpRoad;
}
