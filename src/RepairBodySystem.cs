/*
 * Body repair of a car. RepairThisCar asks the player (WantToReapirBody, showing the price) or
 * says the coins are short; Accept pays the price, marks the car Repairing and starts its timer
 * (RepairingBodySetTime, NecessaryInfo.RepairingTime seconds). Check frees the cars whose time is
 * over; EndRepaired (also used when the player pays to end it early) gives the car a whole body.
 */
using System;
using UnityEngine;

public class RepairBodySystem : MonoBehaviour
{
    public static RepairBodySystem Instance;

    public event Action OnRepairStart;

    public DataBase.CarItem CurrentCar;

    void Awake()
    {
        Instance = this;
    }

    public void Check()
    {
        for (int i = 0; i < PlayerInformation.Instance.PlayerCar.Count; i++)
        {
            if (PlayerInformation.Instance.PlayerCar[i].CurrentAvailblity == DataBase.CarAvailblity.Repairing
                && PlayerInformation.Instance.TimeToBodyRepair(i) == 0)
            {
                EndRepaired(PlayerInformation.Instance.PlayerCar[i]);
            }
        }
    }

    public void RepairThisCar(DataBase.CarItem car)
    {
        CurrentCar = car;
        if ((int)MainManager.Instance.Coin - CurrentCar.RepairBodyPrice() >= 0)
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.WantToReapirBody);
        }
        else
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.NotEnoughCoin);
        }
    }

    public void Accept()
    {
        MainManager.Instance.Coin -= CurrentCar.RepairBodyPrice();
        CurrentCar.RepairingBodySetTime = PlayerInformation.Instance.ConvertToSecond(DateTime.Now.Ticks);
        CurrentCar.CurrentAvailblity = DataBase.CarAvailblity.Repairing;
        CurrentCar = null;

        if (OnRepairStart != null)
            OnRepairStart();
    }

    public void Close()
    {
        CurrentCar = null;
    }

    public void EndRepaired(DataBase.CarItem car)
    {
        car.Health = 100;
        car.CurrentAvailblity = DataBase.CarAvailblity.Usable;
    }
}
