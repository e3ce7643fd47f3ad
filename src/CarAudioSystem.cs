/*
 * Drives engine sound as a data-driven state machine. Each AudioPiece in MyPieces names a state,
 * its clip, looping, fades and pitch, plus a list of Bets that say when to move to another state.
 * Outside code sets the public flags and Speed; Update checks the current piece's Bets against
 * them and calls PlayPiece. PlayPiece swaps between two AudioSources so the old sound can fade out
 * while the new one fades in. Pitch, fade-in and fade-out each run their own timer in Update, and
 * separate sources handle one-shot effects such as horn, bump and door sounds.
 */
using UnityEngine;
using System;

public class CarAudioSystem : MonoBehaviour
{
    private static CarAudioSystem _refrence = null;
    public bool Starting;
    public bool StartEngine;
    public bool Gas;
    public bool Brake;
    public bool HandBrake;
    public bool Crash;
    public float Speed;
    /// <summary>
    /// Edited in the inspector. Start fills the clips of entries 0 to 12 by position, so the array
    /// needs at least 13 entries in that order.
    /// </summary>
    public AudioPiece[] MyPieces;
    /// <summary>
    /// A shallow copy of the active piece; its Bets array is shared with the entry in MyPieces.
    /// </summary>
    AudioPiece CurrentPiece;

    /// <summary>
    /// These start as 0 and 1, and PlayPiece flips both with 1 minus the value, so they stay
    /// opposite.
    /// </summary>
    public int ActiveAudioSource = 0;
    public int DeactiveAudioSource = 1;
    public AudioSource[] MyAudioSource;
    private float _targetPitch;
    private float _t;
    private float _startTarget;
    private bool _pitchLerping;

    private float _fit;
    private bool _fiLerping;

    private float _fot;
    private bool _foLerping;

    public AudioSource BumpAudioSource;
    public AudioSource DoorAudioSource;
    public AudioSource JumpAudioSource;
    public AudioSource[] ChangeLineAudioSource;
    public AudioSource HornAudioSource;
    public AudioSource ConeAudioSource;
    public AudioSource DamagedCarAudio;
    float _lastClickHorn;

    /// <summary>
    /// Seconds the pitch slide takes, taken from the current piece's ChangePitchTime.
    /// </summary>
    float _goingTime = 1;

