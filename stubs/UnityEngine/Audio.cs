// Stand-in for Unity's audio (AudioClip, AudioSource, UnityEngine.Audio.AudioMixer and AudioMixerSnapshot):
// keeps its state and makes no sound. A clip "plays" for its length in game time; a looped one until stopped.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        // Every exposed parameter starts at 0 dB, as the mixer asset's do.
        public bool GetFloat(string name, out float value)
        {
            values.TryGetValue(name, out value);
            return true;
        }
    }

    public class AudioMixerSnapshot : Object
    {
        public void TransitionTo(float timeToReach) { }
    }
}

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        bool playing;
        float startTime;

        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null)
                    return false;
                return loop || Time.time - startTime < clip.length;
            }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop() { playing = false; }
    }
}
