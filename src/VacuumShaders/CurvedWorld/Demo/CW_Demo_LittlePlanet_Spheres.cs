/*
 * Records the starting spot raised to y = 5, then on each physics step teleports the object back
 * there once it falls below y = -5.
 */
using UnityEngine;

namespace VacuumShaders.CurvedWorld.Demo
{
	[AddComponentMenu("VacuumShaders/Curved World/Demo/Little Planet/Spheres")]
	[RequireComponent(typeof (Rigidbody))]
	public class CW_Demo_LittlePlanet_Spheres : MonoBehaviour
	{
		private Vector3 origPosition;

		private void Start()
		{
			origPosition = transform.position;
			origPosition.y = 5;
		}

		private void FixedUpdate()
		{
			if (transform.position.y < -5)
			{
				transform.position = origPosition;
				Rigidbody body = GetComponent<Rigidbody>();
				body.velocity = Vector3.zero;
				body.angularVelocity = Vector3.zero;
			}
		}
	}
}
