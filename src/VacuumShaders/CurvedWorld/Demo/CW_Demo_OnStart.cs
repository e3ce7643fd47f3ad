/*
 * Applies the two flags to the object's active state in Start; if both are set, the disable runs
 * second and wins.
 */
using UnityEngine;

namespace VacuumShaders.CurvedWorld.Demo
{
	[AddComponentMenu("VacuumShaders/Curved World/Demo/On Start")]
	public class CW_Demo_OnStart : MonoBehaviour
	{
		public bool enableOnStart;
		public bool disableOnStart;

		private void Start()
		{
			if (enableOnStart) gameObject.SetActive(true);
			if (disableOnStart) gameObject.SetActive(false);
		}
	}
}
