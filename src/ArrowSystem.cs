/*
 * Arrows on the taxi that point to the kerb where the passenger wants to get out: the right one for
 * the last lane, the left one for the first.
 */
using UnityEngine;

public class ArrowSystem : MonoBehaviour
{
	public GameObject RightArrow;
	public GameObject LeftArrow;

	public void Active(bool right)
	{
		RightArrow.SetActive(right);
		LeftArrow.SetActive(!right);
	}

	public void Deactive()
	{
		RightArrow.SetActive(false);
		LeftArrow.SetActive(false);
	}
}
