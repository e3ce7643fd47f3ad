/*
 * Runs a two-step sign-off: the player first draws a signature line, then holds a finger on a
 * fingerprint until it fills. CurrentState decides what touch events do, and Animator triggers
 * move between the steps. SignatureAnimatorContrller calls GoToState and End when animations
 * finish. Only the touch with index 0 is followed, tracked through _indexTouch. End raises
 * OnEndWork, then OnFinishSignature.
 */
using UnityEngine;
using System.Collections.Generic;
using VacuumShaders.CurvedWorld;

public class Signature : MonoBehaviour
{

    public enum SignatureState
    {
        none,
        Signature,
        Finger,
    }

    public SignatureState CurrentState;
    public GameObject MyGameObject;
    public Animator MyAnimator;
    public int MaxPoint;
    public Camera[] MyCamera;
    public LineRenderer MyLineRenderer;
    public List<Vector3> Poses;
    private int _indexTouch;
    public UiObject ui;

    public FingerPrint Prefab;
    public FingerPrint CurrentFingerPrint;
    public float TargetFinger;
    public float DistanceFingerPosToTouch;
	public event System.Action OnEndWork;
	public event System.Action OnFinishSignature;

	public GameObject SignatureHint;
	public GameObject FingerHint;
	public GameObject DobareBaeza;


	private bool _inSignatureTouched;
	private bool _inFingerTouched;

	float lastTouched = 0;


    void Start()
    {
        InputManager.SetActiveUIGroups(new UiGroups[] { UiGroups.General });
        InputManager.InputCamerasArr = MyCamera;
        ui.OnTouchOrMouseDownEvent += ui_OnTouchOrMouseDownEvent;
        ui.OnTouchingOrHoldEvent += ui_OnTouchingOrHoldEvent;
        ui.OnDetouchOrMouseUpEvent += ui_OnDetouchOrMouseUpEvent;
    }

	/// <summary>
	/// Resets the per-run flags so a re-enabled signature waits for a fresh first touch and state
	/// change.
	/// </summary>
	public void OnEnable()
	{
		_inSignatureTouched = false;
		_inFingerTouched = false;
		lastTouched = 0;
		CurrentState = SignatureState.none;
	}

    /// <summary>
    /// lastTouched is refreshed by any touch, even one whose index is then ignored. In Finger
    /// state, each new press spawns a fingerprint at the press point.
    /// </summary>
    void ui_OnTouchOrMouseDownEvent(Vector3 pos, int index)
    {
		lastTouched = Time.time;
        Debug.Log(index);
        if (index == 0)
            _indexTouch = index;
        else
            return;
        if (CurrentState == SignatureState.Finger)
        {
            Debug.Log("NW");
            CurrentFingerPrint = Instantiate(Prefab) as FingerPrint;
            CurrentFingerPrint.Active(pos);
				FingerHint.SetActive(false);
				_inSignatureTouched=true;
				DobareBaeza.SetActive(false);
        }
        else if (CurrentState == SignatureState.Signature)
        {
				_inSignatureTouched=true;
				SignatureHint.SetActive(false);
        }
    }

    void ui_OnTouchingOrHoldEvent(Vector3 pos, int index)
    {
		lastTouched = Time.time;
        if (_indexTouch != index)
            return;
        if (CurrentState == SignatureState.Signature)
        {
            Poses.Add(pos);
            MyLineRenderer.SetVertexCount(Poses.Count);
            MyLineRenderer.SetPositions(Poses.ToArray());
        }
        else if (CurrentState == SignatureState.Finger)
        {
            // The finger must stay within a square reaching half an inch each way from the print,
            // measured with Screen.dpi; at 320 dpi that is 160 pixels. Inside it, the print gains
            // 1.3 per second of hold. Leaving it drops the touch until the next press.
            if (Mathf.Abs(CurrentFingerPrint.MyTransform.position.x - pos.x) < Screen.dpi/2)
                if (Mathf.Abs(CurrentFingerPrint.MyTransform.position.y - pos.y) < Screen.dpi / 2)
                {
                    CurrentFingerPrint.AddValue(Time.deltaTime * 1.3f);
                }
                else
                {
                    _indexTouch = -1;
                    return;
                }
            else
            {
                _indexTouch = -1;
                return;
            }
        }

    }

    void ui_OnDetouchOrMouseUpEvent(Vector3 pos, int index)
    {
		lastTouched = Time.time;
        if (_indexTouch != index)
            return;
        _indexTouch = -1;
        if (CurrentState == SignatureState.Finger)
        {
            // Releasing with Alpha above TargetFinger ends the sequence; otherwise DobareBaeza is
            // shown and the player can press again.
            if (CurrentFingerPrint.Alpha > TargetFinger)
            {
                MyAnimator.SetTrigger("End");
            }
				else
				DobareBaeza.SetActive(true);
        }
        else if (CurrentState == SignatureState.Signature)
        {
            // Once at least MaxPoint positions are recorded, a release moves on to the fingerprint
            // step. The state stays none until the animation callback sets Finger.
            if (Poses.Count >= MaxPoint)
            {
                CurrentState = SignatureState.none;
                MyAnimator.SetTrigger("Finger");
            }
        }
    }

    
    public void GoToState(SignatureState s)
    {
        CurrentState = s;
    }
    public void End()
    {
        if (OnEndWork != null)
            OnEndWork();
        if (OnFinishSignature != null)
            OnFinishSignature();
    }


		void Update()
		{
			// After the signature has been touched, 1.5 seconds without any touch event also moves
			// on to the fingerprint step, even below MaxPoint.
			if(CurrentState== SignatureState.Signature && _inSignatureTouched && Time.time - lastTouched >= 1.5f)
			{
				CurrentState = SignatureState.none;
				MyAnimator.SetTrigger("Finger");
			}
		}
}
