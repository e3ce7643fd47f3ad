/*
 * Plays a loop that alternates music and radio voice clips on one AudioSource while the radio is
 * on. StartRadio builds the music list once and starts with music. Update then advances through
 * the current clip list and, when it ends, switches between music and radio. Radio voices are
 * rate-limited through NecessaryInfo, and recently played voices are tracked by name in
 * PlayerData, so GetRadioRandom avoids repeats until the pool runs low. Update also shows or hides
 * the HUD radio indicator to match the current state.
 */
#region Using

using UnityEngine;
using System.Collections.Generic;
using System;
using RTLService;

#endregion

public class RadioPlayer : MonoBehaviour {

	#region Field

	public AudioSource MyAudioSource;
	public RadioState CurrentState;

	//Plylist
	public AudioClip[] PlayListClips;
	public int PlayListCounter;
	public List<RadioPart> MyMusics;

	private bool _playing;
	public bool TurnOn;
	private int _startMusicNumberRandom;
	private int _startVoiceNumberRandom;

	#endregion

	#region Methode

	/// <summary>
	/// The _startPlaying guard makes every call after the first do nothing, so MyMusics is not
	/// built twice.
	/// </summary>
	public void StartRadio() {
		if ( _startPlaying == false ) {
			_startPlaying = true;
			TurnOn = true;
			CurrentState = RadioState.Music;
			//Set Custom Music
			for ( int j = 0; j < DataBase.Instance.Musics.Length; j++ ) {
				// Only free or purchased database tracks are added, each wrapped in a RadioPart on
				// a new instance of refabNew with a one-clip list.
				if ( DataBase.Instance.Musics[j].Price == 0 || DataBase.Instance.Musics[j].Purchased ) {
					var t = Instantiate( refabNew ) as GameObject;
					t.name = j.ToString();
					RadioPart e = t.AddComponent<RadioPart>();
					ListOfGameObjects.Add( t );
					MyMusics.Add( e );
					MyMusics[MyMusics.Count - 1].ClipList = new AudioClip[1];
					MyMusics[MyMusics.Count - 1].ClipList[0] = DataBase.Instance.Musics[j].AudioClip;
				}
			}

			//Add music Prefabs
			for ( int i = 0; i < RadioSystem.Instance.RadioMusics.Count; i++ ) {
				MyMusics.Add( RadioSystem.Instance.RadioMusics[i] );
			}
			// _startPlay adds one before playing, so the first track is the one after this random
			// pick.
			_startMusicNumberRandom = UnityEngine.Random.Range( 0, MyMusics.Count );
			_startVoiceNumberRandom = UnityEngine.Random.Range( 0, RadioSystem.Instance.RadioVoices.Count );

			_firstPlay();
		}

	}

	public void StopRadio() {
		TurnOn = false;
		MyAudioSource.Stop();
	}

	private void _firstPlay() {
		//Music
		_startPlay( RadioState.Music );
	}

	private void _startPlay( RadioState state ) {
		CurrentState = state;
		switch ( state ) {
		case RadioState.Music:
			// Shuffle mode steps through MyMusics in order and wraps to 0. Otherwise only the
			// selected database track plays.
			if ( MainManager.Instance.CarMusicModes == CarMusicMode.Shuffle ) {
				if ( _startMusicNumberRandom < MyMusics.Count - 1 ) {
					_startMusicNumberRandom++;
				} else {
					_startMusicNumberRandom = 0;
				}
				_setClips( MyMusics[_startMusicNumberRandom].ClipList );
				_play();
			} else {
				_setClips( DataBase.Instance.Musics[DataBase.Instance.CurrentMusicSelected].AudioClip );
				_play();
			}
			break;

		case RadioState.Radio:
			if ( RadioSystem.Instance.RadioVoices.Count > 0 ) {
				// A voice plays only once RadioTime seconds have passed since the last one. Before
				// that, or with no voices, music plays instead.
				if ( NecessaryInfo.Instance.LastPlayRadio + NecessaryInfo.Instance.RadioTime <= Time.time ) {
					NecessaryInfo.Instance.LastPlayRadio = Time.time;
					_setClips( GetRadioRandom().ClipList );
					_play();
				} else {
					_startPlay( RadioState.Music );
				}
			} else {
				_startPlay( RadioState.Music );
			}
			break;
		}
	}
	/// <summary>
	/// Copies the clips into a fresh playlist and restarts it at the first clip.
	/// </summary>
	private void _setClips( params AudioClip[] clips ) {
		PlayListClips = new AudioClip[clips.Length];
		for ( int i = 0; i < PlayListClips.Length; i++ ) {
			PlayListClips[i] = clips[i];
		}
		PlayListCounter = 0;
	}

