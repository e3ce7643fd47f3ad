/*
 * Moves a car marker horizontally along a UI bar to show progress value/max between MinPos and
 * MaxPos.
 */
using UnityEngine;

public class Minigame_DistanceShower : MonoBehaviour
{

    public RectTransform CarPos;
    public float MinPos;
    public float MaxPos;
    public GameObject MyGameobject;
    bool isActive;
    /// <summary>
    /// Only sets the flag; the object becomes visible on the next Refresh.
    /// </summary>
    public void Active()
    {
        isActive = true;
    }

    /// <summary>
    /// Example: value 25, max 100 gives t 0.25, so x = MinPos + 0.25·(MaxPos − MinPos); Lerp clamps
    /// t, keeping the marker inside the bar.
    /// </summary>
    public void Refresh(float value, float max)
    {
        if (!MyGameobject.activeSelf && isActive)
        {
            MyGameobject.SetActive(true);
        }
        float i = value / max;

        float answer = Mathf.Lerp(MinPos, MaxPos, i);
        Vector2 carpos = CarPos.anchoredPosition;
        carpos.x = answer;
        CarPos.anchoredPosition = carpos;
    }
    public void Deactive()
    {
        isActive = false;
        MyGameobject.SetActive(false);
    }
}
