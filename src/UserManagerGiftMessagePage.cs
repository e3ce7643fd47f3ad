/*
 * Shows a notice for a friend gift chosen by index and lets the player view the sending user or
 * claim the reward. Active stores a 1-based number that ShowUser and GetGift both read, so Active
 * must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserManagerGiftMessagePage:MonoBehaviour
{
    public GameObject MyGameObject;

    public UserManagerPlayerDetailPage UMPDP;

    public Text DescriptionText;

    private int number;

    public void Active(int nGift)
    {
        MyGameObject.SetActive(true);

        DescriptionText.text = MathHelper.BreakIntoLines(".ﺪﯾﺍ ﻩﺪﺷ «" + DataBase.Instance.FriendsGift[nGift].Name + "» ﻩﺰﯾﺎﺟ ﻩﺪﻧﺮﺑ ﺎﻤﺷ ﻭ ﻩﺪﺷ ﻪﺘﻓﺮﮔ ﺮﮕﯾﺩ ﻥﺍﺮﺑﺭﺎﻛ ﺯﺍ ﯽﻜﯾ ﻂﺳﻮﺗ ﺎﻤﺷ ﻦﻔﻠﺗ ﻩﺭﺎﻤﺷ", 40);

        // Made 1-based to match the numbered user-data keys and the switch cases in GetGift; the
        // DataBase lookups subtract 1 again.
        number = nGift + 1;
    }

    public void ShowUser()
    {
        Debug.Log("Friendrequest"+number.ToString());
        UserManager.Instance.ShowUserInformation(UserManager.Instance.PlayFabUserDataReult.Data["Friendrequest" + number.ToString()].Value);
    }

    public void GetGift()
    {
        ShowThingsSystem.Instance.Active(DataBase.Instance.FriendsGift[number-1].Sprite, DataBase.Instance.FriendsGift[number-1].Name);
        // Each gift state is set to 2 when claimed, and the reward is granted only if it was not
        // already 2. A repeat claim therefore shows the item and saves, but grants nothing.
        switch (number)
        {
            case 1:

                if(UserManager.Instance.Gift1State!=2)
                {
                    UserManager.Instance.Gift1State = 2;
                    MainManager.Instance.Coin += 4000;
                }

                break;

            case 2:
                if (UserManager.Instance.Gift2State != 2)
                {
                    UserManager.Instance.Gift2State = 2;
                    MainManager.Instance.Coin += 15000;
                }

                    break;

            case 3:

                if (UserManager.Instance.Gift3State != 2)
                {
                    UserManager.Instance.Gift3State = 2;
                    PlayerInformation.Instance.AddCar(CarType.Nissan);
                }

                    break;

            default:
                break;
        }

        UserManager.Instance.SaveUserData();
        Close();
        UMPDP.Refresh();
    }

    public void Close()
    {
        MyGameObject.SetActive(false);
    }

  
}
