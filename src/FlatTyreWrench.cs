/*
 * Lets the player drag a wrench onto wheel nuts and turn it to loosen or tighten them, driven by
 * touch events from a UiObject. In ChangePos the wrench follows the pointer on a fixed x plane.
 * When it comes within FlatTire's stamp distance of a nut still on its screw, SetNut snaps it
 * there and switches to Rotate. In Rotate, the pointer's angle around PivotTransform turns
 * AcharTransform and moves the nut's HardnessValue toward 0 when opening or toward 1 when closing.
 * On release, thresholds decide whether the nut goes to its box or whether tight nuts are counted
 * to end the stage.
 */
using UnityEngine;

public class FlatTyreWrench : MonoBehaviour
{
    public bool Switch;
    public enum State
    {
        ChangePos,
        Rotate
    }
    public State CurrentState;
    public Transform MyTransform;
    public Transform AcharTransform;
    public Transform PivotTransform;
    public Transform RotatorTransform;
    public GameObject MyGameObject;
    public UiObject Ui;
    public FlatTureNut MyNut;

    public float  XPos;
    private float _lastDegree;
    private float _currentDegree;
    public float Range = 1f;
    /// <summary>
    /// -1 means no touch currently owns the wrench; the hold and release handlers ignore any other
    /// index.
    /// </summary>
    int _index = -1;
    
    // Start is called before the first frame update
    void Start()
    {
        Ui.OnTouchOrMouseDownEvent += Ui_OnTouchOrMouseDownEvent;
        Ui.OnTouchingOrHoldEvent += Ui_OnTouchingOrHoldEvent;
        Ui.OnDetouchOrMouseUpEvent += Ui_OnDetouchOrMouseUpEvent;
        Ui.OnCancelEvent += Ui_OnCancelEvent;
    }

