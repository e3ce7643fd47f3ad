/*
 * Keeps this speaker in the speaker manager's AvailbleSpeakers list while it is enabled or seen by
 * a camera, and removes it when it is disabled or no longer rendered.
 */
using UnityEngine;

public class Nim_Speaker : MonoBehaviour 
{
	public SpeakersType Type;

    void OnEnable()
    {
        // Both enabling and becoming visible can add this speaker, so the Contains check stops it
        // from being listed twice.
        if (!Nim_Manager.Instance.MySpeakerManager.AvailbleSpeakers.Contains(this))
        {
            Nim_Manager.Instance.MySpeakerManager.AvailbleSpeakers.Add(this);
        }
    }

    void OnDisable()
    {
        Nim_Manager.Instance.MySpeakerManager.AvailbleSpeakers.Remove(this);
    }

    private void OnBecameVisible()
    {
        Debug.Log("Visible");
        if (!Nim_Manager.Instance.MySpeakerManager.AvailbleSpeakers.Contains(this))
        {
            Nim_Manager.Instance.MySpeakerManager.AvailbleSpeakers.Add(this);
        }
    }

    void OnBecameInvisible()
    {
        Debug.Log("Invisible");
        Nim_Manager.Instance.MySpeakerManager.AvailbleSpeakers.Remove(this);
    }
}
