/*
 * Marks a horizontal area by world-x bounds and shows or hides its buttons and position marker.
 */
using UnityEngine;

public class Nim_AreaTrigger : MonoBehaviour
{
    public bool Active;
    public Transform MyTransform;
    public NIM_TriggerTypes MyType;

    public GameObject MyButton;
    public GameObject MyParentButton;
    public GameObject PosPoint;
    public float Left;
    public float Right;
    public float up;
    public float down;
    public float MinDistance = 1;
    public void SetActive(bool b)
    {
        Active = b;
        if (!Active)
        {
            MyParentButton.SetActive(false);
            PosPoint.SetActive(false);
        }
        else
        {
            MyParentButton.SetActive(true);
            PosPoint.SetActive(true);
        }
    }

    /// <summary>
    /// Bounds are the transform's x plus the Right or Left offset.
    /// </summary>
    public float GetRight()
    {
        return MyTransform.position.x + Right;
    }
    public float GetLeft()
    {
        return MyTransform.position.x + Left;
    }
	
    /// <summary>
    /// While the trigger is inactive the button stays hidden whatever is asked.
    /// </summary>
    public void SetButtonActivity(bool active)
    {
        if (Active)
            MyButton.SetActive(active);
        else
            MyButton.SetActive(false);
    }
}
