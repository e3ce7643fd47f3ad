/*
 * A looping menu sound (the menu music, the street's voices). Setting CurrentState plays or stops
 * it; Mute silences it without stopping it.
 */
using UnityEngine;

public class MenuMusic : MonoBehaviour
{
    public enum State
    {
        Playing,
        Stop
    }

    public AudioSource MyAudioSource;

    private State _currentState = State.Stop;

    public State CurrentState
    {
        get { return _currentState; }
        set
        {
            _currentState = value;
            if (value == State.Playing)
            {
                if (!MyAudioSource.isPlaying)
                    MyAudioSource.Play();
            }
            else
            {
                MyAudioSource.Stop();
            }
        }
    }

    public bool Mute
    {
        get { return MyAudioSource.mute; }
        set { MyAudioSource.mute = value; }
    }
}
