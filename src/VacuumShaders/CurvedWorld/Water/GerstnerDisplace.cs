/*
 * Adds no behaviour of its own; it switches the same displacement keywords as Displace.
 */
using UnityEngine;


namespace VacuumShaders.CurvedWorld.Water
{
	[AddComponentMenu("VacuumShaders/Curved World/Water/GerstnerDisplace")]
	[RequireComponent(typeof(WaterBase))]
	[ExecuteInEditMode]
	public class GerstnerDisplace : Displace 
	{
		
	}
}
