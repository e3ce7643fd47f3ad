/*
 * The repairmen page for one consumable of one owned car, opened from the menu's car panel and
 * the game's repair page. Active lists the repairmen (RapirmanKadr rows priced for the part);
 * a row's buy pays the part's price times the repairman's price in coins, sets the part to 100,
 * records the repairman, counts the fix for the quests and raises OnRefresh.
 */
using System;
using UnityEngine;

public class RepairPageUI : MonoBehaviour
{
    public static RepairPageUI Instance;

    public event Action OnRefresh;

    public GameObject MyGameObject;
    public Transform TamikarParentT;
    public RectTransform TamirkarParent;
    public GameObject TamirkarPrefabUi;

    /// <summary>
    /// Starts empty so Close can run before any Active; Close resets it to empty after destroying
    /// the rows.
    /// </summary>
    public RapirmanKadr[] myRK = new RapirmanKadr[0];

    private Consumables _consumable;
    private int _carIndex;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The content height leaves 155 units per repairman plus 50, and each row is 150 high. For
    /// example, 4 repairmen give 4*155+50 = 670. Resetting anchoredPosition scrolls the list back
    /// to the top.
    /// </summary>
    public void Active(Consumables consumable, int carIndex)
    {
        _consumable = consumable;
        _carIndex = carIndex;

        myRK = new RapirmanKadr[DataBase.Instance.MyRepairMans.Length];
        TamirkarParent.sizeDelta = new Vector2(0, DataBase.Instance.MyRepairMans.Length * 155 + 50);
        TamirkarParent.anchoredPosition = new Vector2(0, 0);
        for (int i = 0; i < DataBase.Instance.MyRepairMans.Length; i++)
        {
            myRK[i] = Instantiate(TamirkarPrefabUi).GetComponent<RapirmanKadr>();
            // Setting Transform.parent keeps the world transform, so the local scale is reset to 1
            // afterwards to undo the parent's scaling.
            myRK[i].MyTransform.parent = TamikarParentT;
            myRK[i].MyTransform.localScale = new Vector3(1f, 1f, 1f);
            myRK[i].MyTransform.sizeDelta = new Vector2(0f, 150);
            myRK[i].Init(consumable, i, DataBase.Instance.MyRepairMans[i].Name, DataBase.Instance.MyRepairMans[i].Price,
                DataBase.Instance.MyRepairMans[i].Ratio, DataBase.Instance.MyRepairMans[i].Avatar);
            // Only the last row hides its separator line.
            if (i == DataBase.Instance.MyRepairMans.Length - 1)
            {
                myRK[i].MyLine.SetActive(false);
            }
            // Row i is built from MyRepairMans[i], so the index Repair receives addresses the same
            // repairman.
            myRK[i].OnClickBuy += Repair;
        }

        MyGameObject.SetActive(true);
    }

    /// <summary>
    /// The price is the part's base price times the repairman's Price. For example, a TirePrice of
    /// 200 with a Price of 1.5 gives 300.
    /// </summary>
    public void Repair(int repairMan)
    {
        float price = 0;
        // Any Consumables value not listed here leaves price at 0, and the second switch below
        // changes no part.
        switch (_consumable)
        {
            case Consumables.Pile:
                price = NecessaryInfo.Instance.PilePrice;
                break;
            case Consumables.Tire:
                price = NecessaryInfo.Instance.TirePrice;
                break;
            case Consumables.Oil:
                price = NecessaryInfo.Instance.OilPrice;
                break;
            case Consumables.BreakePad:
                price = NecessaryInfo.Instance.BreakePadPrice;
                break;
        }
        price *= DataBase.Instance.MyRepairMans[repairMan].Price;

        // The check compares the unrounded float price, while the deduction below rounds it. For
        // example, a price of 299.5 with 299 coins is refused here, even though the rounded charge
        // would be 300.
        if ((int)MainManager.Instance.Coin - price < 0)
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.NotEnoughCoin);
            return;
        }

        MainManager.Instance.Coin -= Mathf.RoundToInt(price);
        DataBase.Instance.CurrentRepairMan = repairMan;

        // CarItem is a reference type, so these writes change the car held in PlayerCar at
        // _carIndex.
        DataBase.CarItem car = PlayerInformation.Instance.PlayerCar[_carIndex];
        switch (_consumable)
        {
            case Consumables.Pile:
                car.PileValue = 100;
                car.PileRepairMan = repairMan;
                break;
            case Consumables.Tire:
                car.TireValue = 100;
                car.TireRepairMan = repairMan;
                break;
            case Consumables.Oil:
                car.OilValue = 100;
                car.OilRepairMan = repairMan;
                break;
            case Consumables.BreakePad:
                car.BreakePadValue = 100;
                car.BreakePadRepairMan = repairMan;
                break;
        }
        QuestManager.Instance.Fixed(_consumable);

        // Close destroys the rows before OnRefresh fires, so listeners see the page already closed
        // and the car already updated.
        Close();

        if (OnRefresh != null)
            OnRefresh();
    }

    public void Close()
    {
        for (int i = 0; i < myRK.Length; i++)
        {
            Destroy(myRK[i].gameObject);
        }
        myRK = new RapirmanKadr[0];
        MyGameObject.SetActive(false);
    }
}
