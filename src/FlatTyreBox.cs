/*
 * Each call flips BoxOpen and mirrors it into the animator's "Show" bool, showing or hiding the
 * box.
 */
using UnityEngine;

public class FlatTyreBox : MonoBehaviour
 {
    public bool BoxOpen;
    public RectTransform MyRectTransform;
    public Animator MyAnimator;
    public RectTransform  ButtonArrowRectTransform;
    public void OpenBox()
    {
        BoxOpen = !BoxOpen;
        MyAnimator.SetBool("Show", BoxOpen);
    }

}
