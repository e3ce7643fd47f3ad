/*
 * Holds a car's engine clips. The first six feed CarAudio's states, and the N-prefixed ones are
 * copied by position into CarAudioSystem's pieces.
 */
using UnityEngine;

public class CarAudioSource : MonoBehaviour
{
    public AudioClip StartingClip;
    public AudioClip StartClip;
    public AudioClip StartMoveClip;
    public AudioClip MovingClip;
    public AudioClip BrakeClip;
    public AudioClip IdleClip;
    /// <summary>
    /// These are assigned in this order to pieces 0 to 12 in CarAudioSystem.Start.
    /// </summary>
    public AudioClip NOff;
    public AudioClip NStarting;
    public AudioClip NStartEngine;
    public AudioClip NStartMoving;
    public AudioClip NMoving;
    public AudioClip NAcc;
    public AudioClip NBrake;
    public AudioClip NIdle;
    public AudioClip NCrash;
    public AudioClip NHandBrake;
    public AudioClip NAccMoving;
    public AudioClip NDriftHandBrake;
    public AudioClip NDrift;
}
