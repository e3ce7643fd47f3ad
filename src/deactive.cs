using UnityEngine;

public class deactive : MonoBehaviour
{
	public GameObject I;

	public void Deactive()
	{

		// Deactivating also stops I's children and components from updating until reactivated.
		I.SetActive(false );
	}
}
