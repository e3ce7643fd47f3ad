/*
 * Shows the star gift room. Active reads the local player's trophies from the current league, or
 * uses -1 and hides the star panel when the player is not in it. It then passes each gift button
 * its index, that flag, the trophy count and this room.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class LeagueRewardRoom : MonoBehaviour
{

    public GameObject MyGameObject;

    public LeagueStarGiftButtonPrefab[] MyButtons;

    public bool IsActive;

    public ObscuredInt Trophy;

    public GameObject StarPanelObj;
    public Text StarPanelText;

    public void Close() {
        MyGameObject.SetActive(false);
    }

    public void Active()
    {
        MyGameObject.SetActive(true);
        if (SytaVel.LeagueSystem.Instance.CurrentLeague.GetLocalPlayer() != null)
        {
            IsActive = true;
            Trophy = SytaVel.LeagueSystem.Instance.CurrentLeague.GetLocalPlayer().Trophy;
            StarPanelObj.SetActive(true);
            StarPanelText.text = Trophy.ToString();
        }
        else
        {
            IsActive = false;
            Trophy = -1;
            StarPanelObj.SetActive(false);
        }
        for (int i = 0; i < MyButtons.Length; i++)
        {
            MyButtons[i].Active(i, IsActive, Trophy, this);
        }

    }


    public void OnClickCorrect(int number)
    {
        // A gift is granted once: the car is added and shown, then Taked is set so later clicks do
        // nothing.
        if (LeagueRewards.Instance.StarGifts[number] != null && !LeagueRewards.Instance.StarGifts[number].Taked)
        {
            PlayerInformation.Instance.AddCar(LeagueRewards.Instance.StarGifts[number].RewardType);
            ShowThingsSystem.Instance.Active(LeagueRewards.Instance.StarGifts[number].CarSprite, "ﮓﯿﻟ ﻩﺰﯾﺎﺟ");
            LeagueRewards.Instance.StarGifts[number].Taked = true;
        }
    }

}