    public static CarAudioSystem Instance
    {
        get
        {
            return _refrence;
        }
    }
    void Awake()
    {
        _refrence = this;
    }
    /// <summary>
    /// Re-registers only when no instance is held, and OnDisable clears the field only if it points
    /// here.
    /// </summary>
    void OnEnable()
    {
        if (_refrence == null)
            _refrence = this;
    }
    void OnDisable()
    {
        if (_refrence == this)
            _refrence = null;
    }
    void OnValidate()
    {
        // Builds the inspector labels. For example, a bet on Gas with Value true and NextState
        // Moving reads If Gas is True goto 'Moving'.
        for (int i = 0; i < MyPieces.Length; i++)
        {
            MyPieces[i].Name = MyPieces[i].MyPart.ToString();
            for (int j = 0; j < MyPieces[i].Bets.Length; j++)
            {
                MyPieces[i].Bets[j].Name = "If " + MyPieces[i].Bets[j].If.ToString() + " is " + MyPieces[i].Bets[j].Value + " goto '" + MyPieces[i].Bets[j].NextState.ToString() + "'";
            }
        }
    }
    void Start()
    {
        // The clone is taken before the clips below are set, but later only its Bets and fade
        // times are read; PlayPiece takes clips from the MyPieces entries.
        CurrentPiece = (AudioPiece)MyPieces[0].Clone();
        // The horn clip comes from the selected entry in DataBase's horn list.
        HornAudioSource.clip = DataBase.Instance.Horns[DataBase.Instance.CurrentHornSelected].AudioClip;
        MyPieces[0].Clip = CarControler.Instance.MyAudio.NOff;
        MyPieces[1].Clip = CarControler.Instance.MyAudio.NStarting;
        MyPieces[2].Clip = CarControler.Instance.MyAudio.NStartEngine;
        MyPieces[3].Clip = CarControler.Instance.MyAudio.NStartMoving;
        MyPieces[4].Clip = CarControler.Instance.MyAudio.NMoving;
        MyPieces[5].Clip = CarControler.Instance.MyAudio.NAcc;
        MyPieces[6].Clip = CarControler.Instance.MyAudio.NBrake;
        MyPieces[7].Clip = CarControler.Instance.MyAudio.NIdle;
        MyPieces[8].Clip = CarControler.Instance.MyAudio.NCrash;
        MyPieces[9].Clip = CarControler.Instance.MyAudio.NHandBrake;
        MyPieces[10].Clip = CarControler.Instance.MyAudio.NAccMoving;
        MyPieces[11].Clip = CarControler.Instance.MyAudio.NDriftHandBrake;
        MyPieces[12].Clip = CarControler.Instance.MyAudio.NDrift;
    }
    public void Mute()
    {
        // Only the two engine sources are muted; effect sources are left as they are.
        for (int i = 0; i < MyAudioSource.Length; i++)
        {
            MyAudioSource[i].mute = true;
        }
    }
    public void UnMute()
    {
        for (int i = 0; i < MyAudioSource.Length; i++)
        {
            MyAudioSource[i].mute = false;
        }
    }
    public void TurnOffMachine()
    {
        // Passes true, so the Off piece plays only if its WithForce is set.
        PlayPiece(CarAudioState.Off, true);
    }
    public void PlayPiece(CarAudioState cas, bool withForce = false)
    {
        // Example: active 0 and inactive 1 become 1 and 0, so the source that was playing becomes
        // the one to fade out. The swap comes before the lookup, so a state with no piece still
        // swaps them.
        ActiveAudioSource = 1 - ActiveAudioSource;
        DeactiveAudioSource = 1 - DeactiveAudioSource;
        AudioPiece temp = null;
        for (int i = 0; i < MyPieces.Length; i++)
        {
            // With duplicate states, the last matching entry wins.
            if (MyPieces[i].MyPart == cas)
            {
                temp = MyPieces[i];
            }
        }
        if (temp == null)
        {
            return;
        }
        CurrentPiece = (AudioPiece)temp.Clone();
        if (CurrentPiece.FadeIn)
        {
            // The new source starts silent, and Update raises it to 1 over FadInTime.
            MyAudioSource[ActiveAudioSource].volume = 0;
            _fiLerping = true;
            _fit = 0;
        }
        else
        {
            MyAudioSource[ActiveAudioSource].volume = 1;
            _fiLerping = false;
        }
        if (CurrentPiece.FadeOut)
        {
            // Update then sets the old source's volume along a line from 1 down to 0 over
            // FadeOutTime.
            MyAudioSource[DeactiveAudioSource].volume = 0;
            _foLerping = true;
            _fot = 0;
        }
        else
        {
            // Without fade-out, the old source stops at once and its volume is reset for its next
            // turn.
            MyAudioSource[DeactiveAudioSource].volume = 1;
            _foLerping = false;
            MyAudioSource[DeactiveAudioSource].Stop();
        }
        if (MyAudioSource[ActiveAudioSource].clip != temp.Clip)
        {
            MyAudioSource[ActiveAudioSource].clip = temp.Clip;
        }
        MyAudioSource[ActiveAudioSource].loop = temp.Loop;
        // If the target equals the previous one the setter does nothing, so the new source keeps
        // whatever pitch it last had.
        TargetPitch = temp.Pitch;
        _goingTime = temp.ChangePitchTime;
        // The clip plays only when the caller's withForce agrees with the piece's WithForce. A
        // Bet-driven call passes false, so it loads a WithForce piece but does not start it.
        if (withForce)
        {
            if (CurrentPiece.WithForce)
            {
                MyAudioSource[ActiveAudioSource].Play();
            }
        }
        else
        {
            if (!CurrentPiece.WithForce)
            {
                MyAudioSource[ActiveAudioSource].Play();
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
            // An unchanged target leaves any running slide alone; a new one starts from the active
            // source's current pitch.
            if (_targetPitch != value)
            {
                _targetPitch = value;
                _startTarget = MyAudioSource[ActiveAudioSource].pitch;
                _pitchLerping = true;
                _t = 0;
            }
        }
    }
    void Update()
    {
        // Crash is consumed once: set it true from outside, and the next frame plays the Crash
        // piece.
        if (Crash)
        {
            PlayPiece(CarAudioState.Crash);
            Crash = false;
        }
        // Bets are tested in order, and PlayPiece replaces CurrentPiece. After a transition, the
        // remaining indices are read from the new piece's Bets, so more than one transition can
        // happen in one frame.
        for (int i = 0; i < CurrentPiece.Bets.Length; i++)
        {
            // An AllBetActive bet ignores If and fires only while Gas and Brake are both true.
            if (CurrentPiece.Bets[i].AllBetActive)
            {
                if (Gas && Brake)
                {
                    // HaveExitTime holds the transition until the active source is no longer
                    // playing, so a non-looping clip gets to finish.
                    if (CurrentPiece.Bets[i].HaveExitTime)
                    {
                        if (!MyAudioSource[ActiveAudioSource].isPlaying)
                        {
                            PlayPiece(CurrentPiece.Bets[i].NextState);
                        }
                    }
                    else
                    {
                        PlayPiece(CurrentPiece.Bets[i].NextState);
                    }
                }
            }
            else
            {
                switch (CurrentPiece.Bets[i].If)
                {
                    // EndTime moves on as soon as the active source is not playing, whatever Value
                    // says.
                    case AudioBools.EndTime:
                        if (!MyAudioSource[ActiveAudioSource].isPlaying)
                        {
                            PlayPiece(CurrentPiece.Bets[i].NextState);
                        }
                        break;
                    case AudioBools.Starting:
                        // Flag bets compare the flag with Value, so a Value of false means the
                        // move happens while the flag is off.
                        if (Starting == CurrentPiece.Bets[i].Value)
                        {
                            if (CurrentPiece.Bets[i].HaveExitTime)
                            {
                                if (!MyAudioSource[ActiveAudioSource].isPlaying)
                                {
                                    PlayPiece(CurrentPiece.Bets[i].NextState);
                                }
                            }
                            else
                            {
                                PlayPiece(CurrentPiece.Bets[i].NextState);
                            }
                        }
                        break;
                    case AudioBools.StartEngine:
                        if (StartEngine == CurrentPiece.Bets[i].Value)
                        {
                            if (CurrentPiece.Bets[i].HaveExitTime)
                            {
                                if (!MyAudioSource[ActiveAudioSource].isPlaying)
                                {
                                    PlayPiece(CurrentPiece.Bets[i].NextState);
                                }
                            }
                            else
                            {
                                PlayPiece(CurrentPiece.Bets[i].NextState);
                            }
                        }
                        break;
                    case AudioBools.Gas:
                        if (Gas == CurrentPiece.Bets[i].Value)
                        {
                            if (CurrentPiece.Bets[i].HaveExitTime)
                            {
                                if (!MyAudioSource[ActiveAudioSource].isPlaying)
                                {
                                    PlayPiece(CurrentPiece.Bets[i].NextState);
                                }
                            }
                            else
                            {
                                PlayPiece(CurrentPiece.Bets[i].NextState);
                            }
                        }
                        break;
                    case AudioBools.Brake:
                        // In this mode the bet fires once neither brake is held, ignoring Value
                        // and HaveExitTime.
                        if (CurrentPiece.Bets[i].BrakeAndHandBrakeModeIdle)
                        {
                            if (!Brake && !HandBrake)
                            {
                                PlayPiece(CurrentPiece.Bets[i].NextState);
                            }
                        }
                        else
                        {
                            if (Brake == CurrentPiece.Bets[i].Value)
                            {
                                if (CurrentPiece.Bets[i].HaveExitTime)
                                {
                                    if (!MyAudioSource[ActiveAudioSource].isPlaying)
                                    {
                                        PlayPiece(CurrentPiece.Bets[i].NextState);
                                    }
                                }
                                else
                                {
                                    PlayPiece(CurrentPiece.Bets[i].NextState);
                                }
                            }
                        }
                        break;
                    case AudioBools.HandBrake:
                        if (HandBrake == CurrentPiece.Bets[i].Value)
                        {
                            if (CurrentPiece.Bets[i].HaveExitTime)
                            {
                                if (!MyAudioSource[ActiveAudioSource].isPlaying)
                                {
                                    PlayPiece(CurrentPiece.Bets[i].NextState);
                                }
                            }
                            else
                            {
                                PlayPiece(CurrentPiece.Bets[i].NextState);
                            }
                        }
                        break;
                    case AudioBools.Speed:
                        switch (CurrentPiece.Bets[i].FloatType)
                        {
                            case FloatType.Greater:
                                // WithBrake also requires Brake to be off, so Speed 30 against a
                                // FloatValue of 20 does not fire while braking.
                                if (CurrentPiece.Bets[i].WithBrake)
                                {
                                    if (Speed > CurrentPiece.Bets[i].FloatValue && !Brake)
                                    {
                                        if (CurrentPiece.Bets[i].HaveExitTime)
                                        {
                                            if (!MyAudioSource[ActiveAudioSource].isPlaying)
                                            {
                                                PlayPiece(CurrentPiece.Bets[i].NextState);
                                            }
                                        }
                                        else
                                        {
                                            PlayPiece(CurrentPiece.Bets[i].NextState);
                                        }
                                    }
                                }
                                else
                                {
                                    if (Speed > CurrentPiece.Bets[i].FloatValue)
                                    {
                                        if (CurrentPiece.Bets[i].HaveExitTime)
                                        {
                                            if (!MyAudioSource[ActiveAudioSource].isPlaying)
                                            {
                                                PlayPiece(CurrentPiece.Bets[i].NextState);
                                            }
                                        }
                                        else
                                        {
                                            PlayPiece(CurrentPiece.Bets[i].NextState);
                                        }
                                    }
                                }
                                break;
                            case FloatType.Less:
                                if (Speed < CurrentPiece.Bets[i].FloatValue)
                                {
                                    if (CurrentPiece.Bets[i].HaveExitTime)
                                    {
                                        if (!MyAudioSource[ActiveAudioSource].isPlaying)
                                        {
                                            PlayPiece(CurrentPiece.Bets[i].NextState);
                                        }
                                    }
                                    else
                                    {
                                        PlayPiece(CurrentPiece.Bets[i].NextState);
                                    }
                                }
                                break;
                            case FloatType.Equals:
                                // Exact float comparison: this fires only when Speed equals
                                // FloatValue exactly.
                                if (Speed == CurrentPiece.Bets[i].FloatValue)
                                {
                                    if (CurrentPiece.Bets[i].HaveExitTime)
                                    {
                                        if (!MyAudioSource[ActiveAudioSource].isPlaying)
                                        {
                                            PlayPiece(CurrentPiece.Bets[i].NextState);
                                        }
                                    }
                                    else
                                    {
                                        PlayPiece(CurrentPiece.Bets[i].NextState);
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        if (_pitchLerping)
        {
            _t += Time.deltaTime;
            // Lerp clamps its fraction, so with ChangePitchTime 2 a slide from 1 to 1.5 is at 1.25
            // after 1 second and exactly 1.5 from 2 seconds on. A time of 0 gives an infinite
            // fraction, which jumps straight to the target.
            MyAudioSource[ActiveAudioSource].pitch = Mathf.Lerp(_startTarget, _targetPitch, _t / _goingTime);
            if (MyAudioSource[ActiveAudioSource].pitch == _targetPitch)
            {
                _pitchLerping = false;
            }
        }
        if (_fiLerping)
        {
            _fit += Time.deltaTime;
            // With FadInTime 0.3 the volume reaches 0.99 at about 0.297 seconds, where the fade
            // stops, possibly a touch under 1.
            MyAudioSource[ActiveAudioSource].volume = Mathf.Lerp(0, 1, _fit / CurrentPiece.FadInTime);
            if (MyAudioSource[ActiveAudioSource].volume >= 0.99)
            {
                _fiLerping = false;
            }
        }
        if (_foLerping)
        {
            _fot += Time.deltaTime;
            MyAudioSource[DeactiveAudioSource].volume = Mathf.Lerp(1, 0, _fot / CurrentPiece.FadeOutTime);
            // The fade stops at 0.01 or below without stopping the source, so a looping clip keeps
            // playing near silence until PlayPiece next uses that source.
            if (MyAudioSource[DeactiveAudioSource].volume <= 0.01)
            {
                _foLerping = false;
            }
        }
    }
    #region DamgeAudio
    public void StartDamgeAudio()
    {
        DamagedCarAudio.Play();
    }
    /// <summary>
    /// Logs whether the damage source reference is set before stopping it, using Unity's
    /// object-to-bool test.
    /// </summary>
    public void StopDamgeAudio()
    {
        if (DamagedCarAudio)
        {
            MainManager.Instance.ShowLog2("Damged Audio Not Null");
        }
        else
        {
            MainManager.Instance.ShowLog2("Damged Audio Null");
        }
        DamagedCarAudio.Stop();
    }
    #endregion DamgeAudio
    #region SoundSpeaker
    public void PlayJumpSound()
    {
        // Jump, bump, door and cone sounds are not restarted while they are already playing.
        if (!JumpAudioSource.isPlaying)
        {
            JumpAudioSource.Play();
        }
    }
    public void PlayBumpSound()
    {
        if (!BumpAudioSource.isPlaying)
        {
            BumpAudioSource.Play();
        }
    }
    public void PlayChangeLineSound()
    {
        // Source 1 is played whenever source 0 is idle; source 0 is only restarted when it is
        // already playing.
        if (!ChangeLineAudioSource[0].isPlaying)
        {
            ChangeLineAudioSource[1].Play();
        }
        else
        {
            ChangeLineAudioSource[0].Play();
        }
    }
    public void PlayDoorSound()
    {
        if (!DoorAudioSource.isPlaying)
        {
            DoorAudioSource.Play();
        }
    }
    public void PlayHornSound()
    {
        // Restarts the horn from the beginning and stamps the time, so StopHornSound can enforce a
        // minimum length.
        HornAudioSource.Stop();
        _lastClickHorn = Time.time;
        HornAudioSource.Play();
    }

    public void StopHornSound()
    {
        // Keeps the horn on for at least half a second: if it is released 0.2 seconds after
        // pressing, the stop is retried 0.3 seconds later.
        if (Time.time - _lastClickHorn < 0.5f)
        {
            Invoke("StopHornSound", 0.5f - (Time.time - _lastClickHorn));
        }
        else
        {
            HornAudioSource.Stop();
        }
    }
    public void PlayConeSound()
    {
        if (!ConeAudioSource.isPlaying)
        {
            ConeAudioSource.Play();
        }
    }
    #endregion

    /// <summary>
    /// One state of the engine sound, edited in the inspector. Clone is a shallow MemberwiseClone,
    /// so copies share the Bets array and clip.
    /// </summary>
    [Serializable]
    public class AudioPiece
    {
        [HideInInspector()]
        public string Name;
        public CarAudioState MyPart;
        public AudioClip Clip;
        public float Time
        {
            get
            {
                return Clip.length;
            }
        }
        public bool Loop;
        [Header("Fade Options")]
        public bool FadeIn;
        public bool FadeOut;
        [Header("Bets")]
        public Bet[] Bets;
        /// <summary>
        /// Pieces with WithForce only start through calls that pass withForce as true.
        /// </summary>
        public bool WithForce;
        public float Pitch = 1;
        public float ChangePitchTime = 1;
        [Range(0, 5)]
        public float FadInTime = 0.3f;
        [Range(0, 5)]
        public float FadeOutTime = 0.3f;
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
    /// <summary>
    /// One transition rule: If names the input, Value or FloatValue with FloatType gives the test,
    /// and NextState is the state it leads to.
    /// </summary>
    [Serializable]
    public class Bet
    {
        [HideInInspector()]
        public string Name;
        public AudioBools If;
        public bool Value;
        public float FloatValue;
        public FloatType FloatType;
        public bool WithBrake;
        public bool AllBetActive;
        public CarAudioState NextState;
        public bool HaveExitTime;
        /// <summary>
        /// Only read for Brake bets, where it switches them to the no-brake-held test.
        /// </summary>
        public bool BrakeAndHandBrakeModeIdle;
    }
}
