/*
 * Holds the audio and camera settings. It saves them through PlayerData and pushes the volumes
 * into the AudioMixer parameters sfx, music and dialog. Awake registers the component as Instance.
 * Start reapplies the saved volumes, and each volume setter both saves and applies its value at
 * once.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SettingsInformation : MonoBehaviour
{
	public AudioMixer MyAuidoMixer;
	public AudioMixerSnapshot[] snapshot;

	static SettingsInformation _refrence = null;
	public static SettingsInformation Instance{
		get{ return _refrence; }
	}
	void Awake(){
		_refrence = this;
	}
	/// <summary>
	/// Destroys whichever component is registered as Instance at that moment.
	/// </summary>
	void OnDisable() {
		Destroy( _refrence);
	}

	void Start()
	{
		MyAuidoMixer.SetFloat("sfx", SfxVolume);
		MyAuidoMixer.SetFloat("music", MusicVolume);	
		MyAuidoMixer.SetFloat("dialog", DialogVolume);	

	}


	/// <summary>
	/// Needs at least two snapshots: index 1 is used here and index 0 in NotEffective, each reached
	/// over 0.01 seconds.
	/// </summary>
	public void SetEffective()
	{
		snapshot[1].TransitionTo(.01f);
	}
	public void NotEffective()
	{
		snapshot[0].TransitionTo(.01f);
	}


	public float SfxVolume{
		set{ 
		PlayerData.SetFloat("SoundVolume",value);
			MyAuidoMixer.SetFloat("sfx", value);	}
		get{return PlayerData.GetFloat("SoundVolume",-22);}

	}

	public float MusicVolume{
		set{ 
			PlayerData.SetFloat("MusicVolume",value);
			MyAuidoMixer.SetFloat("music", value);	}
		get{return PlayerData.GetFloat("MusicVolume",-20);}		
	}

	public float DialogVolume{
		set{ 
			PlayerData.SetFloat("Dialog",value);
			MyAuidoMixer.SetFloat("dialog", value);	}
		get{return PlayerData.GetFloat("Dialog",0);}		
	}

	/// <summary>
	/// Stored as 1 for SideView and 0 for anything else; when read, any value but 1 gives BackView.
	/// </summary>
	public CameraMode CameraMode
	{
		set
		{
			if (value == CameraMode.SideView)
			{
				PlayerData.SetInt("CameraMode", 1);
			}
			else
			{
				PlayerData.SetInt("CameraMode", 0);
			}
		}
		get
		{
			int val = PlayerData.GetInt("CameraMode", 0);
			if (val == 1)
			{
				return CameraMode.SideView;
			}
			else
			{
				return CameraMode.BackView;
			}
		}
	}



	public void RadioPlaying()
	{
		MyAuidoMixer.SetFloat("dialog", -80);	
		MyAuidoMixer.SetFloat("music", 0);	
	}

	/// <summary>
	/// Restores the saved dialog and music levels that RadioPlaying replaced with -80 and 0.
	/// RadioPlaying never writes to PlayerData, so the saved levels are still intact.
	/// </summary>
	public void RadioOff()
	{
		MyAuidoMixer.SetFloat("dialog", DialogVolume);	
		MyAuidoMixer.SetFloat("music", MusicVolume);	
	}
}
