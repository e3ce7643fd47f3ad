/*
 * Lets the player drag a tire along y and z at a fixed x and snap it onto FlatTire's MyLent.
 * Pointer events come from a UiObject; FlatTire.Instance keeps one selection at a time, and _index
 * ties a drag to the pointer that began it.
 */
using UnityEngine;

public class NewTire : MonoBehaviour {
    public Transform MyTransform;
    public UiObject ui;
    public float Xpos;
    public Rigidbody MyRigidBody;

    public State CurrentState = State.InBox;

    int _index = -1;
    // Use this for initialization
    void Start()
    {
        ui.OnTouchOrMouseDownEvent += ui_OnTouchOrMouseDownEvent;
        ui.OnTouchingOrHoldEvent += ui_OnTouchingOrHoldEvent;
        ui.OnDetouchOrMouseUpEvent += ui_OnDetouchOrMouseUpEvent;
        ui.OnCancelEvent += ui_OnCancelEvent;
    }

    /// <summary>
    /// A tire still InBox is selected but gets no _index, so hold events ignore it.
    /// </summary>
    void ui_OnTouchOrMouseDownEvent(Vector3 pos, int index)
    {
        if (FlatTire.Instance.Selected)
        {
            return;
        }
        FlatTire.Instance.Select(gameObject);
        if (CurrentState != State.InBox)
        {
            _index = index;
            MyRigidBody.isKinematic = true;
        }
    }
    void ui_OnTouchingOrHoldEvent(Vector3 pos, int index)
    {
        if (_index != index)
        {
            return;
        }
        MyRigidBody.isKinematic = true;
        Vector3 newPos = MyTransform.position;

        newPos.x = Xpos;
        newPos.y = pos.y;
        newPos.z = pos.z;

        MyTransform.position = newPos;
        // Within 20 canvas units of the lent, the drag ends. _quitTouch runs before GotoLent,
        // which then replaces the Droped state with OnLent and makes the body kinematic again.
        if (Vector2.Distance(FlatTire.Instance.WorldToCanvasCentered(MyTransform), FlatTire.Instance.WorldToCanvasCentered(FlatTire.Instance.MyLent)) < 20)
        {
            FlatTire.Instance.NewTireOnLent();
            _quitTouch(pos, index);
            GotoLent();
            MyRigidBody.isKinematic = true;
        }
    }

    void ui_OnDetouchOrMouseUpEvent(Vector3 pos, int index)
    {
        _quitTouch(pos, index);
    }

    void ui_OnCancelEvent(Vector3 pos, int index)
    {
        _quitTouch(pos,index);
    }

    /// <summary>
    /// Unselect happens for any pointer, but only the tracking pointer releases the tire to
    /// physics.
    /// </summary>
    void _quitTouch(Vector3 pos, int index)
    {
        FlatTire.Instance.UnSelect();
        if (_index != index)
        {
            return;
        }
        _index = -1;
        if (CurrentState != State.InBox)
        {
            CurrentState = State.Droped;
            MyRigidBody.isKinematic = false;
        }
    }
    public void GotoLent()
    {
        MyTransform.position = FlatTire.Instance.MyLent.position;
        CurrentState = State.OnLent;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public enum State
    {
        OnLent, InBox, OnHold, Droped
    }
}
