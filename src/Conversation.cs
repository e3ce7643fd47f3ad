/*
 * Plays a list of voice clips one after another through a single AudioSource, lowering other game
 * audio through Nim_Manager while it runs. Play starts the first clip, and Update moves to the
 * next clip each time the source goes silent. After the last clip the audio is restored and the
 * end callback runs. A game-over event from CoreManager cuts the conversation short and destroys
 * its GameObject.
 */
using UnityEngine;
using System;
public class Conversation : MonoBehaviour
{
    [Serializable]
    public class Speak
    {
        [HideInInspector]
        public string Name;
        public SpeakersType Type;
        public AudioClip Clip;
    }

    public SpeakersType Type;
    public bool IsPhone;
    public Speak[] Speaks;
	public AudioSource MyAudioSource;
    /// <summary>
    /// Index of the clip now playing; _play keeps Update from advancing before Play is called or
    /// after the conversation ends.
    /// </summary>
    int n;
    Action _end;
    bool _play;


    /// <summary>
    /// Rebuilds each entry's Name label from its speaker type and its clip name and length whenever
    /// values change in the editor.
    /// </summary>
    void OnValidate()
    {
        // set name of each speak
        for (int i = 0; i < Speaks.Length; i++)
        {          
            string nameTemp = "";
            nameTemp += Speaks[i].Type + " - ";
            if (Speaks[i].Clip == null)
            {
                nameTemp += "Set Clips";
            }
            else
            {
                
                nameTemp += "Clip: " + Speaks[i].Clip.name + " - Clip length: " + Speaks[i].Clip.length;
                
            }
            Speaks[i].Name = nameTemp;
        }
    }
    public void Play(Action end)
    {
        // start conversation effects on cinematic
        if(CoreManager.Instance)
        {
            CoreManager.Instance.OnGameOverForConversationEvent += Instance_OnGameOverForConversationEvent;
        }
        Nim_Manager.Instance.InConversationSetLowAudio();
        _end = end;
        n = 0;
        _play = true;
        // Reads Speaks[0] directly, so Speaks must hold at least one entry.
        MyAudioSource.clip = Speaks[n].Clip;
        MyAudioSource.Play();
    }

    void Instance_OnGameOverForConversationEvent()
    {
        CoreManager.Instance.OnGameOverForConversationEvent -= Instance_OnGameOverForConversationEvent;
        Nim_Manager.Instance.InConversationSetNormalAudio();
        MyAudioSource.Stop();
        _play = false;
        Destroy(gameObject);
    }
    void Update()
    {
        // Pitch follows the time scale, so voices slow down and speed up with the game.
        MyAudioSource.pitch = Time.timeScale;

        if (!MyAudioSource.isPlaying && _play)
        {
            // play next voice
            if (n < Speaks.Length - 1)
            {
                n++;
                MyAudioSource.clip = Speaks[n].Clip;
                MyAudioSource.Play();
            }
            else
            {
                // conversation ended
                // stop conversation effects on cinematic
                if(CoreManager.Instance)
                {
                    CoreManager.Instance.OnGameOverForConversationEvent -= Instance_OnGameOverForConversationEvent;
                }
                Nim_Manager.Instance.InConversationSetNormalAudio();
                _play = false;
                if (_end != null)
                {
                    _end();
                }
            }
        }
    }
}
