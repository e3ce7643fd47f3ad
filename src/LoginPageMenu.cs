/*
 * Login panel. On enable it loads the saved name and gender into the input field and the two
 * gender images. GenderSet, wired to buttons, sets CurrentGender, whose setter recolours the
 * images. SignIn writes the name to the user record and the league system, stores gender,
 * navigates according to the current scene, then saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginPageMenu : MonoBehaviour
{
	public GameObject MyGameObject;
	public Animator MyAnimator;
	public RawImage MyImageBack;

	private Gender _currentGender;

	public Color SelectedColor;
	public Color NormalColor;

	public InputField InputName;

	public Image ManImage, WomenImage;

	void OnEnable ()
	{
		InputName.text = UserManager.Instance.MyUsers.Name;
		// Gender is stored as an int: 0 means man and any other value means woman.
		if(UserManager.Instance.MyUsers.Gender == 0)
		{
			CurrentGender = Gender.Man;
		}
		else
		{
			CurrentGender = Gender.Women;
		}
	}

	public Gender CurrentGender
	{
		get{ return _currentGender; }
		set
		{
			_currentGender = value;
			switch(_currentGender)
			{
				case Gender.Man:
					ManImage.color = SelectedColor;
					WomenImage.color = NormalColor;
					break;
				case Gender.Women:
					ManImage.color = NormalColor;
					WomenImage.color = SelectedColor;
					break;
			}
		}
	}

	public void GenderSet (int n)
	{
		if(n == 0)
		{
			CurrentGender = Gender.Man;
		}
		else
		{
			CurrentGender = Gender.Women;
		}
	}

	public void SignIn ()
	{
		// An empty name does nothing: nothing is saved and the panel stays open.
		if (InputName.text != null && InputName.text != "") { 
			UserManager.Instance.MyUsers.Name = InputName.text;
			SytaVel.LeagueSystem.UserName = UserManager.Instance.MyUsers.Name;

			if(CurrentGender == Gender.Man)
			{
				UserManager.Instance.MyUsers.Gender = 0;
			}
			else
			{
				UserManager.Instance.MyUsers.Gender = 1;
			}

			// The Menu scene moves on to the logo page and the Map scene just hides this panel. In
			// other scenes nothing is navigated, but the data is still saved below.
			if(SceneLoader.Instance.CurrentScene == Scenes.Menu)
			{
				MenuScene.Instance.ChangePanel (UIPanel.LogoPage);
			}
			else if(SceneLoader.Instance.CurrentScene == Scenes.Map)
			{
				MyGameObject.SetActive (false);
			}


			UserManager.Instance.SaveUserInformation ();
		}
	}
}
