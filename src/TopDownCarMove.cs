/*
 * Moves the top-down car forward at a speed that keeps rising and slides it sideways to targets
 * from TopDownCarController. Each position event starts a new slide from the car's current x.
 * Update advances both the car and CameraTransform and stops everything once CurrentLive leaves
 * Live.
 */
using UnityEngine;

public class TopDownCarMove : MonoBehaviour
{

    public TopDownCarStateLive CurrentLive;

    public TopDownCarController MyController;

    public float Speed;

    public Transform MyTransform;
    public Transform CameraTransform;

    public float MoveRatio;//بین 0 تا 10 حساسیت

    private float _t;
    private float _cathPos;
    private float _targetPos;
    private bool _canMove = false;

    public Animator MyAnimator;

    void Start()
    {
        CurrentLive = TopDownCarStateLive.Live;
        MyController.OnChangePositionEvent += new System.Action<float>(MyController_OnChangePositionEvent);
    }

    /// <summary>
    /// Each event restarts the slide from the car's current x, so a new target mid-slide continues
    /// from where the car is.
    /// </summary>
    private void MyController_OnChangePositionEvent(float obj)
    {
        _cathPos = MyTransform.position.x;
        _t = 0;
        _targetPos = obj;
        _canMove = true;
    }

    void Update()
    {
        // Once CurrentLive is anything but Live, both forward motion and sliding stop.
        if (CurrentLive != TopDownCarStateLive.Live)
            return;

        // Speed rises by 0.1 per second at any frame rate.
        Speed+=Time.deltaTime/10;

        MyTransform.Translate(new Vector3(0, 0, Speed * Time.deltaTime));
        // The camera covers the same distance along its own local negative x axis.
        CameraTransform.Translate(new Vector3(-(Speed) * Time.deltaTime, 0, 0));

        if (_canMove)
        {
            _t+= Time.deltaTime;
            var temp=MyTransform.position;
            // Mathf.Lerp clamps the factor to 1, so with MoveRatio 5 the car reaches the target
            // after 0.2 s and sits exactly on it. This lets the equality check below end the
            // slide.
            temp.x=Mathf.Lerp(_cathPos, _targetPos, _t * MoveRatio);
            MyTransform.position=temp;
            if (MyTransform.position.x == _targetPos)
            {
                _canMove = false;
            }
        }


    }




}
