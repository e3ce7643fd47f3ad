/*
 * Draws one tile of the daily reward strip. Active reads the reward at MyBaseDayNumber from
 * DailyRewardSystem and shows either bills for a coin reward or an avatar sprite. It styles the
 * tile by MyPlayerDay (negative is past, zero is today, positive is upcoming) and places it along
 * the row. Click forwards to OnCollectClick only for today's tile while thisDay is unset, and
 * SetUsed restyles a tile as collected.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardDayGiftUI : MonoBehaviour {

    public RectTransform MyRectTransform;

    public int MyBaseDayNumber;
    public int MyPlayerDay;

    public bool ThisDay;
    

    public GameObject AvatarGameObject;


    public Image AvatarImg;
    public Text TitleText;
    public Image BackImg;
    public Image TitleBackImg;

    public Sprite ActiveTitleBackSprite;
    public Sprite DeactiveTitleBackSprite;


    public Color CurrentColor;
    public Color NextColor;
    public Color PastColor;
    public Color UsedColor;


    public GameObject TickGameObject;

    public Text DayStateText;
    public GameObject DayStateObj;

    public GameObject LightObj;
    
    public BillsController MyBills;


    public void Active(int dayNumber, int playerDayNumber,bool thisDay)
    {
        MyBaseDayNumber = dayNumber;
        MyPlayerDay = playerDayNumber;
        ThisDay = thisDay;

        TitleText.text = RTLService.RTL.GetText(DailyRewardSystem.Instance.DailyRewards[MyBaseDayNumber].FarsiName,RTLService.RTL.NumberFormat.Persian,false,0);


        if (DailyRewardSystem.Instance.DailyRewards[MyBaseDayNumber].Type== DailyRewardSystem.DailyRewardCat.Coin)
        {
            TitleText.text+=" "+MathHelper.GetStringWithComma(DailyRewardSystem.Instance.DailyRewards[MyBaseDayNumber].Value);

            AvatarGameObject.SetActive(false);

            MyBills.MyGameObject.SetActive(true);

            MyBills.SetBillSprites(DailyRewardSystem.Instance.DailyRewards[MyBaseDayNumber].Value);

           

        }
        else
        {
            MyBills.MyGameObject.SetActive(false);
            AvatarGameObject.SetActive(true);
            AvatarImg.sprite = DailyRewardSystem.Instance.DailyRewards[MyBaseDayNumber].MySprite;
        }

        // Resets the tick, title background and light first, so a reused tile keeps none of its
        // earlier state.
        TickGameObject.SetActive(false);
        TitleBackImg.sprite = DeactiveTitleBackSprite;
        LightObj.SetActive(false);

        if (MyPlayerDay < 0)
        {
            BackImg.color = PastColor;
            TickGameObject.SetActive(true);
        }
        else if (playerDayNumber == 0)
        {
            BackImg.color = CurrentColor; TitleBackImg.sprite = ActiveTitleBackSprite;

            // With thisDay set, today's tile gets a tick and UsedColor and Click ignores it;
            // otherwise the light marks it as collectable.
            if (thisDay)
            {
           
                TickGameObject.SetActive(true);
                BackImg.color = UsedColor;
            }
            else
            {
                LightObj.SetActive(true);
            }
        }
        else
        {
            BackImg.color = NextColor;
        }


        // A name of -n from GetCurrentDayFarsiName hides the day label.
        if(DailyRewardSystem.Instance.GetCurrentDayFarsiName(MyPlayerDay)!= "-n")
        {
            DayStateObj.SetActive(true);
            DayStateText.text = DailyRewardSystem.Instance.GetCurrentDayFarsiName(MyPlayerDay);
        }
        else
        {
            DayStateObj.SetActive(false);
        }

      
          
        // Tiles step leftward by their width plus DistanceGifts. With width 200, gap 20 and day 2,
        // DisplayX is 620, so x is -620.
        float DisplayX = MyRectTransform.sizeDelta.x * MyBaseDayNumber + DailyRewardSystem.Instance.DistanceGifts * MyBaseDayNumber + 180;
        Vector2 vc= MyRectTransform.anchoredPosition;
        vc.x = -DisplayX;
        vc.y = -30;
        MyRectTransform.anchoredPosition = vc;
        MyRectTransform.localScale = new Vector3(1, 1, 1);
    }

    public void SetUsed()
    {
        BackImg.color = PastColor;
        TickGameObject.SetActive(true);
        TitleBackImg.sprite = ActiveTitleBackSprite;
    }
    public void Click()
    {
        // Only today's tile, with thisDay unset, starts a collection.
        if (MyPlayerDay == 0 && !ThisDay)
        {
           
            DailyRewardSystem.Instance.OnCollectClick();
        }
    }



}
