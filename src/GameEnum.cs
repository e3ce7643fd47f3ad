/*
 * Shared enumerations for gameplay, vehicles, passengers, HUD panels, audio, dialogs, quests, ads
 * and scenes, with no logic. Unless a value is given, each member's number is its position counted
 * from zero. Inserting or reordering members therefore changes what any stored or cast integer
 * maps to, while adding members at the end keeps existing numbers.
 */
using UnityEngine;

public enum TrafficBoardType
{ 
 NoHorn,
 
 OverSpeed,
 
 NoPark,
 
 CrossRoad
}
/// <summary>
/// Explicitly backed by int; values run from Normal at 0 to Crash at 3.
/// </summary>
public enum ObstacleCarState : int
{
    Normal,
    Acc,
    ChangingLine,
    Crash
}
public enum ObstacleCarType :int
{
   Pegout206,
    Samand,
    Nissan,
    Pride,
    L90
}
/// <summary>
/// A comparison kind held as a value: Greater is 0, Less 1, Equals 2.
/// </summary>
public enum FloatType :int
{
    Greater,
    Less,
    Equals
}
/// <summary>
/// None is 0, so an uninitialised ObstacleType field reads as None; Static is the highest at 14.
/// </summary>
public enum ObstacleType
{
    None,
    Cone,
    Barricade,
    Pit,
    Bump,
    Trash,
    Car,
    JumpRoad,
    Beton,
    Passer,
    Beggar,
    Coin,
    PoliceCar,
    EasterEgg,
    Static
}
public enum ObstacleField
{
    None,
    Stopple,
    NonStopple
}
/// <summary>
/// Here None is last at 7, so a default SectionType is CrossRoad (0), not None.
/// </summary>
public enum SectionType
{
    CrossRoad, 
    NoHorn,
    NoOverSpeed,
    NoStop,
    Alley,
    EndTrip,
    JumpRoad,
    None,
    Block
}
public enum GameMode
{ 
 FreeMode,
 StoryMode
}
/// <summary>
/// A default GameState is Play (0); LoadingLeague is last at 10.
/// </summary>
public enum GameState
{
	Play,
	Pause,
	Repechage,
	GameOver,
	PurchaseQuestion,
    Telegram,
    Quest,
    EasterEgg,
    EndOfLeague,
    RankingTable,
    LoadingLeague
}
public enum TopDownCarStateLive
{ 
 Dead,
 Live
}
public enum TopDownSelectState
{ 
 None,
 Select
}
public enum ExhaustCarStat
{
    Off,
    Starting,
    Idle,
    SpeedUp
}
public enum ExhaustHealthCarState
{ 
 Normal,
 Damaged
}
public enum ParkState
{ 
 Idle,
 GotoPark,
 Crash,
 Parked
}
/// <summary>
/// Seventeen states, from Off at 0 through Nothing at 16, with Off as the default.
/// </summary>
public enum CarState
{
    Off,
    Starting,
    Idle,
    SpeedUp,
    Braking,
    Crash,
    PassengerExiting,
    PassengerEntering,
    PassengerWithShipmentWaiting,
    BeforeJump,
    Jump,
    Wasted,
    DriverOut,
    NIM_EndDay,
    NIM_Freeze,
    Skiper,
    Nothing
}
/// <summary>
/// A separate, shorter type from CarState. Idle is 2 and Braking is 4 in both, and Moving at 3
/// lines up with SpeedUp, but converting between the two types still needs a cast.
/// </summary>
public enum CarStatea
{
    Off,
    Starting,
    Idle,
    Moving,
    Braking
}

