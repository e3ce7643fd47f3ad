/*
 * Plays passenger voice parts through AudioManager, indexed by the PassengerDialogs value, so
 * MyVoices must follow the enum's order.
 */
using UnityEngine;

public class PassengerVoices : MonoBehaviour
{
	public AudioManager.AudioPart[] MyVoices;
	public enum PassengerDialogs
	{
		Darbast,
		DarbastCarDamaged,
		GreenExit,
		RedOrOutExit,
		Shipment,
		WantToExit,
		JumpingOrMooii,
		WantEnter,
		WantEnterWithoutBar
	}
	[ContextMenu("MakeVoices")]
	public void MakeVoices()
	{
		// Empties the clip arrays of the first eight entries only; MyVoices needs at least eight.
		for (int i = 0; i < 8; i++) 
		{
			MyVoices[i].Clip = new AudioClip[0];
		}
	}
	void Awake()
	{
		for (int i = 0; i < MyVoices.Length; i++)
		{
			if(!MyVoices[i].Instant)   // For Customers to wait for each other ...
				MyVoices[i].MaxWait = 1f;
		}
	}
	public void Play(PassengerDialogs state)
	{
		AudioManager.Instance.Play(MyVoices[(int)state] , MyVoices[(int)state].Instant);
	}
	public void Play(params PassengerDialogs[] states)
	{
		// Picks one dialog weighted by its clip count. With two clips for the first state and
		// three for the second, a draw of 3 skips the first, leaves 1 and plays the second.
		int States = 0;
		for (int i = 0; i < states.Length; i++) 
		{
			if(MyVoices[(int)states[i]].Clip != null)
				States += MyVoices[(int)states[i]].Clip.Length;
		}

		int Temp = Random.Range (0, States);
		for (int i = 0; i < states.Length; i++)
		{
			if(Temp < MyVoices[(int)states[i]].Clip.Length)
			{
				AudioManager.Instance.Play(MyVoices[(int)states[i]] , MyVoices[(int)states[i]].Instant);
				break;
			}
			else 
			{
				Temp -= MyVoices[(int)states[i]].Clip.Length;
			}

		}

	}
}
