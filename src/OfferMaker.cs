/*
 * A singleton builds a store discount offer. It rotates through the tabs in MyList, persisting the
 * last tab in PlayerData, and picks a random eligible item from that tab. An item is eligible when
 * it is in the store, not purchased, has a non-zero price and is not cash-priced. Cars must also
 * not already be owned by the player. The discount is 5% to 20% in 5% steps. Tabs with no
 * selection case get IdClass 0.
 */
using System;
using UnityEngine;


public class OfferMaker : MonoBehaviour 
{
    /// <summary>
    /// Tab is the store tab, IdClass is an index into that tab's database array, and OfferValue is
    /// the discount as a fraction.
    /// </summary>
    [Serializable]
    public class OfferClass
    {
        public StoreTabs Tab;
        public int IdClass;
        public float OfferValue;
    }

    private static OfferMaker _refrence = null;
    public static OfferMaker Instance
    {
        get
        {
            return _refrence;
        }
    }

    void Awake()
    {
        _refrence = this;
    }

    public StoreTabs[] MyList;

    /// <summary>
    /// The stored index drives the rotation, and MyList must not be empty.
    /// </summary>
    public int _lastOfferTab
    {
        set
        {
            PlayerData.SetInt("LastOfferTab", value);
        }
        get
        {
            return PlayerData.GetInt("LastOfferTab");
        }
    }


