/*
 * Shakes the camera by firing one of two animator triggers, picked with about even odds.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public Animator MyAnimator;
    public void Shake()
    {
        if (Random.value > 0.5f)
        {
            MyAnimator.SetTrigger("1");
        }
        else
        {
            MyAnimator.SetTrigger("2");
        }
    }
}
