/*
 * Plays the store's interface sounds.
 */
using UnityEngine;

public class StoreAudioManager : MonoBehaviour
{
    public AudioSource MyAudioSource;
    public AudioClip TapClip;
    public AudioClip ClickClip;

    /// <summary>
    /// The clip is swapped on one shared AudioSource, so Play restarts the source and cuts off any
    /// store sound still playing. An unlisted StoreFsx value replays the clip set last.
    /// </summary>
    public void Play(StoreFsx fsx)
    {
        switch (fsx)
        {
            case StoreFsx.Tap:
                MyAudioSource.clip = TapClip;
                break;
            case StoreFsx.Click:
                MyAudioSource.clip = ClickClip;
                break;
        }
        MyAudioSource.Play();
    }
}
