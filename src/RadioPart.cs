/*
 * Holds audio clips and stores a last-played index in PlayerData, keyed by this object's name plus
 * a fixed suffix.
 */
using UnityEngine;

public class RadioPart : MonoBehaviour {

    public AudioClip[] ClipList;



    public int lastPlayed {
        get { return PlayerData.GetInt(name + "LastPlayd"); }
        set { PlayerData.SetInt(name + "LastPlayd", value); }
    }

    public event System.Action OnEndPart;

    public void Play()
    {
    }
}
