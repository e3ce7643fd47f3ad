/*
 * Plays coin pickup sounds through an array of AudioSources and raises the pitch for quick
 * successive pickups. Instance exposes the most recently awakened component.
 */
using UnityEngine;

public class CoinAudio : MonoBehaviour {

    public AudioSource[] MyAudioSource;

    private float LastAudioPlay;

    public float LimitPthcTime = 0.5f;

    float pitchDefult = 1;

    public float AddValue=0.1f;

    private static CoinAudio _refrence = null;

    private int numberOfCoin;

    public static CoinAudio Instance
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

    void OnDisable()
    {
        Destroy(_refrence);
    }

    // Use this for initialization
    void Start()
    {
        LastAudioPlay = Time.time;
    }

    public void Update()
    {
        // In debug builds, the space key plays the sound for testing.
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Space))
        {
            PlayCoinSound();
        }
    }


    public void PlayCoinSound()
    {
        numberOfCoin++;
        // A call within LimitPthcTime of the previous one raises the pitch by AddValue while it is
        // below 1.5; a longer gap resets it to 1. After a pause, three pickups 0.3 s apart play at
        // pitches 1, 1.1 and 1.2.
        if (Time.time - LastAudioPlay < LimitPthcTime)
        {
            if (pitchDefult < 1.5f)
                pitchDefult += AddValue;
        }
        else
        {
            pitchDefult = 1;
        }

        LastAudioPlay = Time.time;


        // numberOfCoin is reset at the end of every call, so this loop makes one pass: the first
        // idle source plays, and nothing plays if all sources are busy.
        for (int i = 0; i < numberOfCoin; i++)
        {
            for (int j = 0; j < MyAudioSource.Length; j++)
            {
                if (!MyAudioSource[j].isPlaying)
                {
                    MyAudioSource[j].pitch = pitchDefult;
                    MyAudioSource[j].Play();
                    break;
                }
            }
        }

        numberOfCoin = 0;
    }
}