    public OfferClass MakeOffer()
    {
        OfferClass outPutClass = new OfferClass();

        // With three tabs, a stored 1 moves to 2 and a stored 2 wraps to 0. Any stored value at or
        // above Length - 1 also wraps to 0.
        if (_lastOfferTab < MyList.Length - 1)
        {
            _lastOfferTab++;
        }else
        {
            _lastOfferTab = 0;
        }

        outPutClass.Tab = MyList[_lastOfferTab];

        int id = 0;
        int scan = 0;

        switch (outPutClass.Tab)
        {
            case StoreTabs.MyCars:
                break;
            case StoreTabs.ShopCar:
                for (int i = 0; i < DataBase.Instance.Car.Length; i++)
                {
                    if (DataBase.Instance.Car[i].AvailableInStore && DataBase.Instance.Car[i].Purchased == false && DataBase.Instance.Car[i].Price != 0 && DataBase.Instance.Car[i].CashPrice == false && !IHaveThisCar(DataBase.Instance.Car[i].MyType))
                    {
                        scan++;
                    }
                }
                Debug.Log(scan);
                // With no eligible car, the offer returns with Tab set but IdClass and OfferValue
                // at 0. A normal offer always has at least 0.05, so the two cases can be told
                // apart.
                if (scan == 0)
                {
                    return outPutClass;
                }
                // The int form of Random.Range excludes its upper bound, so scan becomes a number
                // from 1 to the eligible count. The second pass picks the item at that position
                // among eligible items: with eligible indices 2, 5 and 7 and a scan of 2, id
                // becomes 5. Both passes must use the same filter.
                scan = UnityEngine.Random.Range(1, scan + 1);
                int carsSeen = 0;
                for (int i = 0; i < DataBase.Instance.Car.Length; i++)
                {
                    if (DataBase.Instance.Car[i].AvailableInStore && DataBase.Instance.Car[i].Purchased == false && DataBase.Instance.Car[i].Price != 0 && DataBase.Instance.Car[i].CashPrice == false && !IHaveThisCar(DataBase.Instance.Car[i].MyType))
                    {
                        carsSeen++;
                        if (carsSeen == scan)
                        {
                            id = i;
                        }
                    }
                }
                break;
            case StoreTabs.Driver:
                for (int i = 0; i < DataBase.Instance.Drivers.Length; i++)
                {
                    if (DataBase.Instance.Drivers[i].AvailableInStore && DataBase.Instance.Drivers[i].Purchased == false && DataBase.Instance.Drivers[i].Price != 0 && DataBase.Instance.Drivers[i].CashPrice == false)
                    {
                        scan++;
                    }
                }
                if (scan == 0)
                {
                    return outPutClass;
                }
                // Drivers use the same count-then-pick pattern as cars, without the ownership
                // check, as do the music and horn cases.
                scan = UnityEngine.Random.Range(1, scan + 1);
                int driversSeen = 0;
                for (int i = 0; i < DataBase.Instance.Drivers.Length; i++)
                {
                    if (DataBase.Instance.Drivers[i].AvailableInStore && DataBase.Instance.Drivers[i].Purchased == false && DataBase.Instance.Drivers[i].Price != 0 && DataBase.Instance.Drivers[i].CashPrice == false)
                    {
                        driversSeen++;
                        if (driversSeen == scan)
                        {
                            id = i;
                        }
                    }
                }
                break;
            case StoreTabs.SpecialItems:
                break;
            case StoreTabs.Decorations:
                break;
            case StoreTabs.Musics:
                for (int i = 0; i < DataBase.Instance.Musics.Length; i++)
                {
                    if (DataBase.Instance.Musics[i].AvailableInStore && DataBase.Instance.Musics[i].Purchased == false && DataBase.Instance.Musics[i].Price != 0 && DataBase.Instance.Musics[i].CashPrice == false)
                    {
                        scan++;
                    }
                }
                if (scan == 0)
                {
                    return outPutClass;
                }
                scan = UnityEngine.Random.Range(1, scan + 1);
                int musicsSeen = 0;
                for (int i = 0; i < DataBase.Instance.Musics.Length; i++)
                {
                    if (DataBase.Instance.Musics[i].AvailableInStore && DataBase.Instance.Musics[i].Purchased == false && DataBase.Instance.Musics[i].Price != 0 && DataBase.Instance.Musics[i].CashPrice == false)
                    {
                        musicsSeen++;
                        if (musicsSeen == scan)
                        {
                            id = i;
                        }
                    }
                }
                break;
            case StoreTabs.Horns:
                for (int i = 0; i < DataBase.Instance.Horns.Length; i++)
                {
                    if (DataBase.Instance.Horns[i].AvailableInStore && DataBase.Instance.Horns[i].Purchased == false && DataBase.Instance.Horns[i].Price != 0 && DataBase.Instance.Horns[i].CashPrice == false)
                    {
                        scan++;
                    }
                }
                if (scan == 0)
                {
                    return outPutClass;
                }
                scan = UnityEngine.Random.Range(1, scan + 1);
                int hornsSeen = 0;
                for (int i = 0; i < DataBase.Instance.Horns.Length; i++)
                {
                    if (DataBase.Instance.Horns[i].AvailableInStore && DataBase.Instance.Horns[i].Purchased == false && DataBase.Instance.Horns[i].Price != 0 && DataBase.Instance.Horns[i].CashPrice == false)
                    {
                        hornsSeen++;
                        if (hornsSeen == scan)
                        {
                            id = i;
                        }
                    }
                }
                break;
            default:
                break;
        }

        outPutClass.IdClass = id;

        // Range(1, 5) yields 1 to 4. Multiplied by 5 that gives 5 to 20, so OfferValue ranges from
        // 0.05 to 0.20.
        int offValue = UnityEngine.Random.Range(1, 5);
        offValue = offValue * 5;
        float off = (((float)offValue) / 100);

        outPutClass.OfferValue = off;

        return outPutClass;
    }




	/// <summary>
	/// Does a linear search of the player's cars and returns true on the first car with a matching
	/// type.
	/// </summary>
	public bool IHaveThisCar(CarType c)
    {
        for (int i = 0; i < PlayerInformation.Instance.PlayerCar.Count;i++)
        {
            if (PlayerInformation.Instance.PlayerCar[i].MyType == c)
            {
                return true;
            }
        }
        return false;
    }
}
