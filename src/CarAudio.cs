/*
 * Plays engine sounds on one AudioSource as a chain of states. Setting CurrentAudioState loads
 * that state's clip from the car's CarAudioSource and records the state to follow. Update moves to
 * that next state whenever the source stops playing, and eases the pitch toward TargetPitch. In
 * debug builds, holding Space plays the starting clip and releasing it starts the engine.
 */
using UnityEngine;

public class CarAudio : MonoBehaviour
{
    private static CarAudio _refrence = null;
    public static CarAudio Instance
    {
        get
        {
            return _refrence;
        }
    }

    CarAudioState _currentAudioState;
    public AudioSource MyAudioSource;
    public CarAudioState NextCarAudioState;
    /// <summary>
    /// True while a following state is pending; it lets the setter replay the same state, so
    /// self-following states such as Moving restart their clip each time it ends.
    /// </summary>
    public bool HaveNextAudio = false;
    float _targetPitch;
    float _t;
    float _startTarget;
    bool _pitchLerping;

    void Awake()
    {
        _refrence = this;
    }
    void OnDisable()
    {
        Destroy(_refrence);
    }
    /// <summary>
    /// Read on each state change, so clips come from the car that CarControler holds at that
    /// moment.
    /// </summary>
    public CarAudioSource MySource
    {
        get
        {
            return CarControler.Instance.MyAudio;
        }
    }
    public CarAudioState CurrentAudioState
    {
        get
        {
            return _currentAudioState;
        }
        set
        {
            // Chain example: StartEngine plays StartClip, then StartMoving, then Moving repeats,
            // while Brake leads to Idle. Off clears HaveNextAudio and points to itself, so
            // Update's repeated Off assignments do nothing.
            if (_currentAudioState != value || HaveNextAudio)
            {
                _currentAudioState = value;
                switch (_currentAudioState)
                {
                    case CarAudioState.Off:
                        HaveNextAudio = false;
                        MyAudioSource.Stop();
                        NextCarAudioState = CarAudioState.Off;
                        break;
                    case CarAudioState.Starting:
                        HaveNextAudio = true;
                        MyAudioSource.clip = MySource.StartingClip;
                        NextCarAudioState = CarAudioState.Starting;
                        MyAudioSource.Play();
                        break;
                    case CarAudioState.StartEngine:
                        HaveNextAudio = true;
                        MyAudioSource.clip = MySource.StartClip;
                        NextCarAudioState = CarAudioState.StartMoving;
                        MyAudioSource.Play();
                        break;
                    case CarAudioState.StartMoving:
                        HaveNextAudio = true;
                        MyAudioSource.clip = MySource.StartMoveClip;
                        NextCarAudioState = CarAudioState.Moving;
                        MyAudioSource.Play();
                        break;
                    case CarAudioState.Moving:
                        HaveNextAudio = true;
                        MyAudioSource.clip = MySource.MovingClip;
                        NextCarAudioState = CarAudioState.Moving;
                        // Moving and Acc use the same clip and differ only in target pitch, 1
                        // against 1.4.
                        TargetPitch = 1f;
                        MyAudioSource.Play();
                        break;
                    case CarAudioState.Brake:
                        HaveNextAudio = true;
                        MyAudioSource.clip = MySource.BrakeClip;
                        NextCarAudioState = CarAudioState.Idle;
                        MyAudioSource.Play();
                        break;
                    case CarAudioState.Idle:
                        HaveNextAudio = true;
                        MyAudioSource.clip = MySource.IdleClip;
                        NextCarAudioState = CarAudioState.Idle;
                        MyAudioSource.Play();
                        break;
                    case CarAudioState.Acc:
                        HaveNextAudio = true;
                        MyAudioSource.clip = MySource.MovingClip;
                        NextCarAudioState = CarAudioState.Acc;
                        TargetPitch = 1.4f;
                        MyAudioSource.Play();
                        break;
                    default:
                        break;
                }
            }
        }
    }
    public float TargetPitch
    {
        get
        {
            return _targetPitch;
        }
        set
        {
            // Setting the same target again does not restart the slide.
            if (_targetPitch != value)
            {
                _targetPitch = value;
                _startTarget = MyAudioSource.pitch;
                _pitchLerping = true;
                _t = 0;
            }
        }
    }
    void Update()
    {
        if (_pitchLerping)
        {
            _t += Time.deltaTime;
            // Lerp clamps its fraction, so a change from 1 to 1.4 reaches 1.2 after 3 seconds and
            // exactly 1.4 at 6 seconds, which ends the slide through the equality test below.
            MyAudioSource.pitch = Mathf.Lerp(_startTarget, _targetPitch, _t / 6f); ;
            if (MyAudioSource.pitch == _targetPitch)
            {
                _pitchLerping = false;
            }
        }
        Debug.Log(MyAudioSource.isPlaying);
        if (!MyAudioSource.isPlaying)
        {
            CurrentAudioState = NextCarAudioState;
        }
        if (Debug.isDebugBuild)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                // Starting points to itself, so its clip repeats while Space is held.
                CurrentAudioState = CarAudioState.Starting;
            }
            if (Input.GetKeyUp(KeyCode.Space))
            {
                CurrentAudioState = CarAudioState.StartEngine;
            }
        }
    }
}
