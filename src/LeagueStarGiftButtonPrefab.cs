/*
 * One car prize of the league reward room: shows the car and whether it was taken, and hands a
 * click to the room once the player, registered in this league, holds NeedTrophy stars.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeagueStarGiftButtonPrefab : MonoBehaviour
{
    public Image CarImage;
    public GameObject TakedObj;
    public Text NeedTrophyText;
    public int NeedTrophy;

    int _number;
    bool _active;
    int _trophy;
    LeagueRewardRoom _room;

    public void Active(int number, bool active, int trophy, LeagueRewardRoom room)
    {
        _number = number;
        _active = active;
        _trophy = trophy;
        _room = room;
        Refresh();
    }

    public void OnClick()
    {
        if (!_active || _trophy < NeedTrophy)
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.LeagueRewardCarNotEnoughStar);
            return;
        }
        _room.OnClickCorrect(_number);
        Refresh();
    }

    void Refresh()
    {
        LeagueRewards.StarGift gift = LeagueRewards.Instance.StarGifts[_number];
        CarImage.sprite = gift.CarSprite;
        TakedObj.SetActive(gift.Taked);
        NeedTrophyText.text = NeedTrophy.ToString();
    }
}
