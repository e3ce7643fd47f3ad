/*
 * Keeps the player's garage as a singleton MonoBehaviour whose list of owned cars is rebuilt from
 * a saved "Name:index," string and written back after each change. Every add, remove or load
 * passes through RefreshCars, which swaps each entry for a clone of the matching DataBase template
 * and then calls SavePlayerData. The nested AdsedDetail keeps the one active sales listing
 * directly in PlayerData keys, along with its customer chat, which TelegramMessageData rebuilds by
 * index. Timed states such as delayed registration, body repair and buyer response are whole
 * seconds taken from DateTime ticks and compared against NecessaryInfo and DataBase settings.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;


public class PlayerInformation : MonoBehaviour
{
    /// <summary>
    /// One chat message whose fields are not held in memory but read and written through PlayerData
    /// keys built from Name, so two instances with the same Name share the same stored message.
    /// </summary>
    [Serializable]
    public class TelegramMessageData
    {
        public string Name;

        public string Message
        {
            get
            {
                return PlayerData.GetString(Name + "-Message", string.Empty);
            }
            set
            {
                PlayerData.SetString(Name + "-Message", value);
            }
        }
        /// <summary>
        /// An empty or unrecognised stored string falls back to Green, so a message saved before
        /// its Type was set reads as Green.
        /// </summary>
        public TelegramMessage.MessageType Type
        {
            get
            {
                switch (PlayerData.GetString(Name + "-Type", string.Empty))
                {

                    case "Green":
                        return TelegramMessage.MessageType.Green;

                    case "Sticker":
                        return TelegramMessage.MessageType.Sticker;

                    case "White":
                        return TelegramMessage.MessageType.White;

                    default:
                        return TelegramMessage.MessageType.Green;
                }
            }
            set
            {
                PlayerData.SetString(Name + "-Type", value.ToString());
            }
        }
        public int StickerNumber
        {
            get
            {
                return PlayerData.GetInt(Name + "StickerNumber", 0);
            }
            set
            {
                PlayerData.SetInt(Name + "StickerNumber", value);
            }
        }
    }
    /// <summary>
    /// The single active second-hand listing; every property except MessageData reads and writes
    /// fixed "CurrentAds-" PlayerData keys, so there is only ever one listing and its values
    /// survive a restart without being held here.
    /// </summary>
    [Serializable]
    public class AdsedDetail
    {
        private string _c;

        /// <summary>
        /// Resolves the listed car by name among the owned cars, giving the first match or null
        /// once no owned car carries CarName.
        /// </summary>
        public DataBase.CarItem Car
        {
            get
            {
                for (int i = 0; i < PlayerInformation.Instance.PlayerCar.Count; i++)
                {
                    if (PlayerInformation.Instance.PlayerCar[i].Name == CarName)
                    {
                        return PlayerInformation.Instance.PlayerCar[i];
                    }
                }
                return null;
            }
        }
        public string CarName
        {
            get
            {
                return PlayerData.GetString("CurrentAds-carname", string.Empty);
            }

            set
            {
                PlayerData.SetString("CurrentAds-carname", value);
                _c = value;
            }
        }
        public int Price
        {
            get
            {
                return PlayerData.GetInt("CurrentAds-Price", 0);
            }

            set
            {
                PlayerData.SetInt("CurrentAds-Price", value);
            }
        }
        public int FirstPrice
        {
            get
            {
                return PlayerData.GetInt("CurrentAds-FristPrice", 0);
            }

            set
            {
                PlayerData.SetInt("CurrentAds-FristPrice", value);
            }
        }

        /// <summary>
        /// Split factor for storing a long in two int keys: the high part is value / 10000 and the
        /// low part is value % 10000.
        /// </summary>
        [HideInInspector]
        public int DivideLongValue = 10000;
        /// <summary>
        /// Example: setting 1234567 stores 123 and 4567, and reading gives 123 * 10000 + 4567 =
        /// 1234567, a value in whole seconds from ConvertToSecond.
        /// </summary>
        public long SetedTime
        {
            get
            {
                return (long)PlayerData.GetInt("CurrentAds-SetedTime1", 0) * DivideLongValue + (long)PlayerData.GetInt("CurrentAds-SetedTime2", 0);
            }
            set
            {
                PlayerData.SetInt("CurrentAds-SetedTime1", (int)(value / DivideLongValue));
                PlayerData.SetInt("CurrentAds-SetedTime2", (int)(value % DivideLongValue));
            }
        }
        /// <summary>
        /// Stored with the same two-int split as SetedTime; RandomTime sets it to -1 when the
        /// listing will not sell.
        /// </summary>
        public long EndTimeLength
        {
            get
            {
                return (long)PlayerData.GetInt("CurrentAds-EndTimeLength1", 0) * DivideLongValue + (long)PlayerData.GetInt("CurrentAds-EndTimeLength2", 0);
            }
            set
            {
                PlayerData.SetInt("CurrentAds-EndTimeLength1", (int)(value / DivideLongValue));
                PlayerData.SetInt("CurrentAds-EndTimeLength2", (int)(value % DivideLongValue));
            }
        }

        public enum CustomerState
        {
            Choone,
            Agree,
            No
        }

        /// <summary>
        /// A missing or unknown stored value reads as No.
        /// </summary>
        public CustomerState CurrentCustomer
        {
            get
            {
                switch (PlayerData.GetString("CurrentAds-CurrentCustomer", string.Empty))
                {
                    case "Choone":
                        return CustomerState.Choone;

                    case "Agree":
                        return CustomerState.Agree;

                    case "No":
                        return CustomerState.No;

                    default:
                        return CustomerState.No;
                }
            }
            set
            {
                PlayerData.SetString("CurrentAds-CurrentCustomer", value.ToString());
            }
        }
        public float LastRatio
        {
            get
            {
                return PlayerData.GetFloat("CurrentAds-LastRatio", 0f);
            }

            set
            {
                PlayerData.SetFloat("CurrentAds-LastRatio", value);
            }
        }
        public int CountShowed
        {
            get
            {
                return PlayerData.GetInt("AdsedDetailCountShowed", 0);
            }

            set
            {
                PlayerData.SetInt("AdsedDetailCountShowed", value);
            }
        }
        public int CountMessage
        {
            get
            {
                return PlayerData.GetInt("CurrentAds-CountMessage", 0);
            }
            set
            {
                PlayerData.SetInt("CurrentAds-CountMessage", value);
            }
        }

        public float CusomerRatioBuying
        {
            get
            {
                return PlayerData.GetFloat("CurrentAds-CusomerRatioBuying", 0f);
            }

            set
            {
                PlayerData.SetFloat("CurrentAds-CusomerRatioBuying", value);
            }
        }
        public float CusomerOffsetBuying
        {
            get
            {
                return PlayerData.GetFloat("CurrentAds-CusomerOffsetBuying", 0f);
            }

            set
            {
                PlayerData.SetFloat("CurrentAds-CusomerOffsetBuying", value);
            }
        }

        public List<TelegramMessageData> MessageData;

        /// <summary>
        /// Rebuilds the in-memory list from CountMessage, naming entries "MessageDataTelegram0",
        /// "MessageDataTelegram1" and so on, which is the same naming AddMessage uses, so saved
        /// messages are found again; MessageData must already be assigned.
        /// </summary>
        public void Load()
        {
            MessageData.Clear();
            for (int i = 0; i < CountMessage; i++)
            {
                MessageData.Add(new TelegramMessageData() { Name = "MessageDataTelegram" + i });
            }
        }
        /// <summary>
        /// The new entry's name index equals the current list count, and CountMessage is then set
        /// to the new count so that Load later rebuilds the same number of entries.
        /// </summary>
        public void AddMessage(TelegramMessage.MessageType t, string message, int n)
        {
            MessageData.Add(new TelegramMessageData() { Name = "MessageDataTelegram" + MessageData.Count, Message = message, StickerNumber = n, Type = t });
            CountMessage = MessageData.Count;
        }
        /// <summary>
        /// Only the count is reset to zero; the old per-message keys stay stored and are
        /// overwritten as new messages take the same indices.
        /// </summary>
        public void ClearMessages()
        {
            MessageData.Clear();
            CountMessage = MessageData.Count;
        }
    }

    /// <summary>
    /// Set in Awake; Instance returns null until then.
    /// </summary>
    static PlayerInformation _refrence = null;

    public static PlayerInformation Instance
    {
        get
        {
            return _refrence;
        }
    }
    public string MyCars
    {
        get { return PlayerData.GetString("PlayerCarsList", string.Empty); }
        set
        {
            PlayerData.SetString("PlayerCarsList", value);
        }
    }

    /// <summary>
    /// Owned cars; LastCarSelected and the id parameters of the repair and timer methods are
    /// indices into this list.
    /// </summary>
    public List<DataBase.CarItem> PlayerCar;//ke hama car haye player
    string _catchName;
    int _catchLoadType = 0, _catchTypeNumber = 0;


    /// <summary>
    /// Linear search by Name, returning the first matching index or -1.
    /// </summary>
    public int NumberOfThisCar(string name)
    {
        int answer = -1;
        for (int i = 0; i < PlayerCar.Count; i++)
        {
            if (PlayerCar[i].Name == name)
            {
                answer = i;
                break;
            }
        }
        return answer;
    }

    public AdsedDetail CurrentAds;

    
    void Awake()
    {
        _refrence = this;
    }
    void OnDisable()
    {
        Destroy(_refrence);
    }
    /// <summary>
    /// CurrentAds.Load runs before the cars are loaded so that the listing's chat is ready;
    /// LoadPlayerData rebuilds PlayerCar from the saved string.
    /// </summary>
    private void Start()
    {
        CurrentAds.Load();
        PlayerData.SetUsername("User");
        LoadPlayerData();
        GetCarType("TaxiPride5144");
    }
    private void Update()
    {
        // Debug-build keys add cars of fixed types, and Space sets every owned car's four wear
        // values to 20 + Random.Range(0, 60), which is 20 to 79 because the int upper bound is
        // exclusive.
        if (Debug.isDebugBuild)
        {
            if (Input.GetKeyDown(KeyCode.B))
            {
                AddCar(CarType.TaxiPaykan);
            }
            if (Input.GetKeyDown(KeyCode.C))
            {
                AddCar(CarType.PersonalPride);
            }
            if (Input.GetKeyDown(KeyCode.X))
            {
                AddCar(CarType.TaxiPeugeot405);
            }
            if (Input.GetKeyDown(KeyCode.Z))
            {
                AddCar(CarType.PersonalPeugeot206);
            }
            if (Input.GetKeyDown(KeyCode.Space))
            {
                for (int i = 0; i < PlayerCar.Count; i++)
                {
                    PlayerCar[i].OilValue = 20 + UnityEngine.Random.Range(0, 60);
                    PlayerCar[i].PileValue = 20 + UnityEngine.Random.Range(0, 60);
                    PlayerCar[i].BreakePadValue = 20 + UnityEngine.Random.Range(0, 60);
                    PlayerCar[i].TireValue = 20 + UnityEngine.Random.Range(0, 60);
                }
            }
        }
    }

    /// <summary>
    /// Works out a car's type from its saved name: the first pass tests the name against each
    /// template's enum name as a prefix, the second against each template's Name, and TaxiPK is the
    /// fallback. Example: AddCar names a car "TaxiPride" plus four digits, so "TaxiPride5144"
    /// starts with "TaxiPride" and gets that type. Templates are tried in array order, so when one
    /// type name is a prefix of another, the one that comes first wins.
    /// </summary>
    public CarType GetCarType(string name)
    {
        string answer = string.Empty;
        string Str = Regex.Replace(name, "[^a-zA-Z]", answer);
        print(Str);
        for (int i = 0; i < DataBase.Instance.Car.Length; i++)
        {
            if (name.StartsWith(DataBase.Instance.Car[i].MyType.ToString()))
            {
                return DataBase.Instance.Car[i].MyType;
            }
        }

        for (int i = 0; i < DataBase.Instance.Car.Length; i++)
        {
            if (name.StartsWith(DataBase.Instance.Car[i].Name))
            {
                return DataBase.Instance.Car[i].MyType;
            }
        }
        return CarType.TaxiPK;
    }

    /// <summary>
    /// Reads entries split on ',' with empty pieces dropped, keeps only the name before ':' and
    /// finds the type again through GetCarType; the saved index after ':' is not read here.
    /// RefreshCars then fills each entry from its template and saves, and an empty garage gets one
    /// TaxiPride.
    /// </summary>
    public void LoadPlayerData()
    {
        PlayerCar.Clear();
        if (MyCars != null)
        {
            string[] carsName = MyCars.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < carsName.Length; i++)
            {

                string[] words = carsName[i].Split(':');
                PlayerCar.Add(new DataBase.CarItem());
                PlayerCar[PlayerCar.Count - 1].Name = words[0];
                PlayerCar[PlayerCar.Count - 1].MyType = GetCarType(words[0]);
            }

            RefreshCars();
            if (PlayerCar.Count == 0)
            {
                AddCar(CarType.TaxiPride);
            }
        }

    }
    /// <summary>
    /// Writes each car as "Name:templateIndex,", e.g. "TaxiPride5144:0,TaxiPaykan2231:3,", where
    /// the index is the last template whose MyType matches; the result replaces MyCars in full.
    /// </summary>
    public void SavePlayerData()
    {
        string s = null;
        for (int i = 0; i < PlayerCar.Count; i++)
        {
            for (int j = 0; j < DataBase.Instance.Car.Length; j++)
            {
                if (DataBase.Instance.Car[j].MyType == PlayerCar[i].MyType)
                {
                    _catchTypeNumber = j;
                }
            }
            s += (PlayerCar[i].Name + ":" + _catchTypeNumber.ToString() + ",");
        }
        MyCars = s;
    }

    /// <summary>
    /// True when any owned car has any of the given types; called with no types, it returns false.
    /// </summary>
    public bool HaveThisCars(params CarType[] type)
    {
        for (int i = 0; i < PlayerCar.Count; i++)
        {
            for (int j = 0; j < type.Length; j++)
            {
                if (PlayerCar[i].MyType == type[j])
                {
                    return true;
                }
            }
        }

        return false;
    }
    /// <summary>
    /// Any nonzero stored value counts as taken.
    /// </summary>
    public bool TelegramGiftTaked
    {
        get
        {
            if (PlayerData.GetInt("Telegram-Gift", 0) == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        set
        {
            PlayerData.SetInt("Telegram-Gift", value ? 1 : 0);
        }
    }
    public bool InstagramGiftTaked
    {
        get
        {
            if (PlayerData.GetInt("Instagram-Gift", 0) == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        set
        {
            PlayerData.SetInt("Instagram-Gift", value ? 1 : 0);
        }
    }
    /// <summary>
    /// Index into PlayerCar, saved so that the selection survives a restart; AddCar,
    /// AddSecondHandCar and RemoveCar change it.
    /// </summary>
    public int LastCarSelected
    {
        get
        {
            return PlayerData.GetInt("LastCarSelecedPlayer", 0);
        }
        set
        {
            PlayerData.SetInt("LastCarSelecedPlayer", value);
        }
    }

    /// <summary>
    /// A car counts as available when it is Usable and, on maps with MinClass above zero, its
    /// ClassNumber passes CarIsAvailble; on maps whose MinClass is zero any Usable car passes.
    /// LastCarSelected must be a valid index.
    /// </summary>
    public bool AvailbleLastCar()
    {
        if (PlayerCar[Instance.LastCarSelected].CurrentAvailblity == DataBase.CarAvailblity.Usable)
        {
            if (MainManager.Instance.CurrentMacth.CurrentMap.MinClass > 0)
            {
                if (MainManager.Instance.CurrentMacth.CurrentMap.CarIsAvailble(PlayerCar[Instance.LastCarSelected].ClassNumber))
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Applies the same test as AvailbleLastCar to every owned car and returns the first index that
    /// passes, or -1.
    /// </summary>
    public int GetAvailbleCar()
    {
        int answer = -1;
        for (int i = 0; i < PlayerCar.Count; i++)
        {
            if (PlayerCar[i].CurrentAvailblity == DataBase.CarAvailblity.Usable)
            {
                if (MainManager.Instance.CurrentMacth.CurrentMap.MinClass > 0)
                {
                    if (MainManager.Instance.CurrentMacth.CurrentMap.CarIsAvailble(PlayerCar[i].ClassNumber))
                    {
                        answer = i;
                        break;
                    }
                }
                else
                {
                    answer = i;
                    break;
                }
            }
        }
        return answer;
    }
    /// <summary>
    /// The name is the type name plus a number from Unique.Instance.CreateInt(1000, 9999), which
    /// lets GetCarType recover the type by prefix after a reload; the new car becomes the selected
    /// one, and RefreshCars replaces it with its template clone and saves.
    /// </summary>
    public void AddCar(CarType t)
    {
        PlayerCar.Add(new DataBase.CarItem());
        PlayerCar[PlayerCar.Count - 1].Name = t.ToString() + Unique.Instance.CreateInt(1000, 9999).ToString();
        PlayerCar[PlayerCar.Count - 1].MyType = t;
        PlayerCar[PlayerCar.Count - 1].CurrentAvailblity = DataBase.CarAvailblity.Usable;
        LastCarSelected = PlayerCar.Count - 1;
        RefreshCars();
    }
    /// <summary>
    /// Adds a car still waiting for registration. The SabteNamI state and purchase time are also
    /// written onto the DataBase template, since RefreshCars next replaces the entry with a clone
    /// of that template and the clone carries these values. Unlike AddCar, the selection does not
    /// change.
    /// </summary>
    public void AddSabteNamCar(CarType t, int dataBaseCarId)
    {
        PlayerCar.Add(new DataBase.CarItem());
        PlayerCar[PlayerCar.Count - 1].Name = t.ToString() + Unique.Instance.CreateInt(1000, 9999).ToString();
        PlayerCar[PlayerCar.Count - 1].MyType = t;
        PlayerCar[PlayerCar.Count - 1].CurrentAvailblity = DataBase.CarAvailblity.SabteNamI;
        PlayerCar[PlayerCar.Count - 1].SabteNamBaTakhirBuyTime = ConvertToSecond(DateTime.Now.Ticks);
        DataBase.Instance.Car[dataBaseCarId].SabteNamBaTakhirBuyTime = ConvertToSecond(DateTime.Now.Ticks);
        DataBase.Instance.Car[dataBaseCarId].CurrentAvailblity = DataBase.CarAvailblity.SabteNamI;
        RefreshCars();
    }

    /// <summary>
    /// Moves each waiting car to Usable once more whole seconds than SabteNamBaTakhirTime have
    /// passed since its purchase time, and marks every template of that type Usable as well.
    /// Example: a limit of 3600 with 3601 seconds elapsed releases the car, while exactly 3600 does
    /// not.
    /// </summary>
    public void CheckForSabteNamCars()
    {
        for (int i = 0; i < PlayerCar.Count; i++)
        {
            if (PlayerCar[i].CurrentAvailblity == DataBase.CarAvailblity.SabteNamI)
            {
                if (ConvertToSecond(DateTime.Now.Ticks) - PlayerCar[i].SabteNamBaTakhirBuyTime > NecessaryInfo.Instance.SabteNamBaTakhirTime)
                {
                    PlayerCar[i].CurrentAvailblity = DataBase.CarAvailblity.Usable;
                    for (int j = 0; j < DataBase.Instance.Car.Length; j++)
                    {
                        if (DataBase.Instance.Car[j].MyType == PlayerCar[i].MyType)
                        {
                            DataBase.Instance.Car[j].CurrentAvailblity = DataBase.CarAvailblity.Usable;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Seconds left before registration, clamped at zero; with dataBaseSearch the id indexes
    /// DataBase.Instance.Car instead of PlayerCar. Example: a limit of 3600 with 1000 seconds
    /// elapsed gives 2600, and 4000 seconds elapsed gives 0.
    /// </summary>
    public int TimeToSabtenamCar(int id, bool dataBaseSearch = false)
    {
        if (!dataBaseSearch)
        {
            int answer = NecessaryInfo.Instance.SabteNamBaTakhirTime - (int)(ConvertToSecond(DateTime.Now.Ticks) - PlayerCar[id].SabteNamBaTakhirBuyTime);
            if (answer >= 0)
            {
                return answer;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            int answer = NecessaryInfo.Instance.SabteNamBaTakhirTime - (int)(ConvertToSecond(DateTime.Now.Ticks) - DataBase.Instance.Car[id].SabteNamBaTakhirBuyTime);
            if (answer >= 0)
            {
                return answer;
            }
            else
            {
                return 0;
            }
        }
    }
    /// <summary>
    /// Seconds left on a body repair started at RepairingBodySetTime, clamped at zero in the same
    /// way as TimeToSabtenamCar.
    /// </summary>
    public int TimeToBodyRepair(int id)
    {
        int answer = NecessaryInfo.Instance.RepairingTime - (int)(ConvertToSecond(DateTime.Now.Ticks) - PlayerCar[id].RepairingBodySetTime);
        if (answer >= 0)
        {
            return answer;
        }
        else
        {
            return 0;
        }
    }


    /// <summary>
    /// Adds the DataBase second-hand entry itself (not a copy) and flags it as sold so it cannot be
    /// bought twice; RefreshCars then swaps the added entry for a clone of the template with the
    /// same MyType.
    /// </summary>
    public void AddSecondHandCar(int number)
    {
        if (DataBase.Instance.SecondHandCars[number].SecondHandCarSold == false)
        {
            PlayerCar.Add(DataBase.Instance.SecondHandCars[number]);
            DataBase.Instance.SecondHandCars[number].SecondHandCarSold = true;
            LastCarSelected = PlayerCar.Count - 1;
            RefreshCars();
        }
    }

    /// <summary>
    /// Removes only the first car with this name, then selects the first car that can be driven on
    /// the current map, or index 0 when none qualifies; the current match and map must exist at
    /// this point.
    /// </summary>
    public void RemoveCar(string CarName)
    {
        for (int i = 0; i < PlayerCar.Count; i++)
        {
            if (PlayerCar[i].Name == CarName)
            {
                PlayerCar.Remove(PlayerCar[i]);
                break;
            }
        }
        int availbleCar = GetAvailbleCar();

        if (availbleCar != -1)
        {
            LastCarSelected = GetAvailbleCar();
        }
        else
        {

            LastCarSelected = 0;
        }
        RefreshCars();
    }

    /// <summary>
    /// For each owned car, keeps only its Name and takes every other value from the Clone() of the
    /// last template with the same MyType, or of template 0 when none matches. While a story line
    /// is running, owning a Peugeot 405 or a Paykan of either kind is reported to StoryManager on
    /// every refresh. The pass ends by saving the garage string.
    /// </summary>
    public void RefreshCars()
    {
        string carsName;
        for (int i = 0; i < PlayerCar.Count; i++)
        {
            int catchNum = 0;
            carsName = PlayerCar[i].Name;
            for (int j = 0; j < DataBase.Instance.Car.Length; j++)
            {
                if (DataBase.Instance.Car[j].MyType == PlayerCar[i].MyType)
                {
                    catchNum = j;
                }
            }
            PlayerCar[i] = (DataBase.CarItem)DataBase.Instance.Car[catchNum].Clone();
            PlayerCar[i].Name = carsName;
            if (StoryManager.Instance.ActiveStoryLine.IsRun)
            {
                if (PlayerCar[i].MyType == CarType.PersonalPeugeot405 || PlayerCar[i].MyType == CarType.TaxiPeugeot405)
                {
                    StoryManager.Instance.PlayerBuySomethings(StoryLine.StoryBuyItem.Car_pegoute405);
                }
                else if (PlayerCar[i].MyType == CarType.PersonalPaykan || PlayerCar[i].MyType == CarType.TaxiPaykan)
                {
                    StoryManager.Instance.PlayerBuySomethings(StoryLine.StoryBuyItem.Car_peykan);
                }
            }
        }
        SavePlayerData();
    }
    /// <summary>
    /// A stored value of 1 means a listing is active and 0 means none.
    /// </summary>
    public bool Adveritised
    {
        get
        {
            if (PlayerData.GetInt("CurrentAds-Add", 0) == 0)
            {
                return false;

            }
            else
            {
                return true;
            }
        }
        set
        {
            if (value)
            {
                PlayerData.SetInt("CurrentAds-Add", 1);
            }
            else
            {
                PlayerData.SetInt("CurrentAds-Add", 0);
            }
        }
    }
    /// <summary>
    /// Starts a new listing. The offset is drawn from 0.05 to 0.1 and the ratio from offset + 0.05
    /// to 0.15, so their difference always lies between 0.05 and 0.1. Example: an offset of 0.07, a
    /// ratio of 0.13 and a second-hand price of 100000 give a FirstPrice of 6000. One random index
    /// picks both the customer photo and the customer name, the chat is cleared and the response
    /// timer is drawn. The listed car must be owned, because CurrentAds.Car is dereferenced.
    /// </summary>
    public void RefreshCurrentAds()
    {
        CurrentAds.CurrentCustomer = AdsedDetail.CustomerState.Choone;
        Instance.CurrentAds.CountShowed = 0;
        Instance.CurrentAds.CusomerOffsetBuying = UnityEngine.Random.Range(0.05f, 0.1f);
        Instance.CurrentAds.CusomerRatioBuying = UnityEngine.Random.Range(Instance.CurrentAds.CusomerOffsetBuying + 0.05f, 0.15f);
        float offset = Instance.CurrentAds.CusomerRatioBuying - Instance.CurrentAds.CusomerOffsetBuying;

        Instance.CurrentAds.FirstPrice = Mathf.RoundToInt((CurrentAds.CusomerRatioBuying - CurrentAds.CusomerOffsetBuying) * CurrentAds.Car.CalcuteSecondCarPrice());
        CurrentAds.LastRatio = CurrentAds.CusomerRatioBuying - CurrentAds.CusomerOffsetBuying;
        Instance.CurrentAds.Price = Instance.CurrentAds.FirstPrice;

        DataBase.Instance.ActiveCustomerPhotoNumber = UnityEngine.Random.Range(0, DataBase.Instance.CustomerPhotos.Length);
        DataBase.Instance.ActiveCustomerNameNumber = DataBase.Instance.ActiveCustomerPhotoNumber;
        Instance.CurrentAds.ClearMessages();
        RandomTime();

    }
    /// <summary>
    /// Uses the first ResponseAdTimeInfoList band whose MinHealth to MaxHelth range holds the car's
    /// health. In that band, an optional not-selling roll sets the length to -1; otherwise a length
    /// between MinTime and MaxTime is drawn. The start time is stamped as now. When no band
    /// matches, the previous values stay. With r set, the length is scaled by ChooneTimeRatio.
    /// </summary>
    public void RandomTime(bool r = false)
    {
        for (int i = 0; i < DataBase.Instance.ResponseAdTimeInfoList.Length; i++)
        {
            if (Instance.CurrentAds.Car.Health >= DataBase.Instance.ResponseAdTimeInfoList[i].MinHealth && Instance.CurrentAds.Car.Health <= DataBase.Instance.ResponseAdTimeInfoList[i].MaxHelth)
            {
                if (DataBase.Instance.ResponseAdTimeInfoList[i].PossibilityNotSelling)
                {
                    if (UnityEngine.Random.value <= DataBase.Instance.ResponseAdTimeInfoList[i].NotSellingChance)
                    {
                        Instance.CurrentAds.EndTimeLength = -1;
                    }
                    else
                    {
                        Instance.CurrentAds.EndTimeLength = UnityEngine.Random.Range(DataBase.Instance.ResponseAdTimeInfoList[i].MinTime, DataBase.Instance.ResponseAdTimeInfoList[i].MaxTime);
                    }
                }
                else
                {
                    Instance.CurrentAds.EndTimeLength = UnityEngine.Random.Range(DataBase.Instance.ResponseAdTimeInfoList[i].MinTime, DataBase.Instance.ResponseAdTimeInfoList[i].MaxTime);
                }
                Instance.CurrentAds.SetedTime = Instance.ConvertToSecond(DateTime.Now.Ticks);
                break;

            }
        }
        if (r)
        {
            Instance.CurrentAds.EndTimeLength = (long)(Instance.CurrentAds.EndTimeLength * DataBase.Instance.ChooneTimeRatio);
        }
    }
    /// <summary>
    /// DateTime ticks are 100-nanosecond units, so dividing by 10,000,000 gives whole seconds, with
    /// the remainder dropped.
    /// </summary>
    public long ConvertToSecond(long n)
    {
        return n / 10000000;
    }

    /// <summary>
    /// Resets body health and all four consumables to 100; indices at or beyond the car count are
    /// ignored.
    /// </summary>
    public void RepairAll(int n)
    {
        if (n < PlayerCar.Count)
        {
            PlayerCar[n].Health = 100;
            PlayerCar[n].BreakePadValue = 100;
            PlayerCar[n].PileValue = 100;
            PlayerCar[n].OilValue = 100;
            PlayerCar[n].TireValue = 100;
        }
    }
    /// <summary>
    /// Refills only the chosen consumable to 100; other Consumables values change nothing.
    /// </summary>
    public void RepairConsumer(int n, Consumables c)
    {
        if (n < PlayerCar.Count)
        {
            switch (c)
            {
                case Consumables.Pile:
                    PlayerCar[n].PileValue = 100;
                    break;

                case Consumables.Tire:
                    PlayerCar[n].TireValue = 100;
                    break;

                case Consumables.Oil:
                    PlayerCar[n].OilValue = 100;
                    break;

                case Consumables.BreakePad:
                    PlayerCar[n].BreakePadValue = 100;
                    break;

                default:
                    break;
            }
        }
    }
    public void RepairHealthBody(int n)
    {
        if (n < PlayerCar.Count)
        {
            PlayerCar[n].Health = 100;
        }
    }

    /// <summary>
    /// True after any rating. The setter stores the current app version whatever value is assigned,
    /// so IsRatedOnCurrentVersion can tell when that version has changed.
    /// </summary>
    public bool IsRated
    {
        get
        {
            return PlayerData.HasKey("IsRated");
        }
        set
        {
            PlayerData.SetString("IsRated", Application.version);
        }
    }
    public bool IsRatedOnCurrentVersion
    {
        get
        {
            return PlayerData.GetString("IsRated", string.Empty) == Application.version;
        }
    }
    /// <summary>
    /// Per-consumable stored count, 0 when never set, and -1 for a Consumables value not handled
    /// here.
    /// </summary>
    public int GetEasterEggConsumbaleNumber(Consumables c)
    {
        switch (c)
        {
            case Consumables.Pile:
                return PlayerData.GetInt("EasterEggConsumbaleNumberPile", 0);

            case Consumables.Tire:
                return PlayerData.GetInt("EasterEggConsumbaleNumberTire", 0);

            case Consumables.Oil:
                return PlayerData.GetInt("EasterEggConsumbaleNumberOil", 0);

            case Consumables.BreakePad:
                return PlayerData.GetInt("EasterEggConsumbaleNumberBreakePad", 0);

            default:
                break;
        }
        return -1;
    }
    /// <summary>
    /// Adds add to the stored count.
    /// </summary>
    public void SetEasterEggConsumbaleNumber(Consumables c, int add = 1)
    {
        switch (c)
        {
            case Consumables.Pile:
                PlayerData.SetInt("EasterEggConsumbaleNumberPile", PlayerData.GetInt("EasterEggConsumbaleNumberPile", 0) + add);
                break;

            case Consumables.Tire:
                PlayerData.SetInt("EasterEggConsumbaleNumberTire", PlayerData.GetInt("EasterEggConsumbaleNumberTire", 0) + add);
                break;

            case Consumables.Oil:
                PlayerData.SetInt("EasterEggConsumbaleNumberOil", PlayerData.GetInt("EasterEggConsumbaleNumberOil", 0) + add);
                break;

            case Consumables.BreakePad:
                PlayerData.SetInt("EasterEggConsumbaleNumberBreakePad", PlayerData.GetInt("EasterEggConsumbaleNumberBreakePad", 0) + add);
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Subtracts n from the stored count without a lower bound, so the count can drop below zero.
    /// </summary>
    public void UseEasterEggConsumbaleNumber(Consumables c, int n = 1)
    {
        switch (c)
        {
            case Consumables.Pile:
                PlayerData.SetInt("EasterEggConsumbaleNumberPile", PlayerData.GetInt("EasterEggConsumbaleNumberPile", 0) - n);
                break;

            case Consumables.Tire:
                PlayerData.SetInt("EasterEggConsumbaleNumberTire", PlayerData.GetInt("EasterEggConsumbaleNumberTire", 0) - n);
                break;

            case Consumables.Oil:
                PlayerData.SetInt("EasterEggConsumbaleNumberOil", PlayerData.GetInt("EasterEggConsumbaleNumberOil", 0) - n);
                break;

            case Consumables.BreakePad:
                PlayerData.SetInt("EasterEggConsumbaleNumberBreakePad", PlayerData.GetInt("EasterEggConsumbaleNumberBreakePad", 0) - n);
                break;

            default:
                break;
        }
    }
}
