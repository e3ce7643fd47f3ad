/*
 * Gift panel with two tabs: a phone gift handled by UserManager and an extra gift handled by
 * ExtraRewards. Opening the panel shows one tab's page, closes the other and swaps the tab
 * sprites. The phone tab button is interactable only for an online user whose phone is created and
 * registered.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftBase : MonoBehaviour {

	public GameObject MyGameObject;
	public Button PhoneGiftButton;
	public Image ExtraGiftImg;
	public Image PhoneGiftImg;
	public Sprite ActiveSprite;
	public Sprite DeactiveSprite;

	private static GiftBase _refrence = null;

	public static GiftBase Instance
	{
		get
		{
			return _refrence;
		}
	}

	void Awake()
	{
		_refrence = this;
		MyGameObject.SetActive(false);
	}

	/// <summary>
	/// The phone tab only when phone is true, otherwise the extra tab. Exactly one page is opened
	/// and the other is closed.
	/// </summary>
	public void Active(bool phone = false)
	{
		MyGameObject.SetActive(true);
		if(phone)
		{
			PhoneGift (true);
			ExtraGift (false);
			ExtraGiftImg.sprite = DeactiveSprite;
			PhoneGiftImg.sprite = ActiveSprite;
		}
		else
		{
			PhoneGift(false);
			ExtraGift(true);
			ExtraGiftImg.sprite = ActiveSprite;
			PhoneGiftImg.sprite = DeactiveSprite;
		}
	}
	/// <summary>
	/// Hides the panel and closes both pages, whichever tab was open.
	/// </summary>
	public void Close()
	{
		MyGameObject.SetActive(false);
		UserManager.Instance.DeactiveGiftViewPage();
		ExtraRewards.Instance.Close();
	}

	public void PhoneGift(bool active)
	{
		if(active)
		{
			UserManager.Instance.ShowGiftViewPage();
		}
		else
		{
			UserManager.Instance.DeactiveGiftViewPage();
		}
	}
	public void ExtraGift(bool active)
	{
		if(active)
		{
			ExtraRewards.Instance.ShowPage();
		}
		else
		{
			ExtraRewards.Instance.Close();
		}
	}

	/// <summary>
	/// Checked every frame, so the button tracks login and phone state without any event.
	/// </summary>
	void Update()
	{
		if(UserManager.CurrentLoginState == LoginState.Online)
		{
			if(UserManager.Instance.CreatedPhone && UserManager.Instance.RegisteredPhone)
			{
				PhoneGiftButton.interactable = true;
			}
			else
			{
				PhoneGiftButton.interactable = false;
			}
		}
		else
		{
			PhoneGiftButton.interactable = false;
		}
	}
}
