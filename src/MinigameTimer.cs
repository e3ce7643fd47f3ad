/*
 * Shows a countdown as whole seconds and a circular fill, given elapsed time measured against the
 * maximum passed to Active.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinigameTimer : MonoBehaviour {
    public GameObject MyGameObejct;
    // min timer == 0 everytime we use it!!!
    public float MaxTime;
    public Text TimerText;
    public Image CircleImg;

    public void Active(float max)
    {
        MyGameObejct.SetActive(true);
        MaxTime = max;
    }

    /// <summary>
    /// Example: MaxTime 30, current 12 gives text "18" and fillAmount 0.6.
    /// </summary>
    public void UpdateTime(float current)
    {
        float leftTime = MaxTime - current;
        TimerText.text = leftTime.ToString("0");
        CircleImg.fillAmount = leftTime / MaxTime;
    }

    public void Deactive()
    {
        MyGameObejct.SetActive(false);
    }
}
