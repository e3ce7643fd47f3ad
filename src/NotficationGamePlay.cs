/*
 * Shows a text through the animator's "Showed" flag and clears the flag after ShowTime seconds.
 * While a text is showing, new calls are ignored rather than queued.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotficationGamePlay : MonoBehaviour 
{
    public GameObject MyGameObeject;
    public Animator MyAnimator;
    public Text MyText;
    public float ShowTime = 3;

    public void Show(string text)
    {
        if (!MyAnimator.GetBool("Showed"))
        {
            MyText.text = text;
            MyAnimator.SetBool("Showed", true);
            // Hide is invoked by name, so renaming that method would stop the notification from
            // hiding.
            Invoke("Hide", ShowTime);
        }
    }

    public void Hide()
    {
        MyAnimator.SetBool("Showed", false);
    }
}
