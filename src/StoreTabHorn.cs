/*
 * Shows one horn from DataBase.Instance.Horns at a time in the store, where the player steps
 * through the horns with arrow buttons, previews a horn's sound, buys it with coins and sets it as
 * the selected horn. Start picks the first index and calls MakeNewMusics. MakeNewMusics is the
 * single refresh point: it fills the image, name and price, decides whether the offer price
 * applies, and switches the lock, buy and use controls. The arrow, use and purchase handlers all
 * work on the shared CurrentHornsId. A preview started by OnPlayHornClick plays for TimeMuteMusic
 * seconds, then Update fades it out and stops it.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreTabHorn : StoreTab {

	public Image AvatarIamge;
	public Text NameText , DescriptionText ,PriceText ,OfferText;
	public GameObject OfferObj ,PurchawsedButon ,UseButton;
	public Text UseButtonText;
	public GameObject TickImage ,LockObj ;
	public Animator LockAnimator;
	public Button RightArrowButton ,LeftArrowButton;
	/// <summary>
	/// Set by MakeNewMusics when the discounted price is shown, and OnPurchasedClick charges the
	/// discounted price only while it is true.
	/// </summary>
	public bool OfferMode;

	/// <summary>
	/// Index into DataBase.Instance.Horns of the horn on screen. The arrow handlers keep it between
	/// 0 and Length - 1.
	/// </summary>
	public int CurrentHornsId =0;
	public AudioSource MyAudioSource;
	/// <summary>
	/// TimeMuteMusic is how long a preview plays at full volume, t counts seconds since
	/// OnPlayHornClick, and MusicPlaying gates the fade in Update.
	/// </summary>
	public float TimeMuteMusic;
	public float t;
	public bool MusicPlaying;

	void Start () {

		StoreScene.Instance.TapLoaded (this);

		// The item id from StoreScene is used only when this tab is the default one and it is the
		// first tab loaded. An out-of-range id skips MakeNewMusics altogether.
		if (StoreScene.DefultTab == MyType && StoreScene.Instance.LoadTabCount == 1) {
			if (StoreScene.TabItemId != -1) {
				if (StoreScene.TabItemId < DataBase.Instance.Horns.Length)
					MakeNewMusics (StoreScene.TabItemId);
			} else {

				// The loop leaves CurrentHornsId equal to CurrentHornSelected when that index is
				// inside the array; otherwise CurrentHornsId keeps its value of 0.
				for (int i = 0; i < DataBase.Instance.Horns.Length; i++) {
					if(i == DataBase.Instance.CurrentHornSelected){
						CurrentHornsId = i;
						break;
					}
				}
				MakeNewMusics (CurrentHornsId);
			}
		} else {

			for (int i = 0; i < DataBase.Instance.Horns.Length; i++) {
				if(i == DataBase.Instance.CurrentHornSelected){
					CurrentHornsId = i;
					break;
				}
			}
			MakeNewMusics (CurrentHornsId);
		}
	}

	void Update(){
		if (MusicPlaying) {
			t+= Time.deltaTime;
			// After the full-volume period, each frame moves the volume a fraction deltaTime*5
			// toward zero. At 60 frames per second it drops about 8% per frame and passes 0.03
			// after roughly 40 frames, about two thirds of a second.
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
		CurrentHornsId = id;
		AvatarIamge.sprite = DataBase.Instance.Horns [CurrentHornsId].DefultSprite;
		NameText.text = DataBase.Instance.Horns [CurrentHornsId].FarsiName;
		PriceText.text = DataBase.Instance.Horns [CurrentHornsId].Price.ToString ();

		// The offer applies only to the item the store was opened for, so stepping to another horn
		// hides it and stepping back shows it again. Example: a Price of 1000 with a
		// PriceObjectOffer of 0.2 gives 1000 - 200 = 800.
		if (StoreScene.TabItemId == CurrentHornsId && StoreScene.Instance.CurrentTabIsOffer) {
			if (StoreScene.PriceObjectOffer != 0) {
				OfferText.text = Mathf.RoundToInt (DataBase.Instance.Horns [CurrentHornsId].Price - (DataBase.Instance.Horns [CurrentHornsId].Price * StoreScene.PriceObjectOffer)).ToString ();
				OfferObj.SetActive (true);
				OfferMode = true;
			} else {
				OfferObj.SetActive (false);
				OfferMode = false;
			}

		} else {
			OfferObj.SetActive (false);
			OfferMode = false;
		}

		LockObj.SetActive (false);

		// Bought horns and free horns (price 0) both get the use button. The tick and the first
		// label go only to the horn that is CurrentHornSelected.
		if (DataBase.Instance.Horns [CurrentHornsId].Purchased) {
			LockObj.SetActive(false);
			PurchawsedButon.SetActive (false);
			UseButton.SetActive (true);

			if (DataBase.Instance.CurrentHornSelected == CurrentHornsId) {
				TickImage.SetActive (true);
				UseButtonText.text = "ﻩﺪﺷ ﺏﺎﺨﺘﻧﺍ";
				
			} else {
				TickImage.SetActive (false);
				UseButtonText.text = "ﺏﺎﺨﺘﻧﺍ";
			}
		} else if(DataBase.Instance.Horns [CurrentHornsId].Price ==0){
			LockObj.SetActive(false);
			PurchawsedButon.SetActive (false);
			UseButton.SetActive (true);
			
			if (DataBase.Instance.CurrentHornSelected == CurrentHornsId) {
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

		// Changing horns stops any preview, because sound starts only from OnPlayHornClick.
		MyAudioSource.Stop ();
		MusicPlaying = false;
	}

	public void OnPlayHornClick(){

		// Volume and t are reset so that a fade left over from an earlier preview does not carry
		// into this one.
		MyAudioSource.Stop ();

		MyAudioSource.volume = 1;
		MusicPlaying = true;
		t  = 0;

		MyAudioSource.clip = DataBase.Instance.Horns [CurrentHornsId].AudioClip;

		MyAudioSource.Play ();
	}
	
	public void OnRightArrowClick(){
		// This bounds check and the interactable state set by CheckForDeactiveArrows both keep the
		// index inside the array.
		if (CurrentHornsId < (DataBase.Instance.Horns.Length -1)) {
			StoreScene.Instance.MyAudioManager.Play (StoreFsx.Click);
			CurrentHornsId ++;
			MakeNewMusics (CurrentHornsId);
			CheckForDeactiveArrows ();
		}
	}
	public void OnLeftArrowClick(){
		if (CurrentHornsId > 0) {
			StoreScene.Instance.MyAudioManager.Play (StoreFsx.Click);
			CurrentHornsId --;
			MakeNewMusics (CurrentHornsId);
			CheckForDeactiveArrows ();
		}
	}

	public void CheckForDeactiveArrows(){
		
		if (CurrentHornsId == (DataBase.Instance.Horns.Length - 1)) {
			RightArrowButton.interactable =false;
		} else {
			RightArrowButton.interactable =true;
		}
		if (CurrentHornsId == 0) {
			LeftArrowButton.interactable =false;
		} else {
			LeftArrowButton.interactable =true;	
		}
	}

	public void OnPurchasedClick(){
		// The discounted price is recomputed with the same formula used for OfferText, so the
		// charge matches the figure shown. If the coins fall short of it, the method reports not
		// enough coin and does not try the full price.
		if (OfferMode && StoreScene.Instance.CurrentTabIsOffer) {
			if (MainManager.Instance.Coin - (Mathf.RoundToInt (DataBase.Instance.Horns [CurrentHornsId].Price - (DataBase.Instance.Horns [CurrentHornsId].Price * StoreScene.PriceObjectOffer))) >= 0) {
				StoreScene.Instance.MyAudioManager.Play (StoreFsx.Click);
				
				MainManager.Instance.Coin -= Mathf.RoundToInt (DataBase.Instance.Horns [CurrentHornsId].Price - (DataBase.Instance.Horns [CurrentHornsId].Price * StoreScene.PriceObjectOffer));
				DataBase.Instance.Horns[CurrentHornsId].Purchased = true;
				
				// The buttons are switched here directly instead of through MakeNewMusics, and
				// LockObj is left to the Open animation.
				LockAnimator.SetTrigger ("Open");
				
				PurchawsedButon.SetActive (false);
				UseButton.SetActive (true);

				if(DataBase.Instance.CurrentHornSelected == CurrentHornsId){
					TickImage.SetActive(true);
					UseButtonText.text = "ﻩﺪﺷ ﺏﺎﺨﺘﻧﺍ";
					
				}else{
					TickImage.SetActive(false);
					UseButtonText.text = "ﺏﺎﺨﺘﻧﺍ";
				}
				
				// Shows the bought horn through ShowThingsSystem, then tells the quest system that
				// a store purchase happened.
				ShowThingsSystem.Instance.Active (DataBase.Instance.Horns [CurrentHornsId].DefultSprite , DataBase.Instance.Horns [CurrentHornsId].FarsiName);
				QuestManager.Instance.BoughtSomethingFromStore ();
				
			} else {
				StoreScene.Instance.MyAudioManager.Play (StoreFsx.Click);
				SubDialogSystem.Instance.ShowSubDialog (SubDialogTypes.NotEnoughCoin);
			}
		} else if (MainManager.Instance.Coin - DataBase.Instance.Horns [CurrentHornsId].Price>=0) {
			StoreScene.Instance.MyAudioManager.Play (StoreFsx.Click);
			
			MainManager.Instance.Coin -= DataBase.Instance.Horns[CurrentHornsId].Price;
			DataBase.Instance.Horns[CurrentHornsId].Purchased = true;
			
			LockAnimator.SetTrigger ("Open");
			
			PurchawsedButon.SetActive (false);
			UseButton.SetActive (true);


			if(DataBase.Instance.CurrentHornSelected == CurrentHornsId){
				TickImage.SetActive(true);
				UseButtonText.text = "ﻩﺪﺷ ﺏﺎﺨﺘﻧﺍ";
				
			}else{
				TickImage.SetActive(false);
				UseButtonText.text = "ﺏﺎﺨﺘﻧﺍ";
			}

			ShowThingsSystem.Instance.Active (DataBase.Instance.Horns [CurrentHornsId].DefultSprite , DataBase.Instance.Horns [CurrentHornsId].FarsiName);
			QuestManager.Instance.BoughtSomethingFromStore ();
		}else {
			StoreScene.Instance.MyAudioManager.Play (StoreFsx.Click);
			SubDialogSystem.Instance.ShowSubDialog (SubDialogTypes.NotEnoughCoin);
		}
	}

	public void OnUseClick(){
		// Choosing the horn already in use does nothing. Otherwise the horn becomes
		// CurrentHornSelected and MakeNewMusics redraws the tick and the label.
		if (DataBase.Instance.CurrentHornSelected != CurrentHornsId) {
			StoreScene.Instance.MyAudioManager.Play (StoreFsx.Click);
			DataBase.Instance.CurrentHornSelected = CurrentHornsId;
			MakeNewMusics (CurrentHornsId);
		}
	}
}
