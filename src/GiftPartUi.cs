/*
 * One of three numbered friend-gift slots, with indices 0 to 2. It shows the gift's name and image
 * from DataBase and a title. A state of 2 in UserManager marks a gift as used, which dims it and
 * hides its arrows. Arrows appear on an unused slot only when it is the first slot or the previous
 * slot is used. Clicking a used slot opens the profile of the friend recorded for it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftPartUi : MonoBehaviour {

	public int NumberOfGift;
	public Text Title;
	public Text Name;
	public GameObject Used;
	public GameObject Arrows;
	public Image MyImg;
	public Color ActiveColor;
	public Color DeActive;
	public Image Img;

	public void Active(int n)
	{
		NumberOfGift = n;
		// FriendsGift is indexed before the switch, so n must be a valid index there even outside
		// 0 to 2.
		Name.text = DataBase.Instance.FriendsGift [n].Name;
		Img.sprite = DataBase.Instance.FriendsGift [n].Sprite;
		string s = string.Empty;
		switch (n) {
		case 0:
			s = "ﻝﻭﺍ";
			// Slot 0 has no predecessor, so its arrows show whenever it is unused.
			if(UserManager.Instance.Gift1State == 2)
			{
				Used.SetActive(true);
				this.MyImg.color = DeActive;
				Arrows.SetActive(false);
			}
			else
			{
				Used.SetActive(false);
				this.MyImg.color = ActiveColor;
				Arrows.SetActive(true);
			}
			break;
		case 1:
			s = "ﻡﻭﺩ";
			if(UserManager.Instance.Gift2State == 2)
			{
				Used.SetActive(true);
				this.MyImg.color = DeActive;
				Arrows.SetActive(false);
			}
			else
			{
				Used.SetActive(false);
				this.MyImg.color = ActiveColor;
				// Arrows on an unused slot show only once the previous gift is used. For example,
				// with Gift1State 2 and Gift2State 0, slot 1 shows arrows.
				if(UserManager.Instance.Gift1State == 2)
					Arrows.SetActive(true);
				else
					Arrows.SetActive(false);
			}
			break;
		case 2:
			s = "ﻡﻮﺳ";
			if(UserManager.Instance.Gift3State == 2)
			{
				Used.SetActive(true);
				this.MyImg.color = DeActive;
				Arrows.SetActive(false);
			}
			else
			{
				Used.SetActive(false);
				this.MyImg.color = ActiveColor;
				if(UserManager.Instance.Gift2State == 2)
					Arrows.SetActive(true);
				else
					Arrows.SetActive(false);
			}
			break;
		default:
			break;
		}
		// The title is the ordinal from the switch joined to a fixed suffix. For an n outside 0 to
		// 2, only the suffix with a leading space remains.
		Title.text = s + " ﻩﺰﯾﺎﺟ";
	}

	/// <summary>
	/// Does nothing unless this slot's Used marker is showing. It also skips slots with no friend
	/// name recorded.
	/// </summary>
	public void OnClick()
	{
		if(Used.activeSelf)
		{
			switch (NumberOfGift) 
			{
			case 0:
				if(string.IsNullOrEmpty(UserManager.Instance.Gift1NameFriend))
					return;
				UserManager.Instance.ShowUserInformation(UserManager.Instance.Gift1NameFriend);
				break;
			case 1:
				if(string.IsNullOrEmpty(UserManager.Instance.Gift2NameFriend))
					return;
				UserManager.Instance.ShowUserInformation(UserManager.Instance.Gift2NameFriend);
				break;
			case 2:
				if(string.IsNullOrEmpty(UserManager.Instance.Gift3NameFriend))
					return;
				UserManager.Instance.ShowUserInformation(UserManager.Instance.Gift3NameFriend);
				break;
			default:
				break;
			}
		}
	}
}
