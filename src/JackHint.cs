/*
 * Hint of the flat-tyre minigame that shows which way to turn the jack's handle: up to raise the
 * car, down to lower it.
 */
using UnityEngine;

public class JackHint : MonoBehaviour
{
	public GameObject MyGameObject;
	public Animator MyAnimator;

	public void Active(bool up)
	{
		MyGameObject.SetActive(true);
		MyAnimator.SetBool("Up", up);
	}

	public void Deactive()
	{
		MyGameObject.SetActive(false);
	}
}
