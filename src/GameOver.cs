/*
 * Fills the game-over panel each time it is enabled. In a minigame it swaps in the pursuit or
 * escape panel, and for pursuit it shows a message chosen by the recorded result. After a normal
 * run in the GameOver state it shows coins, distance, the free-coin button, a league button that a
 * callback may reveal later, and a store offer from OfferMaker. Statistics are saved on every
 * enable. The button handlers set Time.timeScale back to 1 before changing scene, because the time
 * scale is global and survives a scene load.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{
    public Text MyScoreText;
    public Text MyCoinText;

    public Image OfferSprite;
    public Text OfferTitleText;
    public Text OfferDescription;

    public GameObject OfferShowObject;
    public Text OfferShowText;

    public OfferMaker.OfferClass MyOffer;

    public GameObject FreeCoinObj;

    public GameObject LeagueButton;

    public GameObject DontShowInMinigame, ShowInPersuitMinigame, ShowInMinigameEscape;
    public Text MinigameFailDesc;

    void OnEnable()
    {
        if (CoreManager.Instance.IsMinigame)
        {
            // Hides the normal result content; score, coins and offer are not refreshed in this
            // branch.
            DontShowInMinigame.SetActive(false);
            if (Nim_Manager.Instance.CurrentMinigame == StoryLine.StoryMiniGames.Pursuit)
            {
                ShowInPersuitMinigame.SetActive(true);
                ShowInMinigameEscape.SetActive(false);

                MinigameFailDesc.enabled = true;

                // Each pursuit result maps to a fixed message. Correct and Far share one, and any
                // other value leaves the text as it was.
                switch (CoreManager.Instance.MinigamePersuitGameOverResult)
                {
                    case ObstacleCar.Nim_MinigamePersuit_CarState.Close:
                        MinigameFailDesc.text = ".ﺪﺷ ﺎﻤﺷ ﺭﻮﻀﺣ ﻪﺟﻮﺘﻣ ﻑﺪﻫ";
                        break;
                    case ObstacleCar.Nim_MinigamePersuit_CarState.Correct:
                        MinigameFailDesc.text = ".ﺩﺮﻛ ﺭﺍﺮﻓ ﻑﺪﻫ";
                        break;
                    case ObstacleCar.Nim_MinigamePersuit_CarState.Far:
                        MinigameFailDesc.text = ".ﺩﺮﻛ ﺭﺍﺮﻓ ﻑﺪﻫ";
                        break;
                    case ObstacleCar.Nim_MinigamePersuit_CarState.ForwardCar:
                        MinigameFailDesc.text = ".ﺪﯿﻨﻛ ﺐﯿﻘﻌﺗ ﺐﺳﺎﻨﻣ ﻪﻠﺻﺎﻓ ﺎﺑ ﺍﺭ ﻑﺪﻫ ﺪﯾﺎﺑ";
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Any minigame other than Pursuit shows the escape panel with no message.
                ShowInMinigameEscape.SetActive(true);
                ShowInPersuitMinigame.SetActive(false);
            }

        }
        else
        {
            ShowInPersuitMinigame.SetActive(false);
            ShowInMinigameEscape.SetActive(false);

            // In other states the panel's texts and offer stay as last set, though statistics are
            // still saved below.
            if (CoreManager.Instance.CurrentGameState == GameState.GameOver)
            {
                // The button is hidden first and is shown only by the callback once the league
                // reports time left. It stays hidden when offline or when no answer arrives.
                LeagueButton.SetActive(false);
                if (SytaVel.LeagueSystem.Instance.IsOnline)
                {
                    SytaVel.LeagueSystem.GetTimeToEndOfLeague((time) =>
                    {
                        // Rechecks online state and participation when the answer arrives, since
                        // either may have changed while waiting; the remaining time must be above
                        // zero.
                        if (SytaVel.LeagueSystem.Instance.IsOnline && SytaVel.LeagueSystem.IsParticipating && time > 0)
                        {
                            LeagueButton.SetActive(true);
                        }
                    });
                }

                MainManager.Instance.MeasureTime();

                if (CoinSystem.Instance.MyCoinStore.IsAvailbleFreeCoin)
                {
                    FreeCoinObj.SetActive(true);
                }
                else
                {
                    FreeCoinObj.SetActive(false);
                }



                MyCoinText.text = CoreManager.Instance.MatchCoin.ToString();
                // Distance is shown with one decimal, e.g. 123.46 becomes "123.5".
                MyScoreText.text = CarControler.Instance.TotalDistance.ToString("0.0");


                MyOffer = new OfferMaker.OfferClass();
                MyOffer = OfferMaker.Instance.MakeOffer();



                // Description template with {0} and {1} markers on separate lines, filled below
                // with string Replace.
                string s = "{0} ﺪﯾﺮﺧ"
                            + System.Environment.NewLine +
                            "ﻒﯿﻔﺨﺗ %{1} ﺎﺑ ";

                // Only ShopCar, Driver, Musics and Horns fill the offer widgets; MyCars,
                // SpecialItems, Decorations and unknown tabs leave them as they were.
                switch (MyOffer.Tab)
                {
                    case StoreTabs.MyCars:
                        break;
                    case StoreTabs.ShopCar:

                        // Uses the item's OfferSprite when it is set, otherwise its DefultSprite.
                        if (DataBase.Instance.Car[MyOffer.IdClass].OfferSprite != null)
                            OfferSprite.sprite = DataBase.Instance.Car[MyOffer.IdClass].OfferSprite;
                        else
                            OfferSprite.sprite = DataBase.Instance.Car[MyOffer.IdClass].DefultSprite;
                        // The title is a random OfferTitle entry while the description always
                        // names the first entry, so the two can differ. With no entries, both use
                        // FarsiName.
                        if (DataBase.Instance.Car[MyOffer.IdClass].OfferTitle.Length > 0)
                        {
                            OfferTitleText.text = DataBase.Instance.Car[MyOffer.IdClass].OfferTitle[Random.Range(0, DataBase.Instance.Car[MyOffer.IdClass].OfferTitle.Length)];
                            // OfferValue is a fraction turned into a percentage, e.g. 0.25 fills
                            // {1} with 25.
                            OfferDescription.text = s.Replace("{0}", DataBase.Instance.Car[MyOffer.IdClass].OfferTitle[0])
                                                     .Replace("{1}", (MyOffer.OfferValue * 100).ToString());
                        }
                        else
                        {
                            OfferTitleText.text = DataBase.Instance.Car[MyOffer.IdClass].FarsiName;
                            OfferDescription.text = s.Replace("{0}", DataBase.Instance.Car[MyOffer.IdClass].FarsiName)
                                                     .Replace("{1}", (MyOffer.OfferValue * 100).ToString());
                        }
                        // The badge appears only for a non-zero discount, e.g. 0.25 shows "25%".
                        if (MyOffer.OfferValue != 0)
                        {
                            OfferShowObject.SetActive(true);
                            OfferShowText.text = (MyOffer.OfferValue * 100).ToString() + "%";
                        }
                        else
                        {
                            OfferShowObject.SetActive(false);
                        }
                        break;
                    case StoreTabs.Driver:

                        // Same steps as the car case, read from the Drivers table.
                        if (DataBase.Instance.Drivers[MyOffer.IdClass].OfferSprite != null)
                            OfferSprite.sprite = DataBase.Instance.Drivers[MyOffer.IdClass].OfferSprite;
                        else
                            OfferSprite.sprite = DataBase.Instance.Drivers[MyOffer.IdClass].DefultSprite;
                        if (DataBase.Instance.Drivers[MyOffer.IdClass].OfferTitle.Length > 0)
                        {
                            OfferTitleText.text = DataBase.Instance.Drivers[MyOffer.IdClass].OfferTitle[Random.Range(0, DataBase.Instance.Drivers[MyOffer.IdClass].OfferTitle.Length)];
                            OfferDescription.text = s.Replace("{0}", DataBase.Instance.Drivers[MyOffer.IdClass].OfferTitle[0])
                                                     .Replace("{1}", (MyOffer.OfferValue * 100).ToString());
                        }
                        else
                        {
                            OfferTitleText.text = DataBase.Instance.Drivers[MyOffer.IdClass].FarsiName;
                            OfferDescription.text = s.Replace("{0}", DataBase.Instance.Drivers[MyOffer.IdClass].FarsiName)
                                                     .Replace("{1}", (MyOffer.OfferValue * 100).ToString());
                        }
                        if (MyOffer.OfferValue != 0)
                        {
                            OfferShowObject.SetActive(true);
                            OfferShowText.text = (MyOffer.OfferValue * 100).ToString() + "%";
                        }
                        else
                        {
                            OfferShowObject.SetActive(false);
                        }
                        break;
                    case StoreTabs.SpecialItems:
                        break;
                    case StoreTabs.Decorations:
                        break;
                    case StoreTabs.Musics:

                        // Same steps again, read from the Musics table.
                        if (DataBase.Instance.Musics[MyOffer.IdClass].OfferSprite != null)
                            OfferSprite.sprite = DataBase.Instance.Musics[MyOffer.IdClass].OfferSprite;
                        else
                            OfferSprite.sprite = DataBase.Instance.Musics[MyOffer.IdClass].DefultSprite;

                        if (DataBase.Instance.Musics[MyOffer.IdClass].OfferTitle.Length > 0)
                        {
                            OfferTitleText.text = DataBase.Instance.Musics[MyOffer.IdClass].OfferTitle[Random.Range(0, DataBase.Instance.Musics[MyOffer.IdClass].OfferTitle.Length)];
                            OfferDescription.text = s.Replace("{0}", DataBase.Instance.Musics[MyOffer.IdClass].OfferTitle[0])
                                                     .Replace("{1}", (MyOffer.OfferValue * 100).ToString());
                        }
                        else
                        {
                            OfferTitleText.text = DataBase.Instance.Musics[MyOffer.IdClass].FarsiName;
                            OfferDescription.text = s.Replace("{0}", DataBase.Instance.Musics[MyOffer.IdClass].FarsiName)
                                                     .Replace("{1}", (MyOffer.OfferValue * 100).ToString());
                        }
                        if (MyOffer.OfferValue != 0)
                        {
                            OfferShowObject.SetActive(true);
                            OfferShowText.text = (MyOffer.OfferValue * 100).ToString() + "%";
                        }
                        else
                        {
                            OfferShowObject.SetActive(false);
                        }
                        break;
                    case StoreTabs.Horns:

                        // Same steps again, read from the Horns table.
                        if (DataBase.Instance.Horns[MyOffer.IdClass].OfferSprite != null)
                            OfferSprite.sprite = DataBase.Instance.Horns[MyOffer.IdClass].OfferSprite;
                        else
                            OfferSprite.sprite = DataBase.Instance.Horns[MyOffer.IdClass].DefultSprite;
                        if (DataBase.Instance.Horns[MyOffer.IdClass].OfferTitle.Length > 0)
                        {
                            OfferTitleText.text = DataBase.Instance.Horns[MyOffer.IdClass].OfferTitle[Random.Range(0, DataBase.Instance.Horns[MyOffer.IdClass].OfferTitle.Length)];
                            OfferDescription.text = s.Replace("{0}", DataBase.Instance.Horns[MyOffer.IdClass].OfferTitle[0])
                                                     .Replace("{1}", (MyOffer.OfferValue * 100).ToString());
                        }
                        else
                        {
                            OfferTitleText.text = DataBase.Instance.Horns[MyOffer.IdClass].FarsiName;
                            OfferDescription.text = s.Replace("{0}", DataBase.Instance.Horns[MyOffer.IdClass].FarsiName)
                                                     .Replace("{1}", (MyOffer.OfferValue * 100).ToString());
                        }
                        if (MyOffer.OfferValue != 0)
                        {
                            OfferShowObject.SetActive(true);
                            OfferShowText.text = (MyOffer.OfferValue * 100).ToString() + "%";
                        }
                        else
                        {
                            OfferShowObject.SetActive(false);
                        }
                        break;
                    default:
                        break;
                }

            }
        }

        // Runs on every enable, including minigames and other states, so each enable adds to the
        // stored totals again.
        SaveStatistics();
    }

    public void SaveStatistics()
    {
        StatisticsData.Instance.AddSdValue(StatisticsData.SDType.TotalDistance, CarControler.Instance.TotalDistance);

       // Play time is counted from CarControler.Instance.StartGameTime to now in scaled time, e.g.
       // 30 to 95 adds 65 seconds.
       float  time = Time.time - CarControler.Instance.StartGameTime;
        StatisticsData.Instance.AddSdValue(StatisticsData.SDType.TotalPlayTime, time);

        // Saves once both values have been added, so they are stored together.
        StatisticsData.Instance.SaveAll();
    }

    public void OnStoreClick()
    {
        Time.timeScale = 1;
        SceneLoader.Instance.Load(Scenes.Store);
    }

    public void OnRestartClick()
    {
        Time.timeScale = 1;
        Nim_Manager.Instance.GoToMapSceneAndPlayGame();
    }

    public void OnMainMenuClick()
    {
        Time.timeScale = 1;
        SceneLoader.Instance.Load(Scenes.Menu);
    }

    public void OnPurchaseOfferClick()
    {
        // The offer is stored statically before the load, so the store scene can apply it
        // afterwards.
        StoreScene.SetStaticOffer(MyOffer.Tab, MyOffer.IdClass, MyOffer.OfferValue);
        Time.timeScale = 1;
        SceneLoader.Instance.Load(Scenes.Store);
    }

    public void FreeCoin()
    {
        // Opens the coin store directly on its free-coin page.
        CoinSystem.Instance.ShowStore(CoinStore.CoinStoreState.FreeCoin);
    }

    public void OnShowLeagueClick() {
        CoreManager.Instance.GoGameOverStaff2();
    }
}
