/*
 * Holds game-wide tuning values set in the inspector and reached through the static Instance once
 * Awake has run. These cover the fine table, light timings, repair and part prices, gifts, trip
 * lengths and payout zones, repairman advice lines, car audio sources and passenger entry points.
 * The lookup helpers return fixed sentinel values when nothing matches. While a car controller is
 * assigned, Update trims the no-stop zone list each frame against the car's MyZ.
 */
using UnityEngine;
using System.Collections.Generic;

public class NecessaryInfo : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake; Instance returns null until then, so readers must run after this component
	/// wakes.
	/// </summary>
	private static NecessaryInfo _refrence = null;
	
	/// <summary>
	/// A span along the road from Start to End, compared against the car's MyZ.
	/// </summary>
	[System.Serializable]
	public class ZDetail {
		public float Start;
		public float End;
	}
	
	/// <summary>
	/// One fine: the text shown, the abuse type it matches and the coin price charged.
	/// </summary>
	[System.Serializable]
	public class AbuseInfo{
		public string FarsiName;
		public Abuse Type;
		public int Price;
	}

	[System.Serializable]
	public class TrafficLightTimes{
		public float GreenTime;
		public float YellowTime;
		public float RedTime;
	}

	/// <summary>
	/// Pairs an audio type with its source, searched by GetCarAudioSource.
	/// </summary>
	[System.Serializable]
	public class CarAudioSourceClass{
		public CarAudioType Type;
		public CarAudioSource MySource;

	}

	public List<ZDetail> EnvironmentObjectZ;
	public List<ZDetail> NoStopZ;
	
	public CarControler MyCarControl;
	
	public AbuseInfo[] TrafficAbused;
	
	public TrafficLightTimes MyTrafficLightTimes;

	public int RepairingTime = 1800;

	public int EndRepairTimePrice = 5000;

	public float InfluxOilOnMaxSpeedPercent;
	public float InfluxPilOnStartPercent;
	public float InfluxTireOnMaxSpeedPercent;
	public float InfluxTireOnBrakeTimePercent;
	public float InfluxBreakePadOnBrakeTimePercent;

	public float TurningOffDistance  =60;
	public float EveryTimeMakeRandomForSwitchOff = 10;
	public int StartChanceRandomSwitchOff = 40;

	public float DriverManyStartDialog = 2;

	public string FarsiCoinName;
	public float OilPrice;
	public float BreakePadPrice;
	public float TirePrice;
	public float PilePrice;

	public int AllRepairPrice;

	public int TelegramGift = 100;
	public int InstagramGift = 100;
	public int WatchAdsGift = 500;
	public int InstalledAdsGift = 500;
	
	public float SabteNamBaTAkhirTakhfifRatio;
	public int SabteNamBaTakhirTime;

	public string[] SecondHandCarsTitle;
	public string[] NameOfDayOfWeek;

	[Header("Repecharge Vlaue")]
	public float RepechargeWaitTime = 5;
	public int RepechargePayCoinPrice = 100;

	public int QuestSkipCoinValue = 10;
	public int QuestGiftCoinValue = 200;

	[Header("Passenger Trip")]
	public float MinTripLength = 1000;
	public float MaxTripLength = 2000;

	public float GreenLenghTripEnd = 20;
	[Range(0,1)]
	public float GreenAreaRatio = 1;

	public float YellowLengthTripEnd = 50;
	[Range(0,1)]
	public float YellowAreaRatio = 0.7f;

	public float RedLengthTripEnd = 100;
	[Range(0,1)]
	public float RedAreaRatio = 0.5f;

	public float EveryMeterPrice = 4;
	

	[Header("Advise Repairman")]
	public string[] PileMediumAR;
	public string[] PileLowAR;

	public string[] OilMediumAR;
	public string[] OilLowAR;

	public string[] TireMediumAR;
	public string[] TireLowAR;

	public string[] BreakePadMediumAR;
	public string[] BreakePadLowAR;
	
	public string[] BodyMediumAR;
	public string[] BodyLowAR;

	public string[] AllConsumerHighAR;
	public string[] AllConsumerMediumAR;
	public string[] AllConsumerLowAR;


	[Header("Beggar")]
	public int BeggarCoin = 10;
	public int mooiiCoinValue = 50;

	public float PassengerWithShipmentChangeBuyyed = 0.1f;
	public float PassengerWithShipmentChangeNotBuyyed = 0.3f;
	
	public CarAudioSourceClass[] CarAudioSources;

	public float MooiiDistance = 5;

	[Header("CarControlers")]
	public GameObject CarControlerHealthFull;

	[Header("CarControlers")]
	public GameObject CarControlerHalfHealth;

	[Header("CarControlers")]
	public GameObject CarControlerRuined;

	[Header("Radio Every Time Play")]
	public float RadioTime = 300;
	public int ShipmentPassengerDriverCoin = 20;

	public int AdShowDelay = 300;
	public int AdShowDelaySytaVel = 300;

	public float DistanceEOIShow = 20f;

	public float LastPlayRadio;


	[Header("Information")]
	public string 	CafeBazaarGameLink;
	public string	 CafeBazaarRatePageUrl;
	public AgahiTitlesClass[]		AgahiDetailsClass;

	[System.Serializable]
	public class AgahiTitlesClass{
		public string Title;
		[Multiline]
		public string Des;
	}
	
	public static NecessaryInfo Instance
	{
		get
		{
			return _refrence;
		}
	}
	
	void Awake() {
		_refrence = this;
	}
	
	/// <summary>
	/// Disabling the object destroys this component.
	/// </summary>
	void OnDisable() {
		Destroy (_refrence);
	}
	
	void Update(){
		if (MyCarControl != null) {
			for (int i = 0; i < EnvironmentObjectZ.Count; i++) {
					if (EnvironmentObjectZ [i].End > MyCarControl.MyZ) {
					}
			}
			for (int i = 0; i < NoStopZ.Count; i++) {
				if (NoStopZ [i].End > MyCarControl.MyZ) {
					NoStopZ.Remove (NoStopZ [i]);
				}
			}
		}
	}

	/// <summary>
	/// Body repair cost by health state: 0 for Normal, 1500 for half ruined, 2500 for ruined, and
	/// -1 for any other state, which keeps it apart from the free Normal case.
	/// </summary>
	public int RepairBodyHealthPrice(HealthState s){
		switch (s) {
		case HealthState.Normal:
			return 0;
		case HealthState.HalfRuined:
			return 1500;
		case HealthState.Ruined:
			return 2500;
		}
		return -1;
	}

	/// <summary>
	/// A linear scan that returns the first entry of the requested type, or null when none matches,
	/// so MySource must not be read without a check.
	/// </summary>
	public CarAudioSourceClass GetCarAudioSource(CarAudioType type){
		for (int i = 0; i < CarAudioSources.Length; i++) {
			if(CarAudioSources[i].Type == type){
				return CarAudioSources[i];
			}
		}
		return null;
	}

	/// <summary>
	/// A per-car-type position, read by GetPassengerEnterPosCars.
	/// </summary>
	[System.Serializable]
	public class EnterPosesOfCars{
		public CarType Type;
		public Vector3 Pos;
	}

	public EnterPosesOfCars[] PassegerEnterPosCars;
	/// <summary>
	/// Returns the position of the first matching car type; (-1, -1, -1) means no entry matched or
	/// the array is empty.
	/// </summary>
	public Vector3 GetPassengerEnterPosCars(CarType c){
		Vector3 n = new Vector3 (-1, -1, -1);
		if (PassegerEnterPosCars.Length > 0) {
			for(int i = 0; i<PassegerEnterPosCars.Length;i++){
				if(PassegerEnterPosCars[i].Type == c){
					n = PassegerEnterPosCars[i].Pos;
					break;
				}
			}
		}
		return n;
	}

}