	/// <summary>
	/// Names of played voices, each followed by a comma.
	/// </summary>
	public string RadioPlayed {
		get {
			return PlayerData.GetString( "RadioPlayList", string.Empty );
		}
		set {
			PlayerData.SetString( "RadioPlayList", value );
		}
	}

	public RadioPart GetRadioRandom() {

		// Because of the trailing comma, the last split element is empty. For "a,b," the result is
		// "a", "b" and "".
		string[] playd = RadioPlayed.Split( ','.ToString().ToCharArray() );
		List<RadioPart> list = new List<RadioPart>();
		// When the feature is on and CurrentDay is not None, the EidRadioVoices are placed ahead
		// of the regular voices.
		if ( FeaturesSystem.Instance.GetCurrentFeatures().EidRadioDaySensitive &&
		CalendarSystem.Instance.CurrentDay != CalendarSystem.EidDay.None ) {
			for ( int i = 0; i < RadioSystem.Instance.EidRadioVoices.Count; i++ ) {
				list.Add( RadioSystem.Instance.EidRadioVoices[i] );
			}
		}
		for ( int i = 0; i < RadioSystem.Instance.RadioVoices.Count; i++ ) {
			list.Add( RadioSystem.Instance.RadioVoices[i] );
		}
		List<RadioPart> all = new List<RadioPart>( list );
		for ( int i = 0; i < playd.Length; i++ ) {
			for ( int j = 0; j < list.Count; j++ ) {
				// Each history entry removes at most one candidate with that name.
				if ( string.IsNullOrEmpty( playd[i] ) == false && list[j].name == playd[i] ) {
					RadioPart k = list[j];
					list.Remove( k );
					break;
				}
			}
		}
		// When one candidate or none is left, history shrinks to its last element. That element is
		// normally the empty one, so the pool refills on the next call.
		if ( list.Count <= 1 ) {
			if ( playd.Length > 0 ) {
				RadioPlayed = playd[playd.Length - 1];
			} else {
				RadioPlayed = string.Empty;
			}
		}
		if ( list.Count == 0 ) {
			list = all;
		}
		MyRadioPardsss = list.ToArray();
		int y = UnityEngine.Random.Range( 0, list.Count );
		// In the same EidRadioVoices case, the first remaining candidate is taken instead of a
		// random one.
		if ( FeaturesSystem.Instance.GetCurrentFeatures().EidRadioDaySensitive &&
		CalendarSystem.Instance.CurrentDay != CalendarSystem.EidDay.None ) {
			y = 0;
		}
		RadioPlayed += list[y].name + ",";
		return list[y];
	}

	private void _play() {
		MyAudioSource.clip = PlayListClips[PlayListCounter];
		MyAudioSource.Play();
		_playing = true;
	}

	/// <summary>
	/// Moves to the next clip when the source stops, and toggles between Music and Radio once the
	/// list is exhausted. NextMusic and the end of a clip both lead here.
	/// </summary>
	private void Update() {
		if ( TurnOn ) {
			if ( _playing ) {
				if ( CurrentState == RadioState.Radio ) {
					CoreManager.Instance.MyGamePlayHUD.ShowRadioVector();
				} else {
					CoreManager.Instance.MyGamePlayHUD.HideRadioVector();
				}
				if ( MyAudioSource.isPlaying == false ) {
					if ( PlayListCounter < PlayListClips.Length - 1 ) {
						PlayListCounter++;
						_play();
					} else {
						_playing = false;
						PlayListCounter = 0;
						if ( CurrentState == RadioState.Music ) {
							_startPlay( RadioState.Radio );
						} else {
							_startPlay( RadioState.Music );
						}
					}
				}
			} else {
				CoreManager.Instance.MyGamePlayHUD.HideRadioVector();
			}
		} else {
			CoreManager.Instance.MyGamePlayHUD.HideRadioVector();
		}
	}

	/// <summary>
	/// Stopping the source lets Update treat the clip as finished and advance.
	/// </summary>
	public void NextMusic() {
		MyAudioSource.Stop();
	}

	#endregion

	public List<GameObject> ListOfGameObjects;
	private Boolean _startPlaying;
	public RadioPart[] MyRadioPardsss;
	public GameObject refabNew;
}
