/*
 * Turns touch or mouse input on a UiObject into angles of RedBall around BlueBall. A press takes
 * the shared FlatTire selection and, if JACK.SwitchOn, records the finger, moves RedBall and
 * raises OnStart. Later drags by that finger raise OnChangeDegree with the step and the new angle.
 * Release or cancel sends a zero step and clears the finger.
 */
using System;
using UnityEngine;

public class JackTouchPad : MonoBehaviour
{
    public enum State
    {
        Stat1, Stat2
    }

    public FlatTyreMiniGame JACK;

    public event Action<float, float> OnChangeDegree;

    public event Action<float> OnStart;

    void Start()
    {
        ui = GetComponent<UiObject>();
        ui.OnTouchOrMouseDownEvent += ui_OnTouchOrMouseDownEvent;
        ui.OnTouchingOrHoldEvent += ui_OnTouchingOrHoldEvent;
        ui.OnDetouchOrMouseUpEvent += ui_OnDetouchOrMouseUpEvent;
        ui.OnCancelEvent += ui_OnCancelEvent;
    }

    void ui_OnTouchOrMouseDownEvent(Vector3 pos, int index)
    {
        // Selection is taken even with the jack off, but _index then stays -1, so drags are
        // ignored until release unselects.
        if (FlatTire.Instance.Selected) return;
        FlatTire.Instance.Select(gameObject);
        if (JACK.SwitchOn)
        {
            _index = index;
            RedBall.position = pos;
            _currentDegrees = _lastDegrees = MathHelper.GetDegrees(RedBall.localPosition, BlueBall.localPosition);
            if (OnStart != null) OnStart.Invoke(_currentDegrees);
        }
    }

    void ui_OnTouchingOrHoldEvent(Vector3 pos, int index)
    {
        if (_index != index) return;
        RedBall.position = pos;
        _lastDegrees = _currentDegrees;
        _currentDegrees = MathHelper.GetDegrees(RedBall.localPosition, BlueBall.localPosition);

        // A step of 180 or more counts as crossing the wrap-around: going from 350 to 10 gives
        // -340, so a zero step is sent instead.
        if (Mathf.Abs(_currentDegrees - _lastDegrees) < 180)
        {
            if (OnChangeDegree != null)
                OnChangeDegree.Invoke(_currentDegrees - _lastDegrees, _currentDegrees);
        }
        else
        {
            if (OnChangeDegree != null)
                OnChangeDegree.Invoke(0, _currentDegrees);
        }
    }

    void ui_OnDetouchOrMouseUpEvent(Vector3 pos, int index)
    {
        // Unselects before the index check, so any release on this control frees the shared
        // selection.
        FlatTire.Instance.UnSelect();
        if (_index != index) return;
        if (OnChangeDegree != null)
            OnChangeDegree.Invoke(0, _currentDegrees);
        _index = -1;
    }


    void ui_OnCancelEvent(Vector3 pos, int index)
    {
        FlatTire.Instance.UnSelect();
        if (_index != index) return;
        if (OnChangeDegree != null)
            OnChangeDegree.Invoke(0, _currentDegrees);
        _index = -1;
    }


    public Transform MyTransform;

    public Transform RedBall;

    public Transform BlueBall;

    UiObject ui;


    float _lastDegrees;

    float _currentDegrees;

    /// <summary>
    /// -1 means no finger is being tracked.
    /// </summary>
    int _index = -1;
}
