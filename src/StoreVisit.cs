/*
 * Shows a second-hand car for inspection before a coin purchase. Init spawns the car model, fills
 * the wear bars, price and body-state labels, and builds the mechanic's advice. It does this by
 * picking random lines from NecessaryInfo for each worn part and for the overall average. Purchase
 * spends coins, records the car as owned and sold, then calls Close and opens the new car in the
 * player's car tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreVisit : MonoBehaviour {

    
    /// <summary>
    /// Owner panel; Close asks it to hide this view.
    /// </summary>
    public StoreCarShop MyStoreCarShop;
    public Transform MyCylandrTransform;
    public GameObject CarGameObject;

    public Text BodyText;
    
    public Text PriceText;
    public Text AdviseRepairMan;

    /// <summary>
    /// Bar order: 0 pile, 1 oil, 2 tire, 3 brake pad.
    /// </summary>
    public UIBarScript[] ConsumerBars;

    /// <summary>
    /// Index into DataBase.SecondHandCars, used by Purchase.
    /// </summary>
    public int Id;
    public float Price;


	/// <summary>
	/// The car model is parented under MyCylandrTransform at its local origin.
	/// </summary>
	public void Init(DataBase.CarItem c , int id){
        CarGameObject = Instantiate(c.GetUsablePrefab()) as GameObject;
        CarGameObject.transform.parent = MyCylandrTransform;
        CarGameObject.transform.localPosition = new Vector3(0, 0, 0);

        ConsumerBars[0].SetValue(c.PileValue);
        ConsumerBars[1].SetValue(c.OilValue);
        ConsumerBars[2].SetValue(c.TireValue);
        ConsumerBars[3].SetValue(c.BreakePadValue);

        Id = id;
        Price = c.Price;
        PriceText.text = "ﻪﻜﺳ "+Price.ToString();

        switch (c.CarHealthState)
        {
            case HealthState.Normal: BodyText.text = "ﻢﻟﺎﺳ"; break;
            case HealthState.HalfRuined: BodyText.text = "ﯽﻓﺩﺎﺼﺗ"; break;
            case HealthState.Ruined: BodyText.text = "ﯽﻗﺍﺭﻭﺍ"; break;
            default: break;
        }

        #region RepairText
        // Starts as null; C# concatenation treats null as empty, so the first += simply takes the
        // picked line.
        string RepairText=null;

        // For each wear value, below 33 adds a random low line and from 33 up to 66 adds
        // a medium line; other values add nothing.
        if (c.PileValue < 33)
            RepairText += NecessaryInfo.Instance.PileLowAR[Random.Range(0, NecessaryInfo.Instance.PileLowAR.Length)];
        else if (c.PileValue < 66 && c.PileValue >= 33)        
            RepairText += NecessaryInfo.Instance.PileMediumAR[Random.Range(0, NecessaryInfo.Instance.PileMediumAR.Length)];
        
        if (c.OilValue < 33)
            RepairText += NecessaryInfo.Instance.OilLowAR[Random.Range(0, NecessaryInfo.Instance.OilLowAR.Length)];
        else if (c.OilValue < 66 && c.OilValue >= 33)
            RepairText += NecessaryInfo.Instance.OilMediumAR[Random.Range(0, NecessaryInfo.Instance.OilMediumAR.Length)];
        
        if (c.TireValue < 33)
            RepairText += NecessaryInfo.Instance.TireLowAR[Random.Range(0, NecessaryInfo.Instance.TireLowAR.Length)];
        else if (c.TireValue < 66 && c.TireValue >= 33)
            RepairText += NecessaryInfo.Instance.TireMediumAR[Random.Range(0, NecessaryInfo.Instance.TireMediumAR.Length)];        
        
        if (c.BreakePadValue < 33)        
            RepairText += NecessaryInfo.Instance.BreakePadLowAR[Random.Range(0, NecessaryInfo.Instance.BreakePadLowAR.Length)];
        else if (c.BreakePadValue < 66 && c.BreakePadValue >= 33)        
            RepairText += NecessaryInfo.Instance.BreakePadMediumAR[Random.Range(0, NecessaryInfo.Instance.BreakePadMediumAR.Length)];

        if (c.CarHealthState==HealthState.Ruined)
            RepairText += NecessaryInfo.Instance.BodyLowAR[Random.Range(0, NecessaryInfo.Instance.BodyLowAR.Length)];
        else if (c.CarHealthState == HealthState.HalfRuined)
            RepairText += NecessaryInfo.Instance.BodyMediumAR[Random.Range(0, NecessaryInfo.Instance.BodyMediumAR.Length)];


        // Averages the four wear values with Health. Example: 20, 40, 60, 80 and 100 give 60,
        // which picks a medium line.
        float TotalValue = (c.PileValue + c.OilValue + c.BreakePadValue + c.TireValue + c.Health)/5;
        if (TotalValue < 33)
            RepairText += NecessaryInfo.Instance.AllConsumerLowAR[Random.Range(0, NecessaryInfo.Instance.AllConsumerLowAR.Length)];
        else if (TotalValue < 66 && TotalValue >= 33)
            RepairText += NecessaryInfo.Instance.AllConsumerMediumAR[Random.Range(0, NecessaryInfo.Instance.AllConsumerMediumAR.Length)];
        else
            RepairText += NecessaryInfo.Instance.AllConsumerHighAR[Random.Range(0, NecessaryInfo.Instance.AllConsumerHighAR.Length)];

        
        // Converts the advice for right-to-left display, with digits in Hindi form.
        AdviseRepairMan.text = RTLService.RTL.GetText(RepairText , RTLService.RTL.NumberFormat.Hindi);
        #endregion
    }

    /// <summary>
    /// Destroys the spawned model before hiding, so reopening through Init does not stack models.
    /// </summary>
    public void Close()
    {
        Destroy(CarGameObject);
        MyStoreCarShop.HideVisitSystem();
    }

    public void Purchase()
    {
            // Example: 200 coins and a price of 120.4 give 79.6 ≥ 0, so the purchase goes through
            // and 120 is deducted, leaving 80.
            if ((int)MainManager.Instance.Coin-Price>=0)
            {
                MainManager.Instance.Coin -= Mathf.RoundToInt(Price);
                PlayerInformation.Instance.AddSecondHandCar(Id);
                DataBase.Instance.SecondHandCars[Id].SecondHandCarSold = true;
                ShowThingsSystem.Instance.Active(DataBase.Instance.SecondHandCars[Id].DefultSprite, DataBase.Instance.SecondHandCars[Id].FarsiName);
                Close();
                // Opens the car tab at the last index of PlayerCar.
                StoreScene.Instance.ShowTabMyCarItemCar(PlayerInformation.Instance.PlayerCar.Count - 1);
            }
            else
                SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.NotEnoughCoin, "" , "" , null);
    }
}
