/*
 * A car picker pages through the player's cars in PlayerInformation, starting at the last selected
 * one. Refresh shows the name, sprite, position counter and arrow states. It also asks Nim_Manager
 * whether the story needs a different car. A non-empty answer hides the select button and shows
 * that text in an alert. SelectCar and SelectCarAndGoToFreeMode both pass the current index to the
 * main menu manager and differ only in the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class Nim_UI_SelectCarPage : MonoBehaviour {

    public GameObject MyGameObject;
    public Text NumberOfCarsText;
    public Button RightButton;
    public Button LeftButton;
    public Button SelectCarButton;
    public GameObject SelectCarButtonObject;

    public GameObject ThisCarNotAvailbeForGameAlert;
    public Text AvailbleCarName;

    public Image CarImage;
    public Text NameText;

    private int _currentCar = 0;

	void Start () 
    {
        Close();
	}

    public void Active()
    {
        MyGameObject.SetActive(true);
        // Refresh indexes PlayerCar without a range check, so LastCarSelected must be a valid
        // index.
        _currentCar = PlayerInformation.Instance.LastCarSelected;
        Refresh();
    }

    public void Close()
    {
        MyGameObject.SetActive(false);
    }

    public void SelectCar()
    {
        Nim_MainMenuManager.Instance.CarSelectedAndGoToGame(_currentCar, true);
    }

    public void SelectCarAndGoToFreeMode()
    {
        Nim_MainMenuManager.Instance.CarSelectedAndGoToGame(_currentCar, false);
    }

    public void GoLeft()
    {
        // At either end the move is a no-op, keeping the index within 0 to Count - 1.
        if ((_currentCar - 1) >= 0)
        {
            _currentCar--;
            Refresh();
        }
    }

    public void GoRight()
    {
        if ((_currentCar + 1) <= (PlayerInformation.Instance.PlayerCar.Count-1))
        {
            _currentCar++;
            Refresh();
        }
    }

    public void Refresh()
    {
        NameText.text = PlayerInformation.Instance.PlayerCar[_currentCar].FarsiName;
        CarImage.sprite = PlayerInformation.Instance.PlayerCar[_currentCar].DefultSprite;

        // Each arrow is disabled at its end of the list, so both are disabled when the player has
        // one car.
        LeftButton.interactable = (_currentCar == 0) ? false : true;

        RightButton.interactable = (_currentCar == (PlayerInformation.Instance.PlayerCar.Count - 1)) ? false : true;

        // The counter is 1-based: index 0 of four cars shows "1/4".
        NumberOfCarsText.text = (_currentCar + 1) + "/" + PlayerInformation.Instance.PlayerCar.Count;

        string NmimSpeialForGame = Nim_Manager.Instance.CheckStoryNeeds(PlayerInformation.Instance.PlayerCar[_currentCar].MyType);

        // A null or empty answer means the current car meets the story's needs.
        if (string.IsNullOrEmpty(NmimSpeialForGame))
        {
            ThisCarNotAvailbeForGameAlert.SetActive(false);
            SelectCarButtonObject.SetActive(true);
            SelectCarButton.interactable = true;
        }
        else
        {
            SelectCarButtonObject.SetActive(false);
            SelectCarButton.interactable = false;
            ThisCarNotAvailbeForGameAlert.SetActive(true);
            AvailbleCarName.text = NmimSpeialForGame;
        }
    }
}
