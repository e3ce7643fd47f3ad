/*
 * Plays voice and effect parts on one AudioSource, one clip at a time. A part holds several clips
 * and one of them is picked at random. An instant part cuts off whatever is playing; any other part
 * plays at once if the source is free, else waits in line and is dropped if it has waited longer
 * than its MaxWait when its turn comes.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
	public static AudioManager Instance;

	public AudioSource MyAudioSource;

	List<AudioPart> _waitingParts = new List<AudioPart>();
	List<float> _waitingSince = new List<float>();

	[System.Serializable]
	public class AudioPart
	{
		public string Name;
		public AudioClip[] Clip;
		public float MaxWait;
		public bool Instant;
	}

	void Awake()
	{
		Instance = this;
	}

	public void Play(AudioPart part, bool instant)
	{
		if (part == null || part.Clip == null || part.Clip.Length == 0)
			return;
		if (instant)
		{
			PlayNow(part);
		}
		else if (!MyAudioSource.isPlaying && _waitingParts.Count == 0)
		{
			PlayNow(part);
		}
		else
		{
			_waitingParts.Add(part);
			_waitingSince.Add(Time.time);
		}
	}

	void PlayNow(AudioPart part)
	{
		MyAudioSource.Stop();
		MyAudioSource.clip = part.Clip[Random.Range(0, part.Clip.Length)];
		MyAudioSource.Play();
	}

	void Update()
	{
		while (_waitingParts.Count > 0 && !MyAudioSource.isPlaying)
		{
			AudioPart part = _waitingParts[0];
			float since = _waitingSince[0];
			_waitingParts.RemoveAt(0);
			_waitingSince.RemoveAt(0);
			if (Time.time - since <= part.MaxWait)
			{
				PlayNow(part);
			}
		}
	}
}
