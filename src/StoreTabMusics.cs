/*
 * Shows one track from DataBase.Instance.Musics at a time in the store, with arrow navigation,
 * coin purchase, selection as the current music, and two toggles that set
 * MainManager.Instance.CarMusicModes. MakeNewMusics is the shared refresh: it fills the name,
 * image and price, applies the offer price, switches the lock, buy and use controls, and starts a
 * preview of the track. Start sets the toggles from the saved mode before it chooses the first
 * track. After that, the handlers move CurrentMusicsId and refresh, and Update fades out and stops
 * a preview after TimeMuteMusic seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreTabMusics : StoreTab {

	public Image AvatarIamge;
	public Text NameText , DescriptionText ,PriceText ,OfferText;
	public GameObject OfferObj ,PurchawsedButon ,UseButton;
	public Text UseButtonText;
	public GameObject TickImage ,LockObj ;
	public Animator LockAnimator;
	public Button RightArrowButton ,LeftArrowButton;
	public bool OfferMode;

	public int CurrentMusicsId =0;
	public AudioSource MyAudioSource;
	/// <summary>
	/// MusicMode1 maps to CarMusicMode.All and MusicMode2 to CarMusicMode.One.
	/// </summary>
	public Toggle MusicMode1 , MusicMode2;

	public float TimeMuteMusic;
	public float t;
	public bool MusicPlaying;

	/// <summary>
	/// Only MusicMode1 is read, so any state other than MusicMode1 being on is stored as One,
	/// including both toggles off.
	/// </summary>
	public void ChangeToggle(){
		StoreScene.Instance.MyAudioManager.Play (StoreFsx.Click);

		if (MusicMode1.isOn) {
			MainManager.Instance.CarMusicModes = CarMusicMode.All;
		} else {
			MainManager.Instance.CarMusicModes = CarMusicMode.One;
		}
	}

	void Start () {
		
		StoreScene.Instance.TapLoaded (this);

		// The two toggles are always set as opposites, so exactly one of them reflects the saved
		// mode.
		if (MainManager.Instance.CarMusicModes == CarMusicMode.All) {
			MusicMode1.isOn = true;
			MusicMode2.isOn = false;
		} else {
			MusicMode2.isOn = true;
			MusicMode1.isOn = false;
		}

		// The item id from StoreScene is used only when this tab is the default one and loaded
		// first. An out-of-range id skips MakeNewMusics, so nothing plays and nothing is filled.
		if (StoreScene.DefultTab == MyType && StoreScene.Instance.LoadTabCount == 1) {
			if (StoreScene.TabItemId != -1) {
				if (StoreScene.TabItemId < DataBase.Instance.Musics.Length)
					MakeNewMusics (StoreScene.TabItemId);
			} else {
				
				// The loop leaves CurrentMusicsId equal to CurrentMusicSelected when that index is
				// inside the array; otherwise CurrentMusicsId keeps 0.
				for (int i = 0; i < DataBase.Instance.Musics.Length; i++) {
					if(i == DataBase.Instance.CurrentMusicSelected){
						CurrentMusicsId = i;
						break;
					}
				}
				MakeNewMusics (CurrentMusicsId);
			}
		} else {

			// Unlike the horn tab, an ordinary load starts at track 0, not at the selected track.
			CurrentMusicsId = 0;
			MakeNewMusics (CurrentMusicsId);
		}
	}

	void Update(){
		if (MusicPlaying) {
			t+= Time.deltaTime;
			// Once t passes TimeMuteMusic, the volume moves a fraction deltaTime*5 toward zero
			// each frame. At 60 frames per second it goes below 0.03 after about 40 frames, and
			// then the source stops.
			if(t > TimeMuteMusic){
				MyAudioSource.volume =  Mathf.Lerp(MyAudioSource.volume ,0, Time.deltaTime*5);
				if(MyAudioSource.volume < 0.03f){
					MusicPlaying = false;
					MyAudioSource.Stop();
				}
			}
		}
	}

	public void MakeNewMusics(int id){
		CurrentMusicsId = id;
		AvatarIamge.sprite = DataBase.Instance.Musics [CurrentMusicsId].DefultSprite;
		NameText.text = DataBase.Instance.Musics [CurrentMusicsId].FarsiName;
		PriceText.text = DataBase.Instance.Musics [CurrentMusicsId].Price.ToString ();

		// The discount shows only for the track the store was opened for, while the tab is an
		// offer tab. Example: a Price of 500 with a PriceObjectOffer of 0.3 gives RoundToInt(500 -
		// 150) = 350.
		if (StoreScene.TabItemId == CurrentMusicsId && StoreScene.Instance.CurrentTabIsOffer) {
			if(StoreScene.PriceObjectOffer!=0){
				OfferText.text = Mathf.RoundToInt (DataBase.Instance.Musics [CurrentMusicsId].Price - (DataBase.Instance.Musics[CurrentMusicsId].Price * StoreScene.PriceObjectOffer)).ToString();
				OfferObj.SetActive (true);
				OfferMode = true;
			}else{
				OfferObj.SetActive (false);
				OfferMode = false;
			}
			
		} else {
			OfferObj.SetActive (false);
			OfferMode = false;
		}

		LockObj.SetActive (false);

		// Bought tracks and free tracks (price 0) get the use button. The tick and the first label
		// mark only CurrentMusicSelected.
		if (DataBase.Instance.Musics [CurrentMusicsId].Purchased) {
			LockObj.SetActive(false);
			PurchawsedButon.SetActive (false);
			UseButton.SetActive (true);
			
			if (DataBase.Instance.CurrentMusicSelected == CurrentMusicsId) {
				TickImage.SetActive (true);
				UseButtonText.text = "ﻩﺪﺷ ﺏﺎﺨﺘﻧﺍ";
				
			} else {
				TickImage.SetActive (false);
				UseButtonText.text = "ﺏﺎﺨﺘﻧﺍ";
			}
		} else if(DataBase.Instance.Musics [CurrentMusicsId].Price == 0){
			LockObj.SetActive(false);
			PurchawsedButon.SetActive (false);
			UseButton.SetActive (true);
			
			if (DataBase.Instance.CurrentMusicSelected == CurrentMusicsId) {
				TickImage.SetActive (true);
				UseButtonText.text = "ﻩﺪﺷ ﺏﺎﺨﺘﻧﺍ";
				
			} else {
				TickImage.SetActive (false);
				UseButtonText.text = "ﺏﺎﺨﺘﻧﺍ";
			}
		}else {
			LockObj.SetActive(false);
			LockObj.SetActive (true);
			PurchawsedButon.SetActive (true);
			UseButton.SetActive (false);
		}

		CheckForDeactiveArrows ();

		// Every refresh restarts this track's preview at full volume and resets the fade timer.
		// That includes the refresh from Start, from the arrows and from OnUseClick.
		MyAudioSource.volume = 1;
		MusicPlaying = true;
		t  = 0;
		
		MyAudioSource.clip = DataBase.Instance.Musics [CurrentMusicsId].AudioClip;
		
		MyAudioSource.Play ();
	}
	
	public void OnRightArrowClick(){
		// Moves only while a neighbour exists, and each step plays the new track through
		// MakeNewMusics.
		if (CurrentMusicsId < (DataBase.Instance.Musics.Length -1)) {
			StoreScene.Instance.MyAudioManager.Play (StoreFsx.Click);
			CurrentMusicsId ++;
			MakeNewMusics (CurrentMusicsId);
			CheckForDeactiveArrows ();
		}
	}
	public void OnLeftArrowClick(){
		if (CurrentMusicsId > 0) {
			StoreScene.Instance.MyAudioManager.Play (StoreFsx.Click);
			CurrentMusicsId --;
			MakeNewMusics (CurrentMusicsId);
			CheckForDeactiveArrows ();
		}
	}
	
	public void CheckForDeactiveArrows(){
		
		if (CurrentMusicsId == (DataBase.Instance.Musics.Length - 1)) {
			RightArrowButton.interactable =false;
		} else {
			RightArrowButton.interactable =true;
		}
		if (CurrentMusicsId == 0) {
			LeftArrowButton.interactable =false;
		} else {
			LeftArrowButton.interactable =true;	
		}
	}
	
	public void OnPurchasedClick(){
		// The offer charge uses the same rounded formula as OfferText. When coins fall short of
		// it, a not-enough-coin dialog appears and the full price is not tried.
		if (OfferMode && StoreScene.Instance.CurrentTabIsOffer) {
			if (MainManager.Instance.Coin - (Mathf.RoundToInt (DataBase.Instance.Musics [CurrentMusicsId].Price - (DataBase.Instance.Musics[CurrentMusicsId].Price * StoreScene.PriceObjectOffer))) >= 0) {
				StoreScene.Instance.MyAudioManager.Play (StoreFsx.Click);
				
				MainManager.Instance.Coin -= Mathf.RoundToInt (DataBase.Instance.Musics [CurrentMusicsId].Price - (DataBase.Instance.Musics[CurrentMusicsId].Price * StoreScene.PriceObjectOffer));
				DataBase.Instance.Musics[CurrentMusicsId].Purchased = true;
				
				// The buttons are updated in place, not through MakeNewMusics, which also leaves
				// the playing preview running.
				LockAnimator.SetTrigger ("Open");
				
				PurchawsedButon.SetActive (false);
				UseButton.SetActive (true);

				if(DataBase.Instance.CurrentMusicSelected == CurrentMusicsId){
					TickImage.SetActive(true);
					UseButtonText.text = "ﻩﺪﺷ ﺏﺎﺨﺘﻧﺍ";
					
				}else{
					TickImage.SetActive(false);
					UseButtonText.text = "ﺏﺎﺨﺘﻧﺍ";
				}
				
				// Shows the bought track through ShowThingsSystem, then tells the quest system
				// that a store purchase happened.
				ShowThingsSystem.Instance.Active (DataBase.Instance.Musics[CurrentMusicsId].DefultSprite , DataBase.Instance.Musics[CurrentMusicsId].FarsiName);
				QuestManager.Instance.BoughtSomethingFromStore ();
				
			} else {
				StoreScene.Instance.MyAudioManager.Play (StoreFsx.Click);
				SubDialogSystem.Instance.ShowSubDialog (SubDialogTypes.NotEnoughCoin);
			}
		} else if (MainManager.Instance.Coin - DataBase.Instance.Musics[CurrentMusicsId].Price >= 0) {
			StoreScene.Instance.MyAudioManager.Play (StoreFsx.Click);
			
			MainManager.Instance.Coin -= DataBase.Instance.Musics [CurrentMusicsId].Price;
			DataBase.Instance.Musics [CurrentMusicsId].Purchased = true;
			
			LockAnimator.SetTrigger ("Open");
			
			PurchawsedButon.SetActive (false);
			UseButton.SetActive (true);
			
			
			if(DataBase.Instance.CurrentMusicSelected == CurrentMusicsId){
				TickImage.SetActive(true);
				UseButtonText.text = "ﻩﺪﺷ ﺏﺎﺨﺘﻧﺍ";
				
			}else{
				TickImage.SetActive(false);
				UseButtonText.text = "ﺏﺎﺨﺘﻧﺍ";
			}
			
			ShowThingsSystem.Instance.Active (DataBase.Instance.Musics[CurrentMusicsId].DefultSprite , DataBase.Instance.Musics[CurrentMusicsId].FarsiName);
			QuestManager.Instance.BoughtSomethingFromStore ();
		}else {
			StoreScene.Instance.MyAudioManager.Play (StoreFsx.Click);
			SubDialogSystem.Instance.ShowSubDialog (SubDialogTypes.NotEnoughCoin);
		}
	}
	
	public void OnUseClick(){
		// Does nothing when the track is already selected. Otherwise it stores the selection and
		// refreshes, which also restarts the preview.
		if (DataBase.Instance.CurrentMusicSelected != CurrentMusicsId) {
			StoreScene.Instance.MyAudioManager.Play (StoreFsx.Click);
			DataBase.Instance.CurrentMusicSelected = CurrentMusicsId;
			MakeNewMusics (CurrentMusicsId);
		}
	}
	
	
}
