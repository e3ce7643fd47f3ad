/*
 * Shows the taxi's passenger slots in the mirror panel and the lock on the extra passenger seat.
 * Referesh first resets every slot to its empty item. It then fills slots in list order with
 * passenger head sprites and sets the overflow marker. RefreshLock runs on every enable and shows
 * the lock, with its button enabled, only until PlusPassenger is purchased. Show and the Exiting
 * flag drive the panel's animator.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Mirror : MonoBehaviour {
	public GameObject MyGameObject;
	public Animator MyAnimator;
	public GameObject[] MyItemsObj;
	public Image[] MyItems;
	public Image[] MyPassengerImg;
	public GameObject[] MyPassengerObj;
	public GameObject PassengerPlusLock;
	public GameObject Over4Passenger;
	
	public Color ActiveColor;
	public Color DeactiveColor;

	public Sprite NullSprite;

	public Button PassengerButton;

	void OnEnable() {
		RefreshLock ();
	}

	public void RefreshLock() {
		if (DataBase.Instance.PlusPassenger.Purchased) {
			PassengerPlusLock.SetActive (false);
			PassengerButton.enabled = false;
		} else {
			PassengerPlusLock.SetActive (true);
			PassengerButton.enabled = true;
		}
	}

	public void OnClickPassenger() {
		CoreManager.Instance.NoHavePassengerPlus ();
	}

	public void Show(){
		MyAnimator.SetTrigger ("Show");
	}
	
	public void Referesh(List<Passenger> p,int MaxSize, bool show = false){
		for (int i = 0; i < MyItemsObj.Length; i++) {
			MyItemsObj[i].SetActive(true);
			MyPassengerObj[i].SetActive(false);
		}
		
		for (int i = 0; i < p.Count; i++) {
			if(i < MyItems.Length){
				MyItemsObj[i].SetActive(false);
				MyPassengerObj[i].SetActive(true);
				MyPassengerImg[i].sprite = p[i].HeadSprite;
			}
		}
		// With the purchase every slot counts; without it one slot is held back. With 4 slots and
		// no purchase, 4 passengers already exceed 3 and show the overflow marker.
		if (DataBase.Instance.PlusPassenger.Purchased) {
			if(p.Count > MyItemsObj.Length){
				Over4Passenger.SetActive(true);
			}else{
				Over4Passenger.SetActive(false);
			}
		} else {
			if(p.Count > MyItemsObj.Length-1){
				Over4Passenger.SetActive(true);
			}else{
				Over4Passenger.SetActive(false);
			}
		}
		
	}
	
	public void PassengerExiting(){
		MyAnimator.SetBool ("Exiting", true);
	}
	
	public void PassengerExited(){
		MyAnimator.SetBool ("Exiting", false);
	}
}
