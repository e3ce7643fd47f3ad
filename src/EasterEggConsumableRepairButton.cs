/*
 * A button that spends one stored easter-egg consumable of MyType to set the matching wear value
 * of the player's current car to 100. Check hides the button when none of that type are left, and
 * otherwise sets its sprite by the type's integer value. The current car is found per scene: the
 * selection panel in the menu, a name match against the match's car on the map, or the car shown
 * in the store tab. After a repair it consumes one item, rechecks, shows a message and raises
 * OnRepair.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class EasterEggConsumableRepairButton : MonoBehaviour
{
    public event Action<Consumables> OnRepair;
    public Consumables MyType;
    public GameObject MyGameObject;
    public RectTransform MyRectTransform;
    public Image MyEggImage;
    public Sprite[] Sprites;
    void OnEnable()
    {
        Check();
    }
    public void Check()
    {
        // Sprites is indexed by (int)MyType, so it needs an entry for each consumable value.
        if (PlayerInformation.Instance.GetEasterEggConsumbaleNumber(MyType) > 0)
        {
            MyEggImage.sprite = Sprites[(int)MyType];

        }
        else
        {
            MyGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns -1 when no car can be found, as in the loader scene or when no owned car matches the
    /// match's car by name.
    /// </summary>
    public int GetCurrentCarNumber()
    {
        int answer = -1;
        switch (SceneLoader.Instance.CurrentScene)
        {
            case Scenes.Loader:
                break;
            case Scenes.Menu:
                return MenuScene.Instance.SelectCarPanelScript._SelectedCarNumeber;
            case Scenes.Map:
                for (int i = 0; i < PlayerInformation.Instance.PlayerCar.Count; i++)
                {
                    if (PlayerInformation.Instance.PlayerCar[i].Name == MainManager.Instance.CurrentMacth.Car.Name)
                    {
                        return i;
                    }
                }
                break;
            case Scenes.Store:
                return StoreScene.Instance.CurrentStoreTabClass.GetComponent<StoreTabMyCars>().CurrentShowedCarNumber;
            default:
                break;
        }
        return answer;
    }

    /// <summary>
    /// answerName stays empty when no current car is found or MyType is none of the four repairable
    /// types; in that case nothing is consumed and no message is shown.
    /// </summary>
    public void OnRepairClick()
    {
        string answerName = string.Empty;
        switch (MyType)
        {
            case Consumables.Pile:
                if (GetCurrentCarNumber() != -1)
                {
                    answerName = "ﻊﻤﺷ";
                    PlayerInformation.Instance.PlayerCar[GetCurrentCarNumber()].PileValue = 100;
                }
                break;
            case Consumables.Tire:
                if (GetCurrentCarNumber() != -1)
                {
                    answerName = "ﻚﯿﺘﺳﻻ";
                    PlayerInformation.Instance.PlayerCar[GetCurrentCarNumber()].TireValue = 100;
                }
                break;
            case Consumables.Oil:
                if (GetCurrentCarNumber() != -1)
                {
                    answerName = "ﻦﻏﻭﺭ";
                    PlayerInformation.Instance.PlayerCar[GetCurrentCarNumber()].OilValue = 100;
                }
                break;
            case Consumables.BreakePad:
                if (GetCurrentCarNumber() != -1)
                {
                    answerName = "ﺖﻨﻟ";
                    PlayerInformation.Instance.PlayerCar[GetCurrentCarNumber()].BreakePadValue = 100;
                }
                break;
            default:
                break;
        }
        if (string.IsNullOrEmpty(answerName))
        {
            return;
        }
        // Consumes only after a successful repair; Check then hides the button if this was the
        // last item.
        PlayerInformation.Instance.UseEasterEggConsumbaleNumber(MyType, 1);
        Check();
        SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.CustomMessage, ".ﺪﺷ ﺮﯿﻤﻌﺗ ﻩﺰﯾﺎﺟ ﺎﺑ ﺎﻤﺷ ﻦﯿﺷﺎﻣ "+answerName);

        if (OnRepair != null)
        {
            OnRepair(MyType);
        }
    }
}
