/*
 * Drives a NavMesh agent toward random ground points within 40 units of the origin. It picks a new
 * point on arrival, or on hitting the object named Border, and knocks any rigidbody it touches
 * forward and upward.
 */
using UnityEngine;
using UnityEngine.AI;

namespace VacuumShaders.CurvedWorld.Demo
{
	[AddComponentMenu("VacuumShaders/Curved World/Demo/Little Planet/Horse")]
	[RequireComponent(typeof (NavMeshAgent))]
	public class CW_Demo_LittlePlanet_Horse : MonoBehaviour
	{
		private NavMeshAgent agent;

		private void Start()
		{
			agent = GetComponent<NavMeshAgent>();

			// Scales the agent's speed by a random factor between 0.8 and 1.2.
			agent.speed *= Random.Range(1.2f, 0.8f);

			SetDestination();
		}

		private void FixedUpdate()
		{
			if (Vector3.Distance(transform.position, agent.destination) < 1) SetDestination();
		}

		private void OnCollisionEnter(Collision collision)
		{
			Rigidbody otherRB = collision.gameObject.GetComponent<Rigidbody>();

			if (otherRB != null)
			{
				otherRB.AddForce((transform.forward + Vector3.up)*Random.Range(5f, 10f), ForceMode.Impulse);
			}

			if(collision.gameObject.name == "Border") SetDestination();
		}

		void SetDestination()
		{
			Vector3 newDestination = Random.onUnitSphere*40;
			// The height is zeroed so the point lies on the ground plane; for example, a sphere
			// point of (0, 40, 0) becomes the origin.
			newDestination.y = 0;
			agent.SetDestination(newDestination);
		}
	}
}
