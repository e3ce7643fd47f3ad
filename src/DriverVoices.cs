/*
 * Holds the driver's voice lines, indexed by the DriverDiloges enum, and plays them through
 * AudioManager. Play with one state plays that line. Play with several states picks one at random,
 * weighted by each clip's Length and skipping entries without a clip. MakeVoices is an editor
 * context-menu action that sets MaxWait to 1 on non-instant entries.
 */
using UnityEngine;

public class DriverVoices : MonoBehaviour {
	private static DriverVoices _refrence = null;
    public static DriverVoices Instance { get { return _refrence; } }
    /// <summary>
    /// Needs an entry at the integer position of every DriverDiloges value that gets played.
    /// </summary>
    public AudioManager.AudioPart[] MyVoices;

    void Awake () {
		_refrence = this;		
    }
    void OnDestroy()
    {
        _refrence = null;
    }



    [ContextMenu("MakeVoices")]
    public void MakeVoices ()
    { 
        for (int i = 0; i < (int)DriverDiloges.Nim_5Asr; i++)
        {
            if (!MyVoices[i].Instant)
            {
                MyVoices[i].MaxWait = 1;
            }
        }
	}
	public enum DriverDiloges
	{
		StartingWithOneTry,StartingWithManyTry,Bumbing,Jump,Chale,Shipment,GoFreeGetOut,RedLightStoping,
		PoliceDetected,SeenPolice,Accident,Geda,RedLineGoing,Jarime,PassengerDontPay,PassengerGreenPay,
		PassengerRedPay,EnterPassenger,Mooii,PasserCrash,GetOutLock,EnterPassengerMale,EnterPassengerFemale,
		Nim_5Asr
	}

    public void Play (DriverDiloges state)
    {
		AudioManager.Instance.Play (MyVoices[(int)state],MyVoices[(int)state].Instant);
    }
    /// <summary>
    /// Weighted pick: with lengths 2, 3 and 5 the sum is 10, so rnd 0-1 plays the first, 2-4 the
    /// second and 5-9 the third. If no state has a clip, the sum is 0 and nothing plays.
    /// </summary>
    public void Play(params DriverDiloges[] states)
    {
		int sum = 0;
		for (int i = 0; i < states.Length; i++) {
			if (MyVoices [(int)states [i]].Clip != null) {
				sum += MyVoices [(int)states [i]].Clip.Length;
			}
		}
		int rnd = Random.Range (0, sum);
		for (int i = 0; i < states.Length; i++) {
			if (MyVoices [(int)states [i]].Clip == null) continue;
			if (rnd < MyVoices [(int)states [i]].Clip.Length) {
				AudioManager.Instance.Play (MyVoices [(int)states [i]], MyVoices [(int)states [i]].Instant);
				break;
			} else {
				rnd -= MyVoices [(int)states [i]].Clip.Length;
			}
		}
    }
}
