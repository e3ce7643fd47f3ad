/*
 * The collider (tag JumpRoadBaricade) of a jump road's barricade; the taxi looks up the barricade
 * through it.
 */
using UnityEngine;

public class BaricadeCollider : MonoBehaviour
{
	public Baricade MyBaricade;
}
