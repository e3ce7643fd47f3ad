/*
 * Counts a slider down from 1 to 0 over the seconds passed to Init and raises OnEndTime(true) once
 * when time runs out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CircleTime : MonoBehaviour
{
    private float _waitTime;
    private float _expectedTime;
    private bool _start;
    public UIBarScript MyBar;
    public Slider MySlider;
    public bool Dead;
    public event Action<Boolean> OnEndTime;
    public void Init(float s)
    {
        MySlider.value = 1;
        _waitTime = s;
        _expectedTime = 0;
        _start = true;
        Dead = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (_start)
        {
            if (_expectedTime < _waitTime)
            {
                // While Dead the elapsed time freezes, so the slider holds and the end event is
                // put off.
                if (!Dead)
                {
                    _expectedTime += Time.deltaTime;
                }
                // The slider shows the remaining fraction: a 10 s wait with 4 s elapsed reads 0.6.
                float rate = 1 / _waitTime;
                MySlider.value = (_waitTime - _expectedTime) * rate;
            }
            else
            {
                _start = false;
                _expectedTime = _waitTime;

                if (OnEndTime != null)
                {
                    OnEndTime(true);
                }
            }
        }
    }
}