public enum PassengerType
{
	PesarBache_m,
	PesarJavan_m,
	Pirzan_f,
	Pirmard_m,
	Jahel_m,
	DokhtarJavan_f,
	SosanoDokhtaresh_f,
	KargarAfghani_m,
	MardBadansaz_m,
	MardMohtaram_m,
    Motad_m,
    Hoshangi_m
}
public enum DetectPassegerState
{
    Forward,
    Backward,
    NotAvailbe
}
public enum Gender
{
	Man,
	Women
}
public enum CrashType
{ 
	Forward,
	Backward,
	RightSide,
	LeftSide
}
public enum SwipeX
{ 
 Right,
 Left
}

public enum CarAudioState
{ 
 Off,
 Starting,
 Idle,
 StartEngine,
 StartMoving,
 Moving,
 Acc,
 Brake,
 Crash,
 HandBrake,
 AccMoving,
 Drift,
 DriftHandBrake
}
public enum StatePassenger
{
    Normal,
    InTaxi,
    ReadyForEntering

}
public enum HealthState
{
	Normal,
	HalfRuined,
	Ruined
}

public enum AdvancingMethod
{
    Walking,
    Flying
}

public enum StoreFsx
{ 
 Tap,
 Click
}
public enum TouchState
{
	Touching,
	None
}
/// <summary>
/// Green is 0, Yellow 1, Red 2; a default light state is Green.
/// </summary>
public enum TrafficLightState
{
    Green,
    Yellow,
    Red
}
public enum UIPanel
{
	LoginPage,
	LogoPage,
	FirstPage,
	SelectCar,
    SelectMap
}
/// <summary>
/// Backed by int; EqualTo is 0, MoreThan 1, MoreThanOrEqualTo 2, LessThan 3 and LessThanOrEqualTo
/// 4.
/// </summary>
public enum MatchingOperators : int
{
    EqualTo,
    MoreThan,
    MoreThanOrEqualTo,
    LessThan,
    LessThanOrEqualTo
}
public enum CameraMode
{ 
 BackView,
 SideView
}
/// <summary>
/// Values follow declaration order from Exit at 0 to CustomMessage at 43; dialog kinds appended
/// after CustomMessage leave every existing number unchanged.
/// </summary>
public enum SubDialogTypes
{
	Exit,
	NotEnoughCoin,
	GoToAdvertise,
	GoToAdvertiseWithDeleteAnother,
	RemoveAdvetise,
	NoInternetConnection,
	FreeCoinGiftTaked,
	FreeCoinGiftTaking,
	FreeCoinGiftTaghalob,
	SabteNamCarSuccesful,
	ServerNumberNotFind,
	ServerSuccesfull,
	ServerFriendFullFriend,
	ServerMineFully,
	ServerThisNumberUsed,
	ServerNoResponse,
	ServerYourNumberInput,
	ServerNoAvailbeNumber,
	CafeSuccesfullBuying,
	CafeFailBuying,
	BuyQuestSlutQuestion,
	WantToReapirBody,
	AvialbeMissionUpdatGame,
	SuccesfullWatchingAdsForConsumable,
	SuccesfullWatchingAdsForCoin,
	SuccesfullInstallingAdsForCoin,
	AdsFailed,
	AdsCancelledByUser,
	ExitStore,
	WantToExitGamePlayToStore,
	WantToExitGamePlayToMenu,
	SuccesfullWatchForTryAgin,
	OpenRateCafeBazzar,
    GameUpdate,
    WantResetGame,
    WantGoTutorial,
    WantExitTutorial,
    DailyRewardCoin,
    EasterEggConsumables,
    WantSeeVidoeAdAndGetCoin,
    NoVideoAdAvailbe,
    LeagueWinnig,
    LeagueRewardCarNotEnoughStar,
    CustomMessage
}
public enum FrequencyAbuseType
{
    Regular,
    LessFreq,
    MoreFreq
}
public enum QuestType : int
{
	CoverDistance,
	CoverDistanceOneGame,
	CoverDistanceInSideLanes,
	CoverDistanceInSideLanesOneGame,
	PickUpPassengers,
	PickUpPassengersOneGame,
	PickUpPassengerByHorn,
	PickUpPassengerByHornOneGame,
	PickUpSpecificPassenger,
	PickUpSpecificPassengerOneGame,
	DropOffPassengers,
	DropOffPassengersOneGame,
	DropOffSpecificPassengers,
	DropOffSpecificPassengersOneGame,
	AvoidAmbulance,
	AvoidAmbulanceOneGame,
	CoverDistanceWithGas,
	CoverDistanceWithGasOneGame,
	
