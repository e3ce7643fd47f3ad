/*
 * Drives a jack mini-game. A JackTouchPad reports drag rotation, which turns RotatorTransform and
 * sets the animator's Speed so the jack animation plays forward or backward. The allowed
 * directions depend on CurrentState. Active switches the game on and shows its UI objects, and
 * SetState also sets the animator's "Up" bool. JackUped and JackDowned forward to the FlatTire
 * singleton only when the state matches their direction.
 */
using UnityEngine;

public class FlatTyreMiniGame : MonoBehaviour
{
    public bool SwitchOn;
    public enum State
    {
        JackUp,
        JackDown,
        Both,
    }
    public State CurrentState;       
    public Animator MyAnimator;
    public Transform MyTransform;    
    public JackTouchPad ktc;
    public Transform RotatorTransform;
    public GameObject PosBoxObject;
    public GameObject TouchPad;
    public GameObject BaseObject;
    public GameObject MileObject;
    float cathcEuler;
    public void JackUped()
    {
        if (CurrentState == State.JackUp)
        {
            FlatTire.Instance.JackUpAndCarUp();
        }
    }
    public void JackDowned()
    {
        if (CurrentState == State.JackDown)
        {
            FlatTire.Instance.CarDowned();
        }
    }
    public void Active(State  state)
    {
        SwitchOn = true;
        CurrentState = state;
        
        if(PosBoxObject.activeSelf)
            PosBoxObject.SetActive(false);
        TouchPad.SetActive(true);
        BaseObject.SetActive(true);
        MileObject.SetActive(true);
    }
    public void ActivePosBox()
    {
        PosBoxObject.SetActive(true);
        TouchPad.SetActive(false);

    }


    private void Start()
    {
        // Subscriptions happen in Start, so touch-pad events raised before it are not handled
        // here.
        ktc.OnChangeDegree += ktc_OnChangeDegree;
        ktc.OnStart += ktc_OnStart;
    }

    private void ktc_OnStart(float obj)
    {
        var vec = RotatorTransform.localEulerAngles;
        // On touch start, the rotator's z angle is set to the reported value plus 90 degrees.
        vec.z = obj+90;
        RotatorTransform.localEulerAngles = vec;
    }

    private void ktc_OnChangeDegree(float obj, float current)
    {
        if (SwitchOn)
        {
            // A zero delta pauses the animation at speed 0 and stores the rotator's current z
            // angle in cathcEuler.
            if (obj != 0)
            {
                // JackUp accepts only positive deltas and JackDown only negative ones. For
                // example, a delta of -5 in JackUp matches no branch and leaves both rotation and
                // speed as they were.
                if (obj > 0 && CurrentState == State.JackUp)
                {
                    SetSpeed(0.3f);
                    var vec = RotatorTransform.localEulerAngles;
                    vec.z += obj;
                    RotatorTransform.localEulerAngles = vec;
                }
                if (obj < 0 && CurrentState == State.JackDown)
                {
                    SetSpeed(-0.3f);
                    var vec = RotatorTransform.localEulerAngles;
                    vec.z += obj;
                    RotatorTransform.localEulerAngles = vec;
                }
                // Both accepts either sign, playing the animation forward or backward to match.
                if(CurrentState == State.Both)
                {
                    if (obj > 0)
                    {
                        SetSpeed(0.3f);
                        var vec = RotatorTransform.localEulerAngles;
                        vec.z += obj;
                        RotatorTransform.localEulerAngles = vec;
                    }
                    if (obj < 0)
                    {
                        SetSpeed(-0.3f);
                        var vec = RotatorTransform.localEulerAngles;
                        vec.z += obj;
                        RotatorTransform.localEulerAngles = vec;
                    }
                }

            }
            else
            {
                cathcEuler = RotatorTransform.localEulerAngles.z;
                SetSpeed(0);
            }
        }
    }
    public void SetState(State state)
    {
        CurrentState = state;
        switch (state)
        {
            case State.JackUp:
                MyAnimator.SetBool("Up", true);
                break;
            // State.Both leaves "Up" unchanged.
            case State.JackDown:MyAnimator.SetBool("Up", false);
                
                break;
            default:
                break;
        }
    }
    public void SetSpeed(float n)
    {

        MyAnimator.SetFloat("Speed", n);

    }
    private void Update()
    {
        if (SwitchOn)
        {
            // Runs every frame, so TouchPad follows SwitchOn even after Active or ActivePosBox
            // changed it.
            TouchPad.SetActive(true);
        }
        else
        {
            TouchPad.SetActive(false);
            // When switched off, this releases the FlatTire selection only if this mini-game holds
            // it.
            if(FlatTire.Instance.ObjectSelected == this)
            {
                FlatTire.Instance.UnSelect();
            }
        }
    }
}
