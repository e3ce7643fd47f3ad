/*
 * Spins a cylinder about its Y axis from horizontal drags on this object's UiObject. While a touch
 * is held, the speed follows the finger's recent motion; on release or cancel it eases to a fixed
 * cruising speed whose sign matches the drag. The touch handlers only record positions and state,
 * and Update turns them into Speed each frame, so the handlers must be hooked up in Start before
 * input arrives.
 */
using UnityEngine;

public class StoreMyCarTouchRotator : MonoBehaviour
{
    public TouchState CurrentTouch = TouchState.None;
    public Transform CylandrTransform;
    public float Speed;
    public float MaxSpeed = 700;
    public float DefultSpeed;

    public float TimeF =3;
    UiObject ui;

    void Start()
    {
        CurrentTouch = TouchState.None;

        Speed = DefultSpeed;

        cathspeed = Speed;

        targetspeed = Speed;

        lerping = false;

        // UiObject must be on the same GameObject. Each handler below ignores events whose touch
        // index differs from the one captured at press.
        this.ui = base.GetComponent<UiObject>();
        this.ui.OnTouchOrMouseDownEvent += new UiObject.onTouchOrMouseDown(this.ui_OnTouchOrMouseDownEvent);
        this.ui.OnTouchingOrHoldEvent += new UiObject.onTouchingOrHold(this.ui_OnTouchingOrHoldEvent);
        this.ui.OnDetouchOrMouseUpEvent += new UiObject.onDetouchOrMouseUp(this.ui_OnDetouchOrMouseUpEvent);
        this.ui.OnCancelEvent += new UiObject.onCancel(this.ui_OnCancelEvent);

    }
    int _index;
    Vector3 _lastpos;
    Vector3 _lastpos2;
    Vector3 _lastpos3;
    Vector3 _lastpos4;
    Vector3 _lastpos5;
    Vector3 _lastpos6;
    private void ui_OnTouchOrMouseDownEvent(Vector3 pos, int index)
    {
        _index = index;
        // Filling all six samples with the press point makes the first drag speed zero, instead of
        // a jump from stale positions.
        _lastpos = _lastpos2 = _lastpos3 = _lastpos4 = _lastpos5 = _lastpos6 = pos;
        CurrentTouch = TouchState.Touching;
    }
    void ui_OnTouchingOrHoldEvent(Vector3 pos, int index)
    {
        if (index != this._index)
        {
            return;
        }
        // Shifts the history so _lastpos is the newest sample and _lastpos6 is five moves older;
        // Update measures speed across that span.
        _lastpos6 = _lastpos5;
        _lastpos5 = _lastpos4;
        _lastpos4 = _lastpos3;
        _lastpos3 = _lastpos2;
        _lastpos2 = _lastpos;
        _lastpos = pos;
    }
    void ui_OnDetouchOrMouseUpEvent(Vector3 pos, int index)
    {
        if (this._index != index)
        {
            return;
        }
        CurrentTouch = TouchState.None;

        t = 0;
        lerping = true;
        cathspeed = Speed;

        // A leftward drag (release x below the oldest sample) picks +DefultSpeed, the same sign
        // Update gives such a drag; no x change or a rightward drag picks -DefultSpeed.
        if (-(pos.x - _lastpos6.x) > 0)
        {
            targetspeed = DefultSpeed;
        }
        else
        {
            targetspeed = -DefultSpeed;
        }

    }
    void ui_OnCancelEvent(Vector3 pos, int index)
    {
        if (index != this._index)
        {
            return;
        }
        CurrentTouch = TouchState.None;

        t = 0;
        lerping = true;
        cathspeed = Speed;

        if (-(pos.x - _lastpos6.x) > 0)
        {
            targetspeed = DefultSpeed;
        }
        else
        {
            targetspeed = -DefultSpeed;
        }

    }
    float t;
    bool lerping;
    float cathspeed;
    float targetspeed;
    void Update()
    {
        CylandrTransform.Rotate(0, Speed * Time.deltaTime, 0);

        switch (CurrentTouch)
        {
            case TouchState.Touching:
                // Example: if the newest sample is 0.1 right of the oldest, Speed is -200, which
                // stands while MaxSpeed is 700.
                Speed = Mathf.Clamp(-(_lastpos.x - _lastpos6.x)*2000, -MaxSpeed, MaxSpeed);

                break;
            case TouchState.None:
                if (lerping)
                {
                    t += Time.deltaTime;
                    // Lerp clamps t/TimeF to 1, so after TimeF seconds Speed equals targetspeed
                    // and the check below ends the easing.
                    Speed = Mathf.Lerp(cathspeed, targetspeed, t/TimeF);
                    if (Mathf.Abs(Speed - targetspeed) < 0.1f)
                    {
                        lerping = false;
                    }

                }
                break;
        }
	}
}
