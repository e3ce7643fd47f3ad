/*
 * Positions and switches the left and right back lights. SetPos places or hides each side, the On
 * animator bool drives both animators together, and SwitchOff toggles the renderers.
 */
using UnityEngine;

public class BackLight : MonoBehaviour {
    public Animator LeftAnimator;
    public Animator RightAnimator;
    public SpriteRenderer[] MyRenderer;
    public Transform RightLight;
    public Transform LeftLight;

    public GameObject RightOj;
    public GameObject LeftObj;

	/// <summary>
	/// A null transform hides that side's object, so a car with a single light can pass null for
	/// the other side.
	/// </summary>
	public void SetPos(Transform right, Transform left)
	{
		if (right != null)
		{
			RightOj.SetActive(true);
			RightLight.position = right.position;
		}
		else
		{
			RightOj.SetActive(false);
		}

		if (left != null)
		{
			LeftObj.SetActive(true);
			LeftLight.position = left.position;
		}
		else
		{
			LeftObj.SetActive(false);
		}
	}

	public void TurnOn()
	{
		LeftAnimator.SetBool("On", true);
		RightAnimator.SetBool("On", true);
	}

	public void TurnOff()
	{
		LeftAnimator.SetBool("On", false);
		RightAnimator.SetBool("On", false);
	}

	/// <summary>
	/// Passing true enables the renderers and false disables them.
	/// </summary>
	public void SwitchOff(bool a)
	{
		for (int i = 0; i < MyRenderer.Length; i++)
		{
			MyRenderer[i].enabled = a;
		}
	}
}