	Crash,
	CrashBetween,
	CrashWithAmbulance,
	
	NearMiss,
	NearMissOneGame,
	
	Horn,
	HornOneGame,
	
	HitBumpWithGas,
	
	StopAtRedLight,
	StopAtRedLightOneGame,
	
	PassBumpEmptyBlock,
	
	Jump,
	JumpOneGame,
	
	FixYourCar,	
	FixSpecificPart,
	
	GetTickets,
	GetTicketsOneGame,
	
	FleePolice,
	
	HitCone,
	HitConeOneGame,
	
	PayTheBegger,
	
	ScarePeople,
	ScarePeopleOneGame,
	
	EarnMoney,
	EarnMoneyOneGame,
	
	
	GoTripOnePassengerOnly,
	
	GoMoreThanXSpeed,
	GoMoreThanXSpeedOneGame,
	
	GoLessThanXSpeed,
	GoLessThanXSpeedOneGame,
	
	
	FillYourCarWithPassengers,
	
	HaveFlatTyre,

	UseSecondChance,
	HornForSpecificCar,
	HitObstacle,
	CrashIntoSpecificCar,

    PlayGames,
    BuySomething,

	GereftanPolice,

    PassRedLight,

    /// <summary>
    /// Value 58, the number of quest types above it; inserting a quest type before it moves it to
    /// 59.
    /// </summary>
    LastItem
}
/// <summary>
/// Members mostly pair a taxi and a personal variant at even then odd values (0 and 1, 2 and 3).
/// The unpaired TaxiVan at 14 flips this, so taxi members are odd from 15 to 22, and the unpaired
/// member at 23 flips it back.
/// </summary>
public enum CarType
{
    TaxiPride,
    PersonalPride,
    TaxiRenault,
    PersonalRenault,
    TaxiPeugeot405,
    PersonalPeugeot405,
    TaxiSamand,
    PersonalSamand,
    TaxiPaykan,
    PersonalPaykan,
    TaxiL90,
    PersonalL90,
    TaxiPeugeot206,
    PersonalPeugeot206,
    TaxiVan,
    TaxiMegan,
    PersonalMegan,
    TaxiToyotaCameri,
    PersonalToyotaCameri,
    TaxiOldBenz,
    PersonalOldBenz,
    TaxiChevroletCamaro,
    PersonalChevroletCamaro,
    Nissan, 
    TaxiPK,
    PersonalPK,
    PersonalPeugeotSport206,
    PersonalSportMegan,
    PersonalSportPaykan,
    /// <summary>
    /// Last at 29; a default CarType is the first member at 0, not Notting.
    /// </summary>
    Notting
}
/// <summary>
/// Values are pinned from 0 to 3, one below each member's digit, so Type1 is 0 and reordering the
/// members keeps their numbers.
/// </summary>
public enum CarAudioType: int
{
	Type1 = 0,
	Type2 = 1,
	Type3 = 2, 
	Type4 = 3
}
public enum CarMusicMode
{ 
 All,
 One,
 Shuffle
}
public enum RadioState
{
 Music,
 Radio
}
public enum CoinBoardState
{ 
 Hide,
 Show
}
public enum mulctUiState
{ 
 Hide,
 Show
}
public enum GetOutDriverButtonState
{ 
 ActiveGetOut,
 ActiveGetIn,
 LockGetOut,
 DeactiveGetOut
}
public enum HandBrakeButtonState
{ 
 Active,
 Lock
}
public enum GamePlayHUDState
{ 
 Hide, 
 Start,
 Normal,
 ShowedDontTouchable,
 DriverOut,
 WaitForGetOutOrGo,
 MinigamePersuit
}
public enum CameraStates
{ 
 Init,
 Off,
 Starting,
 Idel,
 Acceleration,
 Braking,
 Crash,
 DriverOut,
 StartMinigamePersuit
}
public enum GameOverHUDState
{ 
 Hide,
 Show
}
public enum PauseHUDState
{ 
 Pause,
 Resume,
 Hide
}
public enum RepechageHUDState
{ 
 Hide,
 Show
}
public enum LoginState
{ 
 Offline,
 Online
}
public enum UiGroups
{ 
 None,
 General
}
public enum MouseOrTouchType
{ 
 None,
 TouchOrMouseDown,
 DetouchOrMouseUp,
 TouchingOrHold,
 Cancel
}
/// <summary>
/// Six kinds, from Overspeed at 0 to Mooii at 5.
/// </summary>
public enum Abuse
{
    Overspeed,
    Horn,
    Stop,
    CrossRoad,
    EscapeFromPolice,
    Mooii
}
public enum PoliceHUDState
{ 
 Hide,
 ShoW
}
public enum PoliceCarState
{
    Stand,
    Detecting,
    Gereftan
}
/// <summary>
/// Pile is 0, Tire 1, Oil 2 and BreakePad 3, and Pile is the default.
/// </summary>
public enum Consumables
{
    Pile,
    Tire,
    Oil,
    BreakePad
}
public enum ConsumableNotficationHUD
{ 
 Show,
 Hide
}
public enum StoreTabs
{ 
 MyCars,
 ShopCar,
 Driver,
 SpecialItems,
 Decorations,
 Musics,
 Horns,
 Clothes
}
public enum TrafficLightHUDState
{ 
 Hide,
 Show
}
public enum ExitingMode
{ 
 Green,
 Yellow,
 Red,
 OutOfLentgh
}
public enum StoryPassengerType
{ 
 Gholi,
 Soltan,
 Jaber
}
public enum SpeakersType
{ 
 Phone_Ahamd_Nazi,
 Phone_Ahamd_Soltan,
 Phone_Ahmad_FirstMan,
 Ahmad_Soltan,
 Ahmad_Jafar,
 Story,
 Ahmad_2
}
public enum EmergencyCarType
{ 
 Ambulance,
 AtashNeshani
}
/// <summary>
/// Eight members, from EndTime at 0 to Speed at 7.
/// </summary>
public enum AudioBools
{
    EndTime,
    Starting,
    StartEngine,
    Gas,
    Brake,
    Crash,
    HandBrake,
    Speed
}
public enum ParkingCarState
{ 
 InGarage,
 Out,
 Crashed
}
/// <summary>
/// Pinned values 0 to 3; an unset AdShowResult reads as Failed.
/// </summary>
public enum AdShowResult {
    Failed = 0,

    CancelledByUser = 1,

    Showed = 2,

    Installed = 3
}
/// <summary>
/// By position, Loader is 0 and Nim_MainMenu is 4.
/// </summary>
public enum Scenes
{
	Loader,
	Menu,
	Map,
	Store,
	Nim_MainMenu
}

public enum ChunkType
{
	Noraml,
	Alley,
	CrossRoad
}

/// <summary>
/// Pinned values 0 to 10, so an unset ShowAdResult reads as noInternetAccess.
/// </summary>
public enum ShowAdResult {
    noInternetAccess = 0,
    badTokenUsed = 1,
    noAdAvailable = 2,
    noAdReady = 3,
    internalError = 4,
    adAvailable = 5,
    adViewCompletely = 6,
    adClicked = 7,
    adImageClosed = 8,
    adVideoClosedAfterFulView = 9,
    adVideoClosedOnView = 10
}

public enum NIM_TriggerTypes
{
    Hotel,
    EnterCar,
    JaffarShop
}
