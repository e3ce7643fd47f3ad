/*
 * Moves a wheel nut between a screw, the player's finger and the helper's box. A drag that comes
 * close enough to a free screw attaches the nut there, and a nut released anywhere else glides
 * over half a second to the helper's head. When it arrives it is handed to the helper, hidden, and
 * its touch area is reset. The global FlatTire selection lets only one object be dragged at a
 * time, and _index ties each drag to the pointer that started it.
 */
using UnityEngine;

public class FlatTureNut : MonoBehaviour
{
    public enum State
    {
        OnScrew,
        OnHold,
        InBox
    }

    public enum OpenClose
    {
        Opening,
        Closing
    }

    public State CurrentState;
    private int _index = -1;
    public OpenClose CurrentType;
    public Transform MyTransfrom;
    public GameObject MyGameObject;
    public FlatTyreScrew MyScrew;
    public UiObject Ui;
    public Transform UiObjectGameObejct;

    public float Xpos;
    public float HardnessValue;
    public Vector3 PosColiderInGhoti;
    public Vector3 PosColiderOutGhoti;
    public Vector3 ScaleInGhoti;
    public Vector3 ScaleOutGhoti;


    /// <summary>
    /// Editor helper that stores the current local position and scale of the touch object as the
    /// "in" pose. Set2 stores the "out" pose.
    /// </summary>
    [ContextMenu("Set1")]
    public void Set1()
    {
        PosColiderInGhoti = UiObjectGameObejct.localPosition;
        ScaleInGhoti = UiObjectGameObejct.localScale;
    }

    [ContextMenu("Set2")]
    public void Set2()
    {
        PosColiderOutGhoti = UiObjectGameObejct.localPosition;
        ScaleOutGhoti = UiObjectGameObejct.localScale;
    }


    // Use this for initialization
    private void Start()
    {
        Ui.OnTouchOrMouseDownEvent += Ui_OnTouchOrMouseDownEvent;
        Ui.OnTouchingOrHoldEvent += Ui_OnTouchingOrHoldEvent;
        Ui.OnDetouchOrMouseUpEvent += Ui_OnDetouchOrMouseUpEvent;
        Ui.OnCancelEvent += Ui_OnCancelEvent;
    }

    private void Ui_OnTouchOrMouseDownEvent(Vector3 pos, int index)
    {
        if (FlatTire.Instance.Selected)
            return;
        // The nut is selected even when it sits on a screw, but no index is recorded then, so a
        // nut on a screw cannot be dragged.
        FlatTire.Instance.Select(gameObject);
        if (CurrentState != State.OnScrew)
        {
            _index = index;
            _lrping = false;
        }
        else
            return;

    }

    private void Ui_OnTouchingOrHoldEvent(Vector3 pos, int index)
    {
        if (_index != index)
            return;
        CurrentState = State.OnHold;
        var newPos = MyTransfrom.position;

        newPos.x = Xpos;

        newPos.y = pos.y;
        newPos.z = pos.z;

        MyTransfrom.position = newPos;
        // Re-enables the nut in case Deactive hid it earlier.
        MyGameObject.SetActive(true);


        for (int i = 0; i < FlatTire.Instance.MyScrews.Length; i++)
        {
            // Only screws without a nut are checked, and the match is by screen distance under
            // MinStampDistance.
            if (FlatTire.Instance.MyScrews[i].CurrentState == FlatTyreScrew.State.HavntNut)
                if (
                    Vector2.Distance(FlatTire.Instance.WorldToCanvasCentered(FlatTire.Instance.MyScrews[i].MyTransform),
                        FlatTire.Instance.WorldToCanvasCentered(MyTransfrom)) < FlatTire.Instance.MinStampDistance)
                {
                    // SetScrew clears _index, so the _quitTouch that follows only unselects, and
                    // the nut does not go to the box. Any later screws in the loop are skipped
                    // because SetScrew requires OnHold.
                    SetScrew(FlatTire.Instance.MyScrews[i]);
                    _quitTouch(pos, index);
                }
        }
    }


    private void Ui_OnDetouchOrMouseUpEvent(Vector3 pos, int index)
    {
        _quitTouch(pos, index);
    }

    private void Ui_OnCancelEvent(Vector3 pos, int index)
    {
        _quitTouch(pos, index);
    }


    private void _quitTouch(Vector3 pos, int index)
    {
        Debug.Log("Quit");
        // This unselects for every pointer, before the index check.
        FlatTire.Instance.UnSelect();
        if (_index != index) 
            return;
        if (CurrentState==State.OnHold)
        {
            GotoBox();
        }
        _index = -1;
    }


    public void GotoBox()
    {
        if (CurrentState != State.OnScrew)
        {
            CurrentState = State.InBox;
            // Starts the glide that Update drives, from the position the nut has now.
            _lrping = true;
            _t = 0;
            _pose = MyTransfrom.position;
        }
    }

    private bool _lrping;
    private float _t;
    private Vector3 _pose;

    private void Update()
    {
        if (_lrping)
        {
            _t += Time.deltaTime;
            // The glide lasts half a second: _t * 2 reaches 1 at _t = 0.5, and from then on Lerp
            // returns exactly the head position, so the equality test ends it.
            MyTransfrom.position = Vector3.Lerp(_pose, FlatTire.Instance.MyGhoti.HeadTransform.position, _t*2);
            if (MyTransfrom.position == FlatTire.Instance.MyGhoti.HeadTransform.position)
            {
                _t = 0;
                _lrping = false;
                Deactive();
            }
        }
    }

    internal void SetScrew(FlatTyreScrew flatTyreScrew)
    {
        if (CurrentState == State.OnHold)
        {
            MyTransfrom.position = flatTyreScrew.MyTransform.position;
            CurrentState = State.OnScrew;
            MyScrew = flatTyreScrew;
            MyScrew.CurrentState = FlatTyreScrew.State.HaveNut;
            MyScrew.MyNut = this;
            // Resets the HardnessValue stored on the nut each time it is attached to a screw.
            HardnessValue = 0;
            _index = -1;
        }
    }

    public void Deactive()
    {
        MyTransfrom.position = FlatTire.Instance.MyGhoti.transform.position;
        // Parks the nut at the helper's position before hiding it, and restores the "out" scale of
        // the touch area.
        FlatTire.Instance.MyGhoti.AddNut(this);
        MyGameObject.SetActive(false);
        UiObjectGameObejct.localScale = ScaleOutGhoti;
    }
}
