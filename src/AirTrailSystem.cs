/*
 * Air trails beside the taxi, shown while it speeds.
 */
using UnityEngine;

public class AirTrailSystem : MonoBehaviour
{
	public GameObject[] Trails;

	public void Activate()
	{
		for (int i = 0; i < Trails.Length; i++)
		{
			Trails[i].SetActive(true);
		}
	}

	public void Deactive()
	{
		for (int i = 0; i < Trails.Length; i++)
		{
			Trails[i].SetActive(false);
		}
	}
}
