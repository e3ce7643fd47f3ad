/*
 * Moves an orthographic camera along the street in two modes: smooth following of Target each
 * frame while SystemActiviy is true, and a timed eased move to a point that ends with a callback.
 * Both modes clamp the goal so the view stays between ElementLeft and ElementRight and its y stays
 * at or above 0.8. It also fires the day-change animation and sets the sun animator's up state.
 */
using UnityEngine;
using System;

public class Nim_MenuCam : MonoBehaviour {

    public Transform MyTransform;
    public Camera MyCamera;
    public Transform CharacterTransform;
    public Transform Target;
    public Transform ElementRight;
    public Transform ElementLeft;

    /// <summary>
    /// Half the view width in world units; for example, orthographicSize 5 at a 16:9 aspect gives
    /// about 8.89.
    /// </summary>
    private float width {
        get { return this.MyCamera.aspect * this.MyCamera.orthographicSize; }
    }

    private float height {
        get { return this.MyCamera.orthographicSize; }
    }



    public bool SystemActiviy = true;
    public float RatioCam = 5f;
    public float OffsetHeight = 0f;

    public Animator MyAnimator;



    private Vector3 _pos;



    #region  Cinematic
    public GameObject[] Staffs;
    public void SetAactiveStaff(bool a) {
        for (int i = 0; i < Staffs.Length; i++) {
            Staffs[i].SetActive(a);
        }
    }
    public bool IsCinematic;

    private bool _lerping;
    private float _t;
    private Vector3 _startPos;
    private Vector3 _endPos;

    public float du = 2;

    private Action _catchAction;
    private float _catchSpeed;

    /// <summary>
    /// Turns following off for the move, and callers turn SystemActiviy back on when they want
    /// following again. The goal is target, or the character when target is null, kept at the
    /// camera's z and clamped the same way as follow mode.
    /// </summary>
    public void CinematicLerpTo(Action onEnd, Transform target = null) {
        this.SystemActiviy = false;
        _lerping = true;
        _t = 0;
        _startPos = MyTransform.position;
        if (target != null) {
            _endPos = target.position;
        }
        else {
            _endPos = CharacterTransform.position;
        }
        
        _endPos.z = MyTransform.position.z;
        _endPos.y -= this.OffsetHeight;
        // Example: with the right edge at x 20 and a half-width of 8.89, x is limited to 11.11.
        if (_endPos.x + width > ElementRight.position.x) {
            _endPos.x = ElementRight.position.x - width;
        }

        if (_endPos.x - width < ElementLeft.position.x) {
            _endPos.x = ElementLeft.position.x + width;
        }

        if (_endPos.y < .8f) {
            _endPos.y = .8f;
        }

        _catchAction = onEnd;
    }

    /// <summary>
    /// Saves the old RatioCam in _catchSpeed, sets the new follow speed and follows the character
    /// when target is null.
    /// </summary>
    public void SetActiveToFollow(Action OnEnd, float ratioSpeed = 1.2f, Transform target = null) {
        SystemActiviy = true;
        _catchSpeed = RatioCam;
        RatioCam = ratioSpeed;
        _catchAction = OnEnd;
        if (target == null) {
            Target = CharacterTransform;
        }
        else {
            Target = target;
        }
    }

    /// <summary>
    /// The eased move lasts du seconds with CubicInOut easing, and the callback runs on the first
    /// frame the ease reaches 1.
    /// </summary>
    private void Update() {
        if (_lerping) {
            _t += Time.deltaTime;
            var prog = _t / du;
            var ease = MathHelper.GetEaseFlow(prog, NemoEaseMode.CubicInOut);
            if (ease < 1) {
                MyTransform.position = Vector3.Lerp(_startPos, _endPos, ease);
            }
            else {
                _lerping = false;
                if (_catchAction != null) {
                    _catchAction();
                }
            }

        }


        if (Target != null && SystemActiviy) {
            _pos = Target.position;
            _pos.z = MyTransform.position.z;
            _pos.y -= this.OffsetHeight;
            if (_pos.x + width > ElementRight.position.x) {
                _pos.x = ElementRight.position.x - width;
            }

            if (_pos.x - width < ElementLeft.position.x) {
                _pos.x = ElementLeft.position.x + width;
            }

            if (_pos.y < .8f) {
                _pos.y = .8f;
            }

            // Lerping by deltaTime times RatioCam closes a fixed share of the gap each frame,
            // about 5/60 or 8% at 60 fps with RatioCam 5.
            MyTransform.position = Vector3.Lerp(MyTransform.position, _pos, Time.deltaTime * RatioCam);
        }
   }

    #endregion


    #region Change Day
    public void PlayChangeDay(Action end) {
        _end = end;
        MyAnimator.SetTrigger("Change");
    }

    Action _end;
    /// <summary>
    /// Runs the stored callback once and then clears it, so further calls do nothing.
    /// </summary>
    public void EndAnimationChangeDay() {
        if (_end != null) {
            _end();
            _end = null;
        }
    }

    #endregion

    #region School Cale

    public Animator SunAnimator;
    public void ChangeSunY(bool y) {
        SunAnimator.SetBool("Up", y);
    }
    #endregion
}
