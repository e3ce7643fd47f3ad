/*
 * Animates a slider toward a percentage: SetValue stores the rounded target and the start point,
 * and Update lerps there within 0.2 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBarScript : MonoBehaviour
{
    public RectTransform Transfrom;
    public Slider MySlider;

    bool _setting;
    float t = 0;

    public int SetedValue;

    float LastPos;

    public void Reset()
    {
        MySlider.value = 0;
        t = 0;
    }

    void Update()
    {
        if (_setting)
        {
            t += Time.deltaTime;

            // With t*5 the lerp finishes after 0.2 s; going from 0.4 toward a value of 80, it
            // shows 0.6 after 0.1 s.
            MySlider.value = Mathf.Lerp(LastPos, ((float)SetedValue) / 100, t * 5);

            if (MySlider.value == ((float)SetedValue) / 100)
                _setting = false;
        }
    }

    public void SetValue(float darsad)
    {
        _setting = true;
        t = 0;

        SetedValue = Mathf.RoundToInt(darsad);
        
        LastPos = MySlider.value;
    }
}