    private void Ui_OnTouchOrMouseDownEvent(Vector3 pos,int index)
    {
        // Only one object can be selected at a time, so a touch that starts while something else
        // is held is ignored.
        if (FlatTire.Instance.Selected)
            return;
        FlatTire.Instance.Select(gameObject);
        // Without Switch the wrench is selected but _index is not claimed, so the _index check
        // then ignores hold and release events for this touch.
        if (Switch)
        {
            _index = index;
            RotatorTransform.position = pos;
            // Both angles start equal, so the first hold step measures from the touch-down angle.
            _currentDegree = _lastDegree = MathHelper.GetDegrees(RotatorTransform.localPosition, PivotTransform.localPosition);
        }
        
    }
    private void Ui_OnTouchingOrHoldEvent(Vector3 pos, int index)
    {
        if (_index != index)
            return;
        switch (CurrentState)
        {
            case State.ChangePos:
                var vec = MyTransform.position;
                vec.x = XPos;
                vec.y = pos.y;
                vec.z = pos.z;
                MyTransform.position = vec;
                // Every nut still on its screw is tested in centred canvas space, and the loop
                // keeps going after a hit.
                for (int i = 0; i < FlatTire.Instance.MyNuts.Length; i++)
                {
                    if (FlatTire.Instance.MyNuts[i].CurrentState == FlatTureNut.State.OnScrew)
                    {
                        if (Vector2.Distance(FlatTire.Instance.WorldToCanvasCentered(FlatTire.Instance.MyNuts[i].MyTransfrom), FlatTire.Instance.WorldToCanvasCentered(MyTransform)) < FlatTire.Instance.WrenchMinStampDistance)
                        {
                            Debug.Log("NUT");
                            SetNut(FlatTire.Instance.MyNuts[i]);
                            // Snapping ends the touch, so the player must press again to start
                            // rotating.
                            _quitTouch(pos,_index);
                        }
                    }
                }
                break;
            case State.Rotate:
                
                if (MyNut.CurrentType == FlatTureNut.OpenClose.Opening)
                {
                    RotatorTransform.position = pos;
                    _lastDegree = _currentDegree;
                    _currentDegree = MathHelper.GetDegrees(RotatorTransform.localPosition, PivotTransform.localPosition);
                    // Steps of 180 degrees or more are discarded as a wraparound of the computed
                    // angle rather than real motion.
                    if (Mathf.Abs(_currentDegree - _lastDegree) < 180)
                    {
                        // Opening counts only decreasing angles; closing counts only increasing
                        // ones.
                        if (_currentDegree < _lastDegree)
                        {


                            // The check comes before the decrement, so the last step can push
                            // hardness below 0; the next opening step then ends the touch.
                            if (MyNut.HardnessValue >= 0)
                            {
                                AcharTransform.Rotate(AcharTransform.right * (_currentDegree - _lastDegree) * Range);
                                // Example: a step of -4 degrees with Range 1 and MaxFullRotate 40
                                // lowers hardness by 0.1. Range is then read from the curve at the
                                // new hardness, scaling both the next visual turn and the next
                                // change.
                                MyNut.HardnessValue -= Mathf.Abs(_currentDegree - _lastDegree) * Range / FlatTire.Instance.MaxFullRotate;

                                Range = FlatTire.Instance.HardnessRotateCurve.Evaluate(MyNut.HardnessValue);
                                Debug.Log(MyNut.HardnessValue);
                            }
                            else
                                _quitTouch(pos, _index);
                        }
                    }
                }
                else
                {
                    RotatorTransform.position = pos;
                    _lastDegree = _currentDegree;
                    _currentDegree = MathHelper.GetDegrees(RotatorTransform.localPosition, PivotTransform.localPosition);
                    if ((Mathf.Abs(_currentDegree - _lastDegree) < 180) && (_currentDegree > _lastDegree))
                    {

                        // Once hardness is above 1, further closing steps are ignored but the
                        // touch stays held.
                        if (MyNut.HardnessValue <= 1)
                        {
                            AcharTransform.Rotate(AcharTransform.right * (_currentDegree - _lastDegree) * Range);
                            MyNut.HardnessValue += Mathf.Abs(_currentDegree - _lastDegree) * Range / FlatTire.Instance.MaxFullRotate;

                            Range = FlatTire.Instance.HardnessRotateCurve.Evaluate(MyNut.HardnessValue);
                        }
                    }
                }

                break;
            default:
                break;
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
    private void _quitTouch(Vector3 pos,int index)
    {
        
            // Release or cancel events from a finger that does not own the wrench are ignored.
            if (_index != index)
                return;
        FlatTire.Instance.UnSelect();
        _index = -1;
        if (MyNut != null)
        {
            if (MyNut.CurrentType == FlatTureNut.OpenClose.Opening)
            {
                // A nut counts as opened below 0.1 only while it is still linked to a screw.
                if (MyNut.HardnessValue < 0.1f && MyNut.MyScrew != null)
                {
                    OpenedNut(MyNut);
                }
            }
            else
            {
                // A closing nut is counted as done once it is above 0.9 on release.
                if (MyNut.HardnessValue > 0.9f)
                {
                    ClosedNut(MyNut);
                }
            }

        }
    }
    public void OpenedNut(FlatTureNut nut)
    {
        // Unlinks the nut and its screw in both directions, marks the screw empty and sends the
        // nut to its box. The wrench returns to the XPos plane in ChangePos, while MyNut stays
        // set.
        CurrentState = State.ChangePos;
        MyNut = nut;
        nut.MyScrew.MyNut = null;
        nut.MyScrew.CurrentState = FlatTyreScrew.State.HavntNut;
        nut.MyScrew = null;
        nut.CurrentState = FlatTureNut.State.InBox;
        nut.GotoBox();
        var vec = MyTransform.position;
        vec.x = XPos;
        MyTransform.position = vec;
    }
    public void ClosedNut(FlatTureNut nut)
    {
        CurrentState = State.ChangePos;
        MyNut = nut;
        var vec = MyTransform.position;
        vec.x = XPos;
        MyTransform.position = vec;
        // Counts every nut at 0.9 or above, not just this one; EndNutsClosing fires only when the
        // count is exactly 4.
        int numberOfCloedSuccsesfully = 0;
        for (int i =0;i< FlatTire.Instance.MyNuts.Length; i++)
        {
            if(FlatTire.Instance.MyNuts[i].HardnessValue >= 0.9f)
            {
                numberOfCloedSuccsesfully++;
            }
        }
        if(numberOfCloedSuccsesfully == 4)
        {
            FlatTire.Instance.EndNutsClosing();
        }
    }
    public void SetNut(FlatTureNut nut)
    {
        MyNut = nut;
        // Snaps to the nut's full position, including x, which ChangePos otherwise keeps at XPos.
        MyTransform.position = MyNut.MyTransfrom.position;
        CurrentState = State.Rotate;
    }
    public void Active()
    {
        MyGameObject.SetActive(true);
    }
    public void Dective()
    {
        MyGameObject.SetActive(false);
    }
}
