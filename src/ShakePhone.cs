/*
 * Plays the shake sound and fires the Shake animator trigger together.
 */
using UnityEngine;

public class ShakePhone : MonoBehaviour
{
	public Animator MyAnimator;
	public AudioSource MyAudioSource;

	public void Shake()
	{
		MyAudioSource.Play();
		MyAnimator.SetTrigger("Shake");
	}
}
