/*
 * Turns touch or mouse input from the attached UiObject into lateral target positions. While the
 * tracked pointer is held, each hold event raises OnChangePositionEvent with its x. Press and
 * release switch CurrentState between None and Select.
 */
using UnityEngine;
using System;

public class TopDownCarController : MonoBehaviour
{

    public TopDownSelectState CurrentState;

    public Transform MyTransfrom;

    UiObject ui;

    public event Action<float> OnChangePositionEvent;

    void Start()
    {
        // Needs a UiObject on the same GameObject, since all three subscriptions go through it.
        ui = GetComponent<UiObject>();
        ui.OnTouchOrMouseDownEvent += new UiObject.onTouchOrMouseDown(ui_OnTouchOrMouseDownEvent);
        ui.OnTouchingOrHoldEvent += new UiObject.onTouchingOrHold(ui_OnTouchingOrHoldEvent);
        ui.OnDetouchOrMouseUpEvent += new UiObject.onDetouchOrMouseUp(ui_OnDetouchOrMouseUpEvent);
    }

    /// <summary>
    /// Stays 0, so only pointer 0 is followed; a release from another pointer is ignored.
    /// </summary>
    private int currentIndex;

    private void ui_OnDetouchOrMouseUpEvent(Vector3 pos, int index)
    {
        if (index != currentIndex)
            return;

        CurrentState = TopDownSelectState.Select;
        
    }

    private void ui_OnTouchingOrHoldEvent(Vector3 pos, int index)
    {
        if (index != currentIndex)
            return;

        if (OnChangePositionEvent != null)
        {
            OnChangePositionEvent(pos.x);
        }
    }

    private void ui_OnTouchOrMouseDownEvent(Vector3 pos, int index)
    {
        if (index != currentIndex)
            return;

        CurrentState = TopDownSelectState.None;
    }

    
    void Update()
    {
    
    }
}
