/*
 * Repair panel shown during a match for the current car. It shows the car's oil, pile, tire and
 * brake-pad values as bars and the body health as text. A repair button is disabled once its value
 * is full. Pressing a button opens RepairPageUI for that consumable or loads the store scene.
 * Whenever RepairPageUI refreshes or any of the four egg buttons repairs, CarControler is
 * re-initialised.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayRepairPage : MonoBehaviour
{

	public Animator MyAnimator;
	public Image RepairManAvatar;
	/// <summary>
	/// The order 0 oil, 1 pile, 2 tire, 3 brake pad is shared by Bars, RepairsButtons and the cases
	/// of Repair. RepairsButtons needs a fifth entry, index 4, for body health.
	/// </summary>
	public UIBarScript[] Bars;
	public Button[] RepairsButtons;
	public Text HealthBodyText;
	public EasterEggConsumableRepairButton OilEgg;
	public EasterEggConsumableRepairButton PileEgg;
	public EasterEggConsumableRepairButton TireEgg;
	public EasterEggConsumableRepairButton BreakePadEgg;
	/// <summary>
	/// Every handler added here is removed in OnDisable. Re-enabling therefore never subscribes
	/// twice. RepairPageUI.Instance must already exist when this object is enabled.
	/// </summary>
	void OnEnable()
	{
		RepairPageUI.Instance.OnRefresh += Instance_OnRefresh;
		OilEgg.OnRepair += OilEgg_OnRepair;
		PileEgg.OnRepair += OilEgg_OnRepair;
		TireEgg.OnRepair += OilEgg_OnRepair;
		BreakePadEgg.OnRepair += OilEgg_OnRepair;
	}

	/// <summary>
	/// Shared by all four egg buttons. The consumable type passed in is ignored, and every repair
	/// re-initialises the car the same way.
	/// </summary>
	void OilEgg_OnRepair (Consumables obj)
	{
		CarControler.Instance.AgainInit();
	}


	void OnDisable()
	{
		RepairPageUI.Instance.OnRefresh -= Instance_OnRefresh;
		OilEgg.OnRepair -= OilEgg_OnRepair;
		PileEgg.OnRepair -= OilEgg_OnRepair;
		TireEgg.OnRepair -= OilEgg_OnRepair;
		BreakePadEgg.OnRepair -= OilEgg_OnRepair;
	}

	void Instance_OnRefresh ()
	{
		CarControler.Instance.AgainInit();
	}

	/// <summary>
	/// A plain method, not Unity's OnEnable. It refreshes the panel from MainManager's current
	/// match car. Each button is disabled only when its value equals exactly 100: an OilValue of
	/// 100 turns the oil button off, and 99.9 leaves it on.
	/// </summary>
	void Enable()
	{
		RepairManAvatar.sprite = DataBase.Instance.MyRepairMans[DataBase.Instance.CurrentRepairMan].Avatar;
		Bars[0].SetValue(MainManager.Instance.CurrentMacth.Car.OilValue);
		Bars[1].SetValue(MainManager.Instance.CurrentMacth.Car.PileValue);
		Bars[2].SetValue(MainManager.Instance.CurrentMacth.Car.TireValue);
		Bars[3].SetValue(MainManager.Instance.CurrentMacth.Car.BreakePadValue);
		if (MainManager.Instance.CurrentMacth.Car.OilValue == 100)
		{
			RepairsButtons[0].interactable = false;
		}
		else
		{
			RepairsButtons[0].interactable = true;
		}
		if (MainManager.Instance.CurrentMacth.Car.PileValue == 100)
		{
			RepairsButtons[1].interactable = false;
		}
		else
		{
			RepairsButtons[1].interactable = true;
		}
		if (MainManager.Instance.CurrentMacth.Car.TireValue == 100)
		{
			RepairsButtons[2].interactable = false;
		}
		else
		{
			RepairsButtons[2].interactable = true;
		}
		if (MainManager.Instance.CurrentMacth.Car.BreakePadValue == 100)
		{
			RepairsButtons[3].interactable = false;
		}
		else
		{
			RepairsButtons[3].interactable = true;
		}
		if (MainManager.Instance.CurrentMacth.Car.Health == 100)
		{
			RepairsButtons[4].interactable = false;
		}
		else
		{
			RepairsButtons[4].interactable = true;
		}
		// Any other state leaves the previous text in place.
		switch (MainManager.Instance.CurrentMacth.Car.CarHealthState)
		{
		case HealthState.Normal:
			HealthBodyText.text = "ﻢﻟﺎﺳ";
			break;
		case HealthState.HalfRuined:
			HealthBodyText.text = "ﯽﻓﺩﺎﺼﺗ";
			break;
		case HealthState.Ruined:
			HealthBodyText.text = "ﯽﻗﺍﺭﻭﺍ";
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Both branches drive the animator's "Show" bool, but only showing refreshes the panel
	/// contents.
	/// </summary>
	public void Show(bool show)
	{
		if (show)
		{
			MyAnimator.SetBool("Show", true);
			Enable();
		}
		else
		{
			MyAnimator.SetBool("Show", false);
		}
	}

	public void O()
	{

	}
	/// <summary>
	/// Cases 0 to 3 open the repair UI with the matching consumable and the count PlayerInformation
	/// gives for the current car's name. Case 4 loads the store scene.
	/// </summary>
	public void Repair(int n)
	{
		float val = 0;
		switch (n)
		{
		case 0:
			RepairPageUI.Instance.Active(Consumables.Oil,PlayerInformation.Instance.NumberOfThisCar(MainManager.Instance.CurrentMacth.Car.Name));
			break;
		case 1:
			RepairPageUI.Instance.Active(Consumables.Pile,PlayerInformation.Instance.NumberOfThisCar(MainManager.Instance.CurrentMacth.Car.Name));
			break;
		case 2:
			RepairPageUI.Instance.Active(Consumables.Tire,PlayerInformation.Instance.NumberOfThisCar(MainManager.Instance.CurrentMacth.Car.Name));
			break;
		case 3:
			RepairPageUI.Instance.Active(Consumables.BreakePad,PlayerInformation.Instance.NumberOfThisCar(MainManager.Instance.CurrentMacth.Car.Name));
			break;
		case 4:
			SceneLoader.Instance.Load(Scenes.Store);
			break;
		default:
			break;
		}
		// Runs for every n, including 4 and unknown values, so the panel reflects any change the
		// call made.
		Enable();
	}

}
