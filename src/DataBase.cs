/*
 * Holds the game's configured catalogue of cars, drivers, clothes, music, horns, decorations,
 * special items, coin packs, customers and passengers, and exposes it through a static Instance
 * that Awake sets. Per-player state for these items, such as purchase flags, prices, health,
 * consumable levels and selections, lives in PlayerData or PlayerPrefs under keys built from each
 * item's Name rather than in the fields, so items sharing a Name share saved state. At Start it
 * decides whether the daily second-hand cars must be regenerated and reloads the saved set.
 * MakeSecondCars clones car templates, renames them so their saved state is kept apart, randomizes
 * wear and derives a price. Context-menu methods export, total or adjust the configured data in
 * the editor.
 */
using System.IO;
using UnityEngine;

public class DataBase : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake and read through Instance; it stays null until some DataBase has run
    /// Awake.
    /// </summary>
    private static DataBase _refrence = null;

    /// <summary>
    /// CurrentAvailblity stores this enum as its int value, so the 0 fallback used when nothing is
    /// saved reads as Usable.
    /// </summary>
    public enum CarAvailblity
    {
        Usable, IsAdvertised, SabteNamI, Repairing
    }

    /// <summary>
    /// Base for every buyable entry: inspector data plus a saved price and purchase flag, both
    /// keyed by Name.
    /// </summary>
    [System.Serializable]
    public class StoreItem
    {
        [Header("General")]
        public string Name;
        public string FarsiName;
        [Multiline]
        public string Description;
        public Sprite DefultSprite;

        [Header("Purchase")]
        public bool CashPrice;
        public string InAppPurchaseId;
        public int Price = 0;
        public bool AvailableInStore;

        [Header("Offer")]
        public string[] OfferTitle;
        [Multiline]
        public string[] OfferDescription;
        public Sprite OfferSprite;

        [Header("secondhand")]
        public string[] SecondHandTitle;
        [Multiline]
        public string[] SecondHandDescription;
        public Sprite SecondHandSprite;

        /// <summary>
        /// Stores Price under Name + "-Price". LoadPrice reads it back with a 0 fallback and
        /// overwrites whatever Price the inspector held, which is how generated second-hand prices
        /// survive a restart.
        /// </summary>
        public void SavePrice()
        {
            PlayerData.SetInt(Name + "-Price", Price);
        }

        public void LoadPrice()
        {
            Price = PlayerData.GetInt(Name + "-Price", 0);
        }
        /// <summary>
        /// Saved as 1 or 0 under Name + "-Purchase"; any stored value other than 1 reads as false.
        /// </summary>
        public bool Purchased
        {
            get
            {
                if (PlayerData.GetInt(Name + "-Purchase", 0) == 1)
                    return true;
                else
                    return false;
            }

            set
            {
                if (value)
                    PlayerData.SetInt(Name + "-Purchase", 1);
                else
                    PlayerData.SetInt(Name + "-Purchase", 0);
            }
        }

    }

    /// <summary>
    /// Implements ICloneable so second-hand cars can start as copies of a template. Every property
    /// below reads or writes saved data keyed by Name, so a copy shares the template's wear and
    /// price until its Name is changed.
    /// </summary>
    [System.Serializable]
    public class CarItem : StoreItem, System.ICloneable
    {
        [Header("Type")]
        public CarType MyType;
        public int TypeNumber = 0;


        [Header("Technical")]
        public float MaxSpeed;
        public float MinSpeed;
        public float AccelerationTime;
        public float BrakeTime;
        public float BackToNormalTime;
        public float BodyStrong;
        public AnimationCurve TurningOffCurve;

        [Header("Consumable Custome")]
        public float EngineDuringUse;
        public float EngineStepDown;
        public float BreakeaPadDuringUse;

        [Header("Prefabs")]
        public GameObject NormalPrefab;
        public GameObject HalfRuinedPrefab;
        public GameObject RuinedPrefab;
        public GameObject Menu3DPrefab;
        public GameObject Menu2DPrefab;
        public GameObject Store3DPrefab;

        public int ClassNumber = 0;

        [Header("Passenger")]
        [Range(0, 5)]
        public float RatioCarForPassenger = 1;

        /// <summary>
        /// These are the fallbacks returned by OilValue, BreakePadValue, TireValue and PileValue
        /// while no level has been saved for this Name.
        /// </summary>
        [Header("Consumable")]
        public int DefaultOil = 100;
        public int DefaultBreakePad = 100;
        public int DefaultTire = 100;
        public int DefaultPile = 100;

        public float OilPriceRatio = 1;
        public float BreakePadPriceRatio = 1;
        public float TirePriceRatio = 1;
        public float PilePriceRatio = 1;

        /// <summary>
        /// Its key is Name + "CurrentAvailblity" with no hyphen, unlike the other per-car keys.
        /// </summary>
        public CarAvailblity CurrentAvailblity
        {
            set
            {
                PlayerData.SetInt(Name + "CurrentAvailblity", (int)value);
            }
            get
            {
                return (CarAvailblity)PlayerData.GetInt(Name + "CurrentAvailblity", 0);
            }
        }

        /// <summary>
        /// The bands use strict comparisons. Health 71 gives Normal, 70 gives HalfRuined, 41 gives
        /// HalfRuined, and 40 or below gives Ruined.
        /// </summary>
        public HealthState CarHealthState
        {
            get
            {
                if (Health > 70f)
                    return HealthState.Normal;
                else if (Health > 40f)
                    return HealthState.HalfRuined;
                else
                    return HealthState.Ruined;
            }
        }

        /// <summary>
        /// The long is split across two int keys as value / 10000 and value % 10000. For
        /// 1234567890123 that stores 123456789 and 123, and the getter rebuilds 123456789 * 10000 +
        /// 123. It only round-trips while value / 10000 fits in an int.
        /// </summary>
        public long RepairingBodySetTime
        {
            get
            {
                return PlayerData.GetInt(Name + "-RepairingBodySetTime1", 0) * 10000L + PlayerData.GetInt(Name + "-RepairingBodySetTime2", 0);
            }

            set
            {
                PlayerData.SetInt(Name + "-RepairingBodySetTime1", (int)(value / 10000L));
                PlayerData.SetInt(Name + "-RepairingBodySetTime2", (int)(value % 10000L));
            }
        }

        /// <summary>
        /// Falls back to 100, so a car with no saved health reads as Normal.
        /// </summary>
        public float Health
        {
            set
            {
                PlayerData.SetFloat(Name + "-Health", value);
            }
            get
            {
                return PlayerData.GetFloat(Name + "-Health", 100f);
            }
        }

        public float OilValue
        {
            set
            {
                PlayerData.SetFloat(Name + "-OilValue", value);
            }
            get
            {
                return PlayerData.GetFloat(Name + "-OilValue", DefaultOil);
            }
        }

        /// <summary>
        /// Each RepairMan getter goes through GetRepairMan, so the first read picks and saves a
        /// random repairman. The setter replaces that choice.
        /// </summary>
        public int OilRepairMan
        {
            set
            {
                PlayerData.SetInt(Name + "-OilRepairMan", value);
            }
            get
            {
                return GetRepairMan(Name + "-OilRepairMan");
            }
        }

        /// <summary>
        /// Uses -1 as the "never assigned" fallback. The first read picks an index in [0,
        /// MyRepairMans.Length) and saves it, so later reads return the same repairman. It needs
        /// DataBase.Instance, so Awake must have run first.
        /// </summary>
        private int GetRepairMan(string key)
        {
            int value = PlayerData.GetInt(key, -1);
            if (value < 0)
            {
                value = Random.Range(0, DataBase.Instance.MyRepairMans.Length);
                PlayerData.SetInt(key, value);
            }
            return value;
        }

        public float BreakePadValue
        {
            set
            {
                PlayerData.SetFloat(Name + "-BreakePadValue", value);
            }
            get
            {
                return PlayerData.GetFloat(Name + "-BreakePadValue", DefaultBreakePad);
            }
        }

        public int BreakePadRepairMan
        {
            set
            {
                PlayerData.SetInt(Name + "-BreakePadRepairMan", value);
            }
            get
            {
                return GetRepairMan(Name + "-BreakePadRepairMan");
            }
        }

        public float TireValue
        {
            set
            {
                PlayerData.SetFloat(Name + "-TireValue", value);
            }
            get
            {
                return PlayerData.GetFloat(Name + "-TireValue", DefaultTire);
            }
        }

        public int TireRepairMan
        {
            set
            {
                PlayerData.SetInt(Name + "-TireRepairMan", value);
            }
            get
            {
                return GetRepairMan(Name + "-TireRepairMan");
            }
        }


        public float PileValue
        {
            set
            {
                PlayerData.SetFloat(Name + "-PileValue", value);
            }
            get
            {
                return PlayerData.GetFloat(Name + "-PileValue", DefaultPile);
            }
        }

        /// <summary>
        /// Always writes 100, whatever DefaultPile is set to.
        /// </summary>
        public void ResetPileValue()
        {
            PlayerData.SetFloat(Name + "-PileValue", 100);
        }

        public int PileRepairMan
        {
            set
            {
                PlayerData.SetInt(Name + "-PileRepairMan", value);
            }
            get
            {
                return GetRepairMan(Name + "-PileRepairMan");
            }
        }

        /// <summary>
        /// Saved as 1 or 0; SecondHandCarSold, SecondHandCarVisit and DontCanUse follow the same
        /// pattern under their own keys.
        /// </summary>
        public bool IsAdvertised
        {
            get
            {
                if (PlayerData.GetInt(Name + "-IsAdvertised", 0) == 1)
                    return true;
                else
                    return false;
            }

            set
            {
                if (value)
                    PlayerData.SetInt(Name + "-IsAdvertised", 1);
                else
                    PlayerData.SetInt(Name + "-IsAdvertised", 0);
            }
        }

        public bool SecondHandCarSold
        {
            get
            {
                if (PlayerData.GetInt(Name + "-SecondHandCarSold", 0) == 1)
                    return true;
                else
                    return false;
            }

            set
            {
                if (value)
                    PlayerData.SetInt(Name + "-SecondHandCarSold", 1);
                else
                    PlayerData.SetInt(Name + "-SecondHandCarSold", 0);
            }
        }

        public bool SecondHandCarVisit
        {
            get
            {
                if (PlayerData.GetInt(Name + "-SecondHandCarVisit", 0) == 1)
                    return true;
                else
                    return false;
            }

            set
            {
                if (value)
                    PlayerData.SetInt(Name + "-SecondHandCarVisit", 1);
                else
                    PlayerData.SetInt(Name + "-SecondHandCarVisit", 0);
            }
        }

        /// <summary>
        /// MakeSecondCars fills this with a random index into SecondHandTitle, and the next
        /// property with one into SecondHandDescription.
        /// </summary>
        public int SecondHandCarTitlePlusCount
        {
            get
            {
                return PlayerData.GetInt(Name + "-SecondHandCarSoldTitlecount", 0);
            }

            set
            {
                PlayerData.SetInt(Name + "-SecondHandCarSoldTitlecount", value);

            }
        }

        public int SecondHandCarTitlePlusDescriptionCount
        {
            get
            {
                return PlayerData.GetInt(Name + "-SecondHandCarSoldTitleDescriptioncount", 0);
            }

            set
            {
                PlayerData.SetInt(Name + "-SecondHandCarSoldTitleDescriptioncount", value);

            }
        }

        public bool DontCanUse
        {
            get
            {
                if (PlayerData.GetInt(Name + "-DontCanUse", 0) == 1)
                    return true;
                else
                    return false;
            }

            set
            {
                if (value)
                    PlayerData.SetInt(Name + "-DontCanUse", 1);
                else
                    PlayerData.SetInt(Name + "-DontCanUse", 0);
            }
        }

        /// <summary>
        /// Uses the same two-int split as RepairingBodySetTime, stored under Name +
        /// "-LastEnergyDeliverTimePart1" and "Part2".
        /// </summary>
        public long SabteNamBaTakhirBuyTime
        {
            get
            {
                return PlayerData.GetInt(Name + "-LastEnergyDeliverTimePart1", 0) * 10000L + PlayerData.GetInt(Name + "-LastEnergyDeliverTimePart2", 0);
            }

            set
            {
                PlayerData.SetInt(Name + "-LastEnergyDeliverTimePart1", (int)(value / 10000L));
                PlayerData.SetInt(Name + "-LastEnergyDeliverTimePart2", (int)(value % 10000L));
            }
        }

        /// <summary>
        /// Starts from Price and subtracts the NecessaryInfo price of each consumable whose level
        /// is below 100, plus a body repair price when Health is below 100. For example, with Price
        /// 10000, only the pile below 100 and a pile price of 300, the result is 9700.
        /// </summary>
        public int CalcuteSecondCarPrice()
        {
            int price = 0;
            if (PileValue < 100f)
                price += (int)NecessaryInfo.Instance.PilePrice;
            if (OilValue < 100f)
                price += (int)NecessaryInfo.Instance.OilPrice;
            if (BreakePadValue < 100f)
                price += (int)NecessaryInfo.Instance.BreakePadPrice;
            if (TireValue < 100f)
                price += (int)NecessaryInfo.Instance.TirePrice;
            // The repair price depends on the health band, so Health 99 and Health 71 both charge
            // the Normal-band price.
            if (Health < 100f)
                price += NecessaryInfo.Instance.RepairBodyHealthPrice(CarHealthState);
            price = Price - price;
            return price;

        }

        public int RepairBodyPrice()
        {
            return NecessaryInfo.Instance.RepairBodyHealthPrice(CarHealthState);
        }

        /// <summary>
        /// MemberwiseClone is shallow. Arrays, prefabs, sprites and curves stay shared with the
        /// template, while assigning a new Name string on the copy leaves the template's Name
        /// alone.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// The three cases cover every HealthState that CarHealthState produces, so the default
        /// branch is not reached from that getter.
        /// </summary>
        public GameObject GetUsablePrefab()
        {
            switch (CarHealthState)
            {
                case HealthState.Normal:
                    return NormalPrefab;
                case HealthState.HalfRuined:
                    return HalfRuinedPrefab;
                case HealthState.Ruined:
                    return RuinedPrefab;
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// Entries are selected by index through the per-car RepairMan properties and CurrentRepairMan.
    /// </summary>
    [System.Serializable]
    public class Repairman
    {
        public string Name;
        public Sprite Avatar;
        public float Ratio;
        public float Price;
    }

    [System.Serializable]
    public class Cloth : StoreItem
    {
        public Texture MainTexture;
    }

    [System.Serializable]
    public class Driver : StoreItem
    {
        public GameObject DriverPrefab;
        public AudioClip[] Clips;
    }

    [System.Serializable]
    public class Music : StoreItem
    {
        public AudioClip AudioClip;
    }
    [System.Serializable]
    public class Horn : StoreItem
    {
        public AudioClip AudioClip;
    }
    [System.Serializable]
    public class JafarItem : StoreItem
    {

    }
    [System.Serializable]
    public class NaziTicket : StoreItem
    {

    }
    public enum DecorationsType
    {
        ChairCover, Radio, Bogir, Mirror, Farmon
    }
    [System.Serializable]
    public class Decoration : StoreItem
    {
        [Header("Settings")]
        public float Ratio;
        public DecorationsType Type;
    }

    /// <summary>
    /// This is not a StoreItem, so it carries no saved purchase flag or price.
    /// </summary>
    [System.Serializable]
    public class CoinStoreItem
    {
        public string Name;
        public int Price;
        public int Value;
        public string CafeBazaarId;
    }

    /// <summary>
    /// These are the car templates. Their order matters because second-hand cars save an index into
    /// this array and LoadSecondHandCars clones by that index.
    /// </summary>
    public CarItem[] Car;

    public Repairman[] MyRepairMans;

    public int CurrentRepairMan
    {

        get
        {
            return PlayerData.GetInt("CurrentRepairMan", 0);
        }

        set
        {
            PlayerData.SetInt("CurrentRepairMan", value);
        }
    }

    [Header("Second Hand Cars")]
    public int SecondHandCarsCount;
    public float SecondHandPrice;

    /// <summary>
    /// Rebuilt whole, with length SecondHandCarsCount, by both LoadSecondHandCars and
    /// MakeSecondCars.
    /// </summary>
    public CarItem[] SecondHandCars;

    /// <summary>
    /// Restores the last generated set from the saved template index and Name of each slot, then
    /// reloads its saved price.
    /// </summary>
    public void LoadSecondHandCars()
    {
        SecondHandCars = new CarItem[SecondHandCarsCount];
        for (int i = 0; i < SecondHandCarsCount; i++)
        {
            // The saved "SecondHand{i}Type" must still be a valid Car index; 0 is used when
            // nothing was saved.
            SecondHandCars[i] = (CarItem)Instance.Car[PlayerData.GetInt("SecondHand" + i + "Type", 0)].Clone();
            // Restoring the suffixed Name reconnects the clone to the wear, title and price keys
            // written by MakeSecondCars.
            SecondHandCars[i].Name = PlayerData.GetString("SecondHand" + i + "Name", string.Empty);
            SecondHandCars[i].LoadPrice();
        }
    }
    /// <summary>
    /// Holds the DayOfYear (1–366) on which second-hand cars were last scheduled for regeneration.
    /// </summary>
    int lastDayRefreshInt
    {
        set
        {
            PlayerData.SetInt("LastDayGive", value);
        }
        get
        {
            return PlayerData.GetInt("LastDayGive", 0);
        }
    }

    /// <summary>
    /// True means the first regeneration has already been scheduled; it is stored as 1 or 0.
    /// </summary>
    bool firstTime
    {
        set
        {
            PlayerData.SetInt("firstTimeSecondCAr", value ? 1 : 0);
        }
        get
        {
            return PlayerData.GetInt("firstTimeSecondCAr", 0) == 1 ? true : false;
        }
    }

    /// <summary>
    /// Schedules MakeSecondCars on the very first run, and afterwards whenever today's DayOfYear
    /// differs from the saved one. Because only DayOfYear is compared, a date exactly one year
    /// later counts as the same day.
    /// </summary>
    public void CheckTimeForRefreshRozname()
    {
        if (!firstTime)
        {
            firstTime = true;
            lastDayRefreshInt = System.DateTime.Now.DayOfYear;
            // Invoke finds the method by its name string after a 1-second delay, so renaming
            // MakeSecondCars would stop it being called. The delay also lets Start's
            // LoadSecondHandCars run first.
            Invoke("MakeSecondCars", 1);
        }
        else
        {
            // For example, a saved day of 45 and a current day of 46 trigger regeneration, while
            // 45 on both does not.
            if (System.DateTime.Now.DayOfYear != lastDayRefreshInt)
            {
                lastDayRefreshInt = System.DateTime.Now.DayOfYear;
                Invoke("MakeSecondCars", 1);
            }
        }
    }

    /// <summary>
    /// Only forwards the slot index to PlayerInformation; no state changes here.
    /// </summary>
    public void PurchasedSecondCar(int n)
    {
        PlayerInformation.Instance.AddSecondHandCar(n);
    }

    /// <summary>
    /// Generates SecondHandCarsCount cars and saves each slot's Name, template index, titles, wear
    /// and price so that LoadSecondHandCars can rebuild them.
    /// </summary>
    public void MakeSecondCars()
    {
        SecondHandCars = new CarItem[SecondHandCarsCount];
        for (int i = 0; i < SecondHandCarsCount; i++)
        {
            SecondHandCars[i] = (CarItem)Instance.Car[Random.Range(0, Instance.Car.Length)].Clone();
            // Redraws until the copy is a coin-priced, in-store car with a nonzero Price. At least
            // one Car entry must qualify, or this loop does not end.
            while (SecondHandCars[i].CashPrice == true || SecondHandCars[i].AvailableInStore == false || SecondHandCars[i].Price == 0)
            {
                SecondHandCars[i] = (CarItem)Instance.Car[Random.Range(0, Instance.Car.Length)].Clone();
            }
            // Appends the number from Unique.Instance.CreateInt(1000, 9999) so the copy's
            // Name-keyed data is kept apart from the template's and from other copies.
            SecondHandCars[i].Name += Unique.Instance.CreateInt(1000, 9999);
            PlayerData.SetString("SecondHand" + i + "Name", SecondHandCars[i].Name);
            // Saves the index of the template whose MyType matches. If several templates share a
            // MyType, the last matching index is the one that remains saved.
            for (int j = 0; j < Instance.Car.Length; j++)
            {
                if (Instance.Car[j].MyType == SecondHandCars[i].MyType)
                {
                    PlayerData.SetInt("SecondHand" + i + "Type", j);
                }
            }


            // The int overload of Random.Range excludes the maximum, so the result is a valid
            // index; on an empty array it returns 0.
            SecondHandCars[i].SecondHandCarTitlePlusCount = Random.Range(0, SecondHandCars[i].SecondHandTitle.Length);
            SecondHandCars[i].SecondHandCarTitlePlusDescriptionCount = Random.Range(0, SecondHandCars[i].SecondHandDescription.Length);
            // The int Random.Range(0, 100) gives 0–99, so every level and Health end below 100.
            // CalcuteSecondCarPrice therefore always subtracts all four consumables and a body
            // repair.
            SecondHandCars[i].PileValue = Random.Range(0, 100);
            SecondHandCars[i].BreakePadValue = Random.Range(0, 100);
            SecondHandCars[i].OilValue = Random.Range(0, 100);
            SecondHandCars[i].TireValue = Random.Range(0, 100);

            SecondHandCars[i].Health = Random.Range(0, 100);

            // Applies a 15–20% discount, then rounds to the nearest 500. For example, 10000 * (1 -
            // 0.17) = 8300, 8300 / 500 = 16.6, which rounds to 17, giving 8500.
            int price = Mathf.RoundToInt(SecondHandCars[i].CalcuteSecondCarPrice() * (1 - Random.Range(0.15f, 0.2f)));
            float number = (float)price / (float)500;
            price = Mathf.RoundToInt(number) * 500;
            SecondHandCars[i].Price = price;
            SecondHandCars[i].SavePrice();
        }
    }



    /// <summary>
    /// A saved index, used together with Clothes; CurrentDriverId and CurrentHornSelected are saved
    /// the same way under their own keys.
    /// </summary>
    public int CurrentClothId
    {
        get
        {
            return PlayerData.GetInt("CurrentClothId", 0);
        }

        set
        {
            PlayerData.SetInt("CurrentClothId", value);
        }
    }

    [Header("Clothes")]
    public Cloth[] Clothes;

    public int CurrentDriverId
    {
        get
        {
            return PlayerData.GetInt("CurrentDriverId", 0);
        }

        set
        {
            PlayerData.SetInt("CurrentDriverId", value);
        }
    }
    [Header("Drivers")]
    public Driver[] Drivers;

    [Header("Musics")]
    public Music[] Musics;

    /// <summary>
    /// A plain field, so unlike the horn, cloth and driver selections it is not saved between
    /// sessions.
    /// </summary>
    public int CurrentMusicSelected;


    [Header("Horns")]
    public Horn[] Horns;

    public int CurrentHornSelected
    {
        get
        {
            return PlayerData.GetInt("CurrentHornNumber", 0);
        }
        set
        {
            PlayerData.SetInt("CurrentHornNumber", value);
        }
    }

    [Header("Jafar Items")]
    public JafarItem JafarItem1;
    public JafarItem JafarItem2;

    [Header("Nazi tickets")]
    public NaziTicket NaziBusTicket;
    public NaziTicket NaziAirplanTicket;

    /// <summary>
    /// True when either ticket has been purchased.
    /// </summary>
    public bool NaziTicketIsPurchase
    {
        get
        {
            return NaziBusTicket.Purchased || NaziAirplanTicket.Purchased;
        }
    }

    [Header("Special Items")]
    public StoreItem HandBrake;
    [Header("Special Items")]
    public StoreItem GetOutDriver;
    [Header("Special Items")]
    public StoreItem PlusPassenger;
    [Header("Special Items")]
    public StoreItem BuyAllSpecials;
    [Header("Special Items")]
    public StoreItem AdsClear;

    [Header("Decorations")]
    public Decoration[] DChairCover;
    public Decoration[] DRadio;
    public Decoration[] DBogir;
    public Decoration[] DMirror;
    public Decoration[] DFarmon;

    /// <summary>
    /// The decoration selections and gift counts go straight to Unity's PlayerPrefs rather than
    /// PlayerData, each with a 0 fallback.
    /// </summary>
    public int CurrentDChairCover
    {
        get
        {
            return PlayerPrefs.GetInt("CurrentDChairCover", 0);
        }

        set
        {
            PlayerPrefs.SetInt("CurrentDChairCover", value);
        }
    }
    public int NumberOfEasterEggGiftDChairCover
    {
        get
        {
            return PlayerPrefs.GetInt("NumberOfEasterEggGiftDChairCover", 0);

        }
        set
        {
            PlayerPrefs.SetInt("NumberOfEasterEggGiftDChairCover", value);
        }
    }
    public int CurrentDRadio
    {
        get
        {
            return PlayerPrefs.GetInt("DRadio", 0);
        }

        set
        {
            PlayerPrefs.SetInt("DRadio", value);
        }
    }
    public int NumberOfEasterEggGiftDRadio
    {
        get
        {
            return PlayerPrefs.GetInt("NumberOfEasterEggGiftDRadio", 0);

        }
        set
        {
            PlayerPrefs.SetInt("NumberOfEasterEggGiftDRadio", value);
        }
    }
    public int CurrentDBogir
    {
        get
        {
            return PlayerPrefs.GetInt("DBogir", 0);
        }

        set
        {
            PlayerPrefs.SetInt("DBogir", value);
        }
    }
    public int NumberOfEasterEggGiftDBogir
    {
        get
        {
            return PlayerPrefs.GetInt("NumberOfEasterEggGiftDBogir", 0);

        }
        set
        {
            PlayerPrefs.SetInt("NumberOfEasterEggGiftDBogir", value);
        }
    }
    public int CurrentDMirror
    {
        get
        {
            return PlayerPrefs.GetInt("DMirror", 0);
        }

        set
        {
            PlayerPrefs.SetInt("DMirror", value);
        }
    }
    public int NumberOfEasterEggGiftDMirror
    {
        get
        {
            return PlayerPrefs.GetInt("NumberOfEasterEggGiftDMirror", 0);

        }
        set
        {
            PlayerPrefs.SetInt("NumberOfEasterEggGiftDMirror", value);
        }
    }
    public int CurrentDDFarmon
    {
        get
        {
            return PlayerPrefs.GetInt("DFarmon", 0);
        }

        set
        {
            PlayerPrefs.SetInt("DFarmon", value);
        }
    }
    public int NumberOfEasterEggGiftDFarmon
    {
        get
        {
            return PlayerPrefs.GetInt("NumberOfEasterEggGiftDFarmon", 0);

        }
        set
        {
            PlayerPrefs.SetInt("NumberOfEasterEggGiftDFarmon", value);
        }
    }

    /// <summary>
    /// Maps a type to its array; values outside the five listed ones return null.
    /// </summary>
    public Decoration[] GetDecorationClass(DecorationsType type)
    {
        switch (type)
        {
            case DecorationsType.ChairCover:
                return DChairCover;
            case DecorationsType.Radio:
                return DRadio;
            case DecorationsType.Bogir:
                return DBogir;
            case DecorationsType.Mirror:
                return DMirror;
            case DecorationsType.Farmon:
                return DFarmon;
        }
        return null;
    }

    /// <summary>
    /// Returns -1 for types outside the five listed ones.
    /// </summary>
    public int GetDecorationCurrentNumber(DecorationsType type)
    {
        switch (type)
        {
            case DecorationsType.ChairCover:
                return CurrentDChairCover;
            case DecorationsType.Radio:
                return CurrentDRadio;
            case DecorationsType.Bogir:
                return CurrentDBogir;
            case DecorationsType.Mirror:
                return CurrentDMirror;
            case DecorationsType.Farmon:
                return CurrentDDFarmon;
        }
        return -1;
    }

    /// <summary>
    /// Computes Length - (current + 1) - gifts. For example, with 5 radios, CurrentDRadio 1 and 1
    /// gift, it gives 5 - 2 - 1 = 2. It returns -1 for unlisted types.
    /// </summary>
    public int GetDistanceDecorationCurrentNumber(DecorationsType type)
    {

        switch (type)
        {
            case DecorationsType.ChairCover:
                return (DChairCover.Length - (CurrentDChairCover + 1)) - NumberOfEasterEggGiftDChairCover;
            case DecorationsType.Radio:
                return (DRadio.Length - (CurrentDRadio + 1)) - NumberOfEasterEggGiftDRadio;
            case DecorationsType.Bogir:
                return (DBogir.Length - (CurrentDBogir + 1)) - NumberOfEasterEggGiftDBogir;
            case DecorationsType.Mirror:
                return (DMirror.Length - (CurrentDMirror + 1)) - NumberOfEasterEggGiftDMirror;
            case DecorationsType.Farmon:
                return (DFarmon.Length - (CurrentDDFarmon + 1)) - NumberOfEasterEggGiftDFarmon;
        }
        return -1;
    }

    public void SetDecorationsEasterEggGift(DecorationsType type)
    {
        switch (type)
        {
            case DecorationsType.ChairCover:
                break;
            case DecorationsType.Radio:
                break;
            case DecorationsType.Bogir:
                break;
            case DecorationsType.Mirror:
                break;
            case DecorationsType.Farmon:
                break;

        }
    }


    /// <summary>
    /// Starts at 1 and adds the Ratio of every purchased decoration in all five arrays. For
    /// example, two purchased items with ratios 0.1 and 0.2 give 1.3.
    /// </summary>
    public float GetDecorationsRatio()
    {
        float returnValue = 1;
        for (int i = 0; i < DChairCover.Length; i++)
        {
            if (DChairCover[i].Purchased)
                returnValue += DChairCover[i].Ratio;
        }
        for (int i = 0; i < DRadio.Length; i++)
        {
            if (DRadio[i].Purchased)
                returnValue += DRadio[i].Ratio;
        }
        for (int i = 0; i < DBogir.Length; i++)
        {
            if (DBogir[i].Purchased)
                returnValue += DBogir[i].Ratio;
        }
        for (int i = 0; i < DMirror.Length; i++)
        {
            if (DMirror[i].Purchased)
                returnValue += DMirror[i].Ratio;
        }
        for (int i = 0; i < DFarmon.Length; i++)
        {
            if (DFarmon[i].Purchased)
                returnValue += DFarmon[i].Ratio;
        }


        return returnValue;
    }

    [Header("CoinStore")]
    public CoinStoreItem[] StoreCoins;

    [Header("Customer")]
    public Sprite[] CustomerPhotos;
    public string[] CustomerNames;

    [Header("Telegram Customer Messages ")]
    [Multiline]
    public string[] CustomerFirstMessage;
    [Multiline]
    public string[] CustomerContinueMessage;
    [Multiline]
    public string[] CustomerAgreementMessege;
    [Multiline]
    public string[] CustomerOppositionMesssage;
    [Multiline]
    public string[] CustomerBargainMessage;

    [Header("Telegram Player Messages ")]
    [Multiline]
    public string[] PlayerAgreementMessage;
    [Multiline]
    public string[] PlayerOppositionMesssage;
    [Multiline]
    public string[] PlayerBargainMessage;

    public int ActiveCustomerPhotoNumber
    {
        get
        {
            return PlayerData.GetInt("ActiveCustomerPhotoNumber", 0);
        }

        set
        {
            PlayerData.SetInt("ActiveCustomerPhotoNumber", value);
        }
    }

    public int ActiveCustomerNameNumber
    {
        get
        {
            return PlayerData.GetInt("ActiveCustomerNameNumber", 0);
        }

        set
        {
            PlayerData.SetInt("ActiveCustomerNameNumber", value);
        }
    }

    [Header("Advertising Setting Time")]
    public ResponseAdTimeInfo[] ResponseAdTimeInfoList;

    [Header("Telegram Sticker")]
    public Sprite[] TelegramSticker;

    public float ChooneTimeRatio = 0.5f;

    [Header("Friends Gift")]
    public Gift[] FriendsGift;

    public Passer PasserPrefab;
    public Passers[] PassersList;
    public StoryPassengerClass[] StoryPassengers;

    /// <summary>
    /// Returns whichever DataBase ran Awake most recently, or null before any has.
    /// </summary>
    public static DataBase Instance
    {
        get { return _refrence; }
    }

    /// <summary>
    /// Every DataBase that wakes overwrites the shared reference.
    /// </summary>
    void Awake()
    {
        _refrence = this;
    }

    /// <summary>
    /// Destroys the component held in _refrence, which is the latest awakened DataBase and not
    /// necessarily this one.
    /// </summary>
    private void OnDisable()
    {
        Destroy(_refrence);
    }

    [System.Serializable]
    public class ResponseAdTimeInfo
    {
        [HideInInspector]
        public string Name;
        public int MinHealth;
        public int MaxHelth;
        public int MinTime;
        public int MaxTime;
        public bool PossibilityNotSelling;
        public float NotSellingChance;
    }

    [System.Serializable]
    public class Gift
    {
        public string Name;
        public Sprite Sprite;
    }

    [System.Serializable]
    public class Passers
    {
        public PassengerType MyType;
        public PasserModel Model;
    }

    [System.Serializable]
    public class StoryPassengerClass
    {
        public string Name;
        public StoryPassengerType Type;
        public Passenger Prefab;
    }

    /// <summary>
    /// Writes two lines per item to a fixed file path: "1" or "0" for CashPrice, then Price. The
    /// order is cars, drivers, horns, musics, radio, bogir, chair cover, farmon, mirror, then the
    /// five special items, which differs from the DecorationsType order.
    /// </summary>
    [ContextMenu("Export Prices")]
    void exportPrices()
    {
        string filePath = @"D:\taxidoprices.txt";
        StreamWriter writer = new StreamWriter(filePath);


        for (int i = 0; i < Car.Length; i++)
        {
            writer.WriteLine(((Car[i].CashPrice) ? "1" : "0"));
            writer.WriteLine(((Car[i].Price)));
        }
        for (int i = 0; i < Drivers.Length; i++)
        {
            writer.WriteLine(((Drivers[i].CashPrice) ? "1" : "0"));
            writer.WriteLine(((Drivers[i].Price)));
        }
        for (int i = 0; i < Horns.Length; i++)
        {
            writer.WriteLine(((Horns[i].CashPrice) ? "1" : "0"));
            writer.WriteLine(((Horns[i].Price)));
        }
        for (int i = 0; i < Musics.Length; i++)
        {
            writer.WriteLine(((Musics[i].CashPrice) ? "1" : "0"));
            writer.WriteLine(((Musics[i].Price)));
        }
        for (int i = 0; i < DRadio.Length; i++)
        {
            writer.WriteLine(((DRadio[i].CashPrice) ? "1" : "0"));
            writer.WriteLine(((DRadio[i].Price)));
        }
        for (int i = 0; i < DBogir.Length; i++)
        {
            writer.WriteLine(((DBogir[i].CashPrice) ? "1" : "0"));
            writer.WriteLine(((DBogir[i].Price)));
        }
        for (int i = 0; i < DChairCover.Length; i++)
        {
            writer.WriteLine(((DChairCover[i].CashPrice) ? "1" : "0"));
            writer.WriteLine(((DChairCover[i].Price)));
        }
        for (int i = 0; i < DFarmon.Length; i++)
        {
            writer.WriteLine(((DFarmon[i].CashPrice) ? "1" : "0"));
            writer.WriteLine(((DFarmon[i].Price)));
        }
        for (int i = 0; i < DMirror.Length; i++)
        {
            writer.WriteLine(((DMirror[i].CashPrice) ? "1" : "0"));
            writer.WriteLine(((DMirror[i].Price)));
        }
        writer.WriteLine(((HandBrake.CashPrice) ? "1" : "0"));
        writer.WriteLine(((HandBrake.Price)));
        writer.WriteLine(((GetOutDriver.CashPrice) ? "1" : "0"));
        writer.WriteLine(((GetOutDriver.Price)));
        writer.WriteLine(((PlusPassenger.CashPrice) ? "1" : "0"));
        writer.WriteLine(((PlusPassenger.Price)));
        writer.WriteLine(((BuyAllSpecials.CashPrice) ? "1" : "0"));
        writer.WriteLine(((BuyAllSpecials.Price)));
        writer.WriteLine(((AdsClear.CashPrice) ? "1" : "0"));
        writer.WriteLine(((AdsClear.Price)));


        writer.Close();
        Debug.Log("Done successfully");
    }

    /// <summary>
    /// Reads RangePower from each car's NormalPrefab CarModel, so every NormalPrefab needs that
    /// component. It adds one random offset, 0.05–0.1 for types whose name starts with "P" and
    /// 0–0.05 otherwise, and assigns the same sum to four stats while leaving MinSpeed and
    /// BackToNormalTime untouched.
    /// </summary>
    [ContextMenu("Calcute Car Store Detail")]
    public void CalcuteCarDetail()
    {
        for (int i = 0; i < Car.Length; i++)
        {

            float startNumber = Car[i].NormalPrefab.GetComponent<CarModel>().RangePower;
            float drp = 0;
            if (Car[i].MyType.ToString().StartsWith("P"))
            {
                drp = Random.Range(0.05f, 0.1f);
            }
            else
            {
                drp = Random.Range(0, 0.05f);
            }
            Car[i].MaxSpeed = startNumber + drp;
            Car[i].AccelerationTime = startNumber + drp;
            Car[i].BodyStrong = startNumber + drp;
            Car[i].BrakeTime = startNumber + drp;
        }
    }

    /// <summary>
    /// Assigns Car[0]'s curve reference to every car. AnimationCurve is a class, so all cars then
    /// share that one curve object.
    /// </summary>
    [ContextMenu("SetTurnOffRandomToCars")]
    public void SetTurnOffRandomToCars()
    {
        AnimationCurve anim = Car[0].TurningOffCurve;
        for (int i = 0; i < Car.Length; i++)
        {
            Car[i].TurningOffCurve = anim;
        }
    }

    /// <summary>
    /// Logs the longest string among car offer titles and the FarsiName of drivers, musics and
    /// horns. It also rewrites configured data: each music's OfferTitle becomes empty and each
    /// horn's becomes one entry of its FarsiName plus a fixed suffix.
    /// </summary>
    [ContextMenu("FindLonggestTitle")]
    public void FindLonggestTitle()
    {
        string longestTitle = string.Empty;

        for (int i = 0; i < Car.Length; i++)
        {
            for (int j = 0; j < Car[i].OfferTitle.Length; j++)
            {
                if (longestTitle.Length < Car[i].OfferTitle[j].Length)
                    longestTitle = Car[i].OfferTitle[j];
            }
        }
        for (int i = 0; i < Drivers.Length; i++)
        {
            if (longestTitle.Length < Drivers[i].FarsiName.Length)
                longestTitle = Drivers[i].FarsiName;
        }
        for (int i = 0; i < Musics.Length; i++)
        {
            Musics[i].OfferTitle = new string[0];
        }
        for (int i = 0; i < Musics.Length; i++)
        {
            if (longestTitle.Length < Musics[i].FarsiName.Length)
                longestTitle = Musics[i].FarsiName;
        }
        for (int i = 0; i < Horns.Length; i++)
        {
            Horns[i].OfferTitle = new string[1];
            Horns[i].OfferTitle[0] = Horns[i].FarsiName + " ﻕﻮﺑ";
        }

        for (int i = 0; i < Horns.Length; i++)
        {

            if (longestTitle.Length < Horns[i].FarsiName.Length)
                longestTitle = Horns[i].FarsiName;
        }



        Debug.Log("Longest :" + longestTitle);
    }
    /// <summary>
    /// Counts every item in the listed arrays but sums Price only for items that are not CashPrice.
    /// The special items are not included.
    /// </summary>
    [ContextMenu("CalcuteAllStore")]
    public void CoinAndNumberOfStoreItems()
    {
        int coin = 0;
        int number = 0;
        for (int i = 0; i < Car.Length; i++)
        {
            if (Car[i].CashPrice == false)
                coin += Car[i].Price;
            number++;
        }
        for (int i = 0; i < Drivers.Length; i++)
        {
            if (Drivers[i].CashPrice == false)
                coin += Drivers[i].Price;
            number++;
        }
        for (int i = 0; i < Horns.Length; i++)
        {
            if (Horns[i].CashPrice == false)
                coin += Horns[i].Price;
            number++;
        }
        for (int i = 0; i < Musics.Length; i++)
        {
            if (Musics[i].CashPrice == false)
                coin += Musics[i].Price;
            number++;
        }
        for (int i = 0; i < DRadio.Length; i++)
        {
            if (DRadio[i].CashPrice == false)
                coin += DRadio[i].Price;
            number++;
        }
        for (int i = 0; i < DBogir.Length; i++)
        {
            if (DBogir[i].CashPrice == false)
                coin += DBogir[i].Price;
            number++;
        }
        for (int i = 0; i < DChairCover.Length; i++)
        {
            if (DChairCover[i].CashPrice == false)
                coin += DChairCover[i].Price;
            number++;
        }
        for (int i = 0; i < DFarmon.Length; i++)
        {
            if (DFarmon[i].CashPrice == false)
                coin += DFarmon[i].Price;
            number++;
        }
        for (int i = 0; i < DMirror.Length; i++)
        {
            if (DMirror[i].CashPrice == false)
                coin += DMirror[i].Price;
            number++;
        }
        Debug.Log("StoreItems - Count : " + number + " Coins :" + coin);
    }

    /// <summary>
    /// The order matters. The first call may schedule regeneration one second later, and the second
    /// immediately loads the previously saved set, which is shown until that regeneration replaces
    /// it.
    /// </summary>
    void Start()
    {
        CheckTimeForRefreshRozname();
        LoadSecondHandCars();
    }

    /// <summary>
    /// In debug builds, pressing R regenerates the second-hand cars on demand.
    /// </summary>
    void Update()
    {
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.R))
        {
            MakeSecondCars();
        }
    }

    /// <summary>
    /// Returns the model of the first entry with a matching type, or null if none matches.
    /// </summary>
    public PasserModel GetPasserModel(PassengerType type)
    {
        for (int i = 0; i < PassersList.Length; i++)
        {
            if (PassersList[i].MyType == type)
                return PassersList[i].Model;
        }
        return null;
    }

    /// <summary>
    /// Returns the FarsiName of the first car with a matching type, or string.Empty if none
    /// matches.
    /// </summary>
    internal string GetCarName(CarType carType)
    {
        for (int i = 0; i < Car.Length; i++)
        {
            if (Car[i].MyType == carType)
                return Car[i].FarsiName;
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the first matching entry, or null if none matches.
    /// </summary>
    public StoryPassengerClass GetStoryPassenger(StoryPassengerType passenger)
    {
        for (int i = 0; i < StoryPassengers.Length; i++)
        {
            if (StoryPassengers[i].Type == passenger)
                return StoryPassengers[i];
        }
        return null;
    }
}
