/*
 * Level-up window. On activation it previews a passenger that unlocks at the next level, if there
 * is one, and shows the next nickname's title. It then raises the user's level unless the last
 * nickname has been reached.
 */
using UnityEngine;
using UnityEngine.UI;


public class NewNicknameWindow :WindowBase
{
	public Text nicknameText;
	public Image PassengerImg;
	public RectTransform RTPos;
	public GameObject NewPassengerObj;
	public Vector2 DefultPos;
	public Vector2 NewPassengerPos;

	[System.Serializable]
	public class PasserClassLevel {
		[HideInInspector]
		public string Name;
		public Sprite MySprite;
		public int MinLevel;
	}

	public PasserClassLevel[] Passengers;

	protected override void Activating ()
	{
		base.Activating ();

		// Runs before the level increment below, so it compares MinLevel against the level being
		// reached (current level + 1).
		CheckNewPassenger ();

		nicknameText.text = NickNameSettings.Instance.NextNickname.title;
		// Caps the level at nicknames.Length-1; with 5 nicknames, for example, the level stops at
		// 4.
		if(UserManager.Instance.MyUsers.Level < NickNameSettings.Instance.nicknames.Length-1)
		{
			UserManager.Instance.MyUsers.Level++;
		}
	}

	public void CheckNewPassenger ()
	{
		int indexPasse = -1;
		// Takes the first passenger whose MinLevel equals exactly Level+1. On a match the text
		// block moves to NewPassengerPos, otherwise it returns to DefultPos.
		for (int i = 0; i < Passengers.Length; i++)
		{
			if(Passengers[i].MinLevel == UserManager.Instance.MyUsers.Level +1)
			{
				Debug.Log(UserManager.Instance.MyUsers.Level+":"+i);
				indexPasse = i;
				break;
			}
		}

		if(indexPasse != -1)
		{
			NewPassengerObj.SetActive(true);
			PassengerImg.sprite = Passengers[indexPasse].MySprite;
			RTPos.anchoredPosition = NewPassengerPos;
			Debug.Log(Passengers[indexPasse].Name);
		}
		else
		{
			NewPassengerObj.SetActive(false);
			RTPos.anchoredPosition = DefultPos;
		}
	}

	public void CloseButton_Click2()
	{
		Deactivate ();
	}

	protected override void Deactivated ()
	{
		base.Deactivated ();
	}
}
