/*
 * Runs a daily reward page. It asks the calendar which special day it is and compares the stored
 * last-claim day of year with today's to pick a State. Refresh then sets up the collect button or
 * countdown timer, and ShowPage lays out one gift button per DailyRewards entry. Claim progress is
 * kept in PlayerData under three keys. Active(true) also scrolls the content strip from the far
 * end to today's gift with an eased animation that Update drives frame by frame, locking the
 * scroll rect and arrows until it ends. While today's reward is used, Update counts down to the
 * next midnight from a fetched UTC time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using BankClock;
using System;
using RTLService;

public class DailyRewardSystem : MonoBehaviour {
	/// <summary>
	/// Last instance whose Awake ran, exposed through Instance.
	/// </summary>
	private static DailyRewardSystem _refrence = null;
    public static DailyRewardSystem Instance { get { return _refrence; } }

    /// <summary>
    /// Result of the latest Check delivered to Refresh; Update shows the countdown only while it is
    /// ThisDayUsed.
    /// </summary>
    public State CurrentState;
    /// <summary>
    /// Labels indexed by day offset; the last entry is a template whose {0} is replaced by the
    /// offset, see GetCurrentDayFarsiName.
    /// </summary>
    public string[] NextDaysFarsiName;
    public GameObject LoadingObj;
    private NemoEaseMode ease;

	void Awake () {
		_refrence = this;		
	}

	void OnDisable () {
		Destroy (_refrence);
	}

	/// <summary>
	/// Day of year of the last claim; -1 means nothing has been claimed yet, which Check reports as
	/// FirstDaily.
	/// </summary>
	public int LastCorrectRewardDay { get { return PlayerData.GetInt ("DailyLastCorrectRewardDay", -1); } set { PlayerData.SetInt ("DailyLastCorrectRewardDay", value); } }
	/// <summary>
	/// Day of year on which the current streak began; Distace measures today's gift index from it.
	/// </summary>
	public int FirstCorrectRewardDay { get { return PlayerData.GetInt ("DailyFirstCorrectRewardDay", 0); } set { PlayerData.SetInt ("DailyFirstCorrectRewardDay", value); } }
	/// <summary>
	/// Index into DailyRewards of the next reward to grant; OnCollectClick increments it and
	/// Refresh resets it to 0 whenever a streak starts over.
	/// </summary>
	public int CurrentDay { get { return PlayerData.GetInt ("DailyCorrentDay", 0); } set { PlayerData.SetInt ("DailyCorrentDay", value); } }


	public enum DailyRewardCat
	{
		Coin,FreeConsumbale,AllConsulables,Car
	}

	/// <summary>
	/// One configured reward: Coin uses Value, FreeConsumbale uses ConsumablesType, and Car uses
	/// CarType, MySprite and FarsiName; Name is only the inspector label built by OnValidate.
	/// </summary>
	[System.Serializable]public class DailyReward
	{
        [HideInInspector]
        public string Name;
        public DailyRewardCat Type;
        public int Value;
        public Consumables ConsumablesType;
        public CarType CarType;
        public Sprite MySprite;
        public string FarsiName;
    }


    public DailyReward[] DailyRewards;

    public enum State {
        NotAvailble,FirstDaily,LastDayUsed,MoreThanOneDay,ThisDayUsed
    }

    /// <summary>
    /// Days elapsed since the streak began, e.g. a streak started on day 100 viewed on day 102
    /// gives 2; ShowPage and Active treat gift i as today's gift when i - Distace() is 0.
    /// </summary>
    public int Distace() {
        return CalendarSystem.Instance.LastRefreshTime.DayOfYear - FirstCorrectRewardDay;
    }

    /// <summary>
    /// Editor callback that rebuilds each entry's label, e.g. a third entry of type Coin with Value
    /// 50 becomes "Day3 - Coin - 50"; Car and AllConsulables labels end after the type.
    /// </summary>
    void OnValidate () {
		for (int i = 0; i < DailyRewards.Length; i++) {
			DailyRewards [i].Name = "Day" + (i + 1).ToString() + " - " + DailyRewards [i].Type.ToString();
			switch (DailyRewards [i].Type) {
				case DailyRewardCat.Coin:
				DailyRewards [i].Name += " - " + DailyRewards [i].Value.ToString();
					break;
				case DailyRewardCat.FreeConsumbale:
				DailyRewards [i].Name += " - " + DailyRewards [i].ConsumablesType.ToString();
					break;
			}
		}
	}

    public bool FirstShow = false;

	/// <summary>
	/// Opens the page with the scroll animation only when there is a connection, the current
	/// features enable daily rewards, and Check reports a claimable state; NotAvailble and
	/// ThisDayUsed open nothing.
	/// </summary>
	public void CheckForFirstShow ()
	{
        if (!MainManager.Instance.HasConnection()) {
            return;
        }
        if (!FeaturesSystem.Instance.GetCurrentFeatures().DailyReward)
        {
            return;
        }
		Check (delegate(State result) {
			switch (result) {
			case State.FirstDaily:
				Active (true);
				break;
			case State.LastDayUsed:
				Active (true);
				break;
			case State.MoreThanOneDay:
				Active (true);
				break;
			}
		});
    }

	/// <summary>
	/// Decides the state through the calendar's callback, so the result arrives in action rather
	/// than as a return value. Rewards exist only on the three listed special days, and any other
	/// day is NotAvailble. On those days the last claim day is compared with today: a last claim on
	/// 120 gives ThisDayUsed on day 120, LastDayUsed on 121 and MoreThanOneDay on 123.
	/// </summary>
	public void Check (Action<State> action)
	{
		CalendarSystem.Instance.GetEidDay (delegate(CalendarSystem.EidDay result) {
			switch (result) {
			case CalendarSystem.EidDay.None:
				action.Invoke (State.NotAvailble);
				break;
			case CalendarSystem.EidDay.CharshanbeSoori:
			case CalendarSystem.EidDay.EidDay:
			case CalendarSystem.EidDay.Sizdahbedar:
				if (LastCorrectRewardDay == -1) {
					action.Invoke (State.FirstDaily);
				} else if (LastCorrectRewardDay == CalendarSystem.Instance.LastRefreshTime.DayOfYear) {
					action.Invoke (State.ThisDayUsed);
				} else if (CalendarSystem.Instance.LastRefreshTime.DayOfYear - LastCorrectRewardDay == 1) {
					action.Invoke (State.LastDayUsed);
				} else {
					action.Invoke (State.MoreThanOneDay);
				}
				break;
			default:
				action.Invoke (State.NotAvailble);
				break;
			}
		});
	}

	/// <summary>
	/// Root of the page; hidden when the state is NotAvailble.
	/// </summary>
	public GameObject PageGameObject;

	#region "Prefab And Content"
	public DailyRewardDayGiftUI PrefabButton;
    /// <summary>
    /// Gift buttons, created once by ShowPage while this array is empty, one per DailyRewards
    /// entry.
    /// </summary>
    public DailyRewardDayGiftUI[] MyDailysButton;
    public RectTransform ContentRectTransform;

    /// <summary>
    /// Index of today's gift button, set by ShowPage and marked used by OnCollectClick.
    /// </summary>
    public int ActiveButtonNumber = 0;
	#endregion

	#region "Button UI"

	public GameObject CollectButtonGameObject;

	/// <summary>
	/// Whether today's reward is claimed; OnCollectClick returns early while it is true, and
	/// ShowPage passes it to every button.
	/// </summary>
	public bool ThisDayUsed = false;

    public GameObject TimerGameObejct;
    public Clock MyTimer;

	/// <summary>
	/// Always refreshes; with WithAnimation it also finds today's gift index, locks scrolling,
	/// jumps the strip to the far end and animates back to that gift.
	/// </summary>
	public void Active (bool WithAnimation = false)
	{
		Refresh ();
		
		if (WithAnimation) {
			
			// Picks the index equal to Distace(); if none matches, current keeps its previous
			// value.
			for (int i = 0; i < DailyRewards.Length; i++) {
				if ((i - Distace ()) == 0) {
					current = i;
					changed = i;
				}
			}

            
            MyScrollRect.enabled = false;
            RightArrow.interactable = false;
            LeftArrow.interactable = false;

            Vector2 temp = ContentRectTransform.anchoredPosition;
            // Starting x: with 7 rewards and DistanceGifts 30, this is 7 * 247 - 180 = 1549.
            temp.x = DailyRewards.Length * (217 + DistanceGifts) - 180;
            ContentRectTransform.anchoredPosition = temp;

            // Three-second cubic ease to current * 247, beginning after FirstWait seconds; Move
            // takes its start from the anchored position set just above.
            Move(temp.x, (current) * (217 + DistanceGifts) , 3, NemoEaseMode.CubicInOut, FirstWait);

        }
    }

    /// <summary>
    /// Delay in seconds before the opening scroll; Move stores it as a negative countingTime.
    /// </summary>
    public float FirstWait = 1;

    void Update() {
        if (isCounting)
        {
            countingTime += Time.deltaTime;
            // countingTime starts at -wait, so the strip holds still until the delay has passed.
            if (countingTime <= 0)
            {
                return;
            }
            // rate is the eased fraction of elapsed time over countingDuration; once it reaches 1,
            // the strip snaps to the target and the scroll rect and arrows unlock.
            float rate = MathHelper.GetEaseFlow(countingTime / countingDuration, ease);
            if (rate >= 1)
            {

                Vector2 temp = ContentRectTransform.anchoredPosition;
                temp.x = _targetPosition;
                ContentRectTransform.anchoredPosition = temp;
                MyScrollRect.enabled = true;
                RightArrow.interactable = true;
                LeftArrow.interactable = true;

                isCounting = false;
            }
            else
            {
                Vector2 temp = ContentRectTransform.anchoredPosition;
                temp.x = Mathf.Lerp(_startPosition, _targetPosition, rate);
                ContentRectTransform.anchoredPosition = temp;
            }
        }
        // Advances the fetched UTC time by one second per real second; _canReject blocks a new
        // AddSecond coroutine until the previous one has finished.
        if (_timeServerSync && _canReject)
        {
            _canReject = false;
            StartCoroutine(AddSecond(1, 1));
        }
        if (CurrentState == State.ThisDayUsed)
        {
            // The midnight after LastDateTime is its next day minus that day's time of day; e.g.
            // at 22:30:00 this leaves 5400 seconds.
            DateTime nextDay = LastDateTime.AddDays(1);
            TimeSpan timeOfDay = new TimeSpan(nextDay.Hour, nextDay.Minute, nextDay.Second);
            DateTime nextMidnight = nextDay - timeOfDay;
            TimeSpan remaining = nextMidnight - LastDateTime;
            MyTimer.ShowTime(Convert.ToInt32(remaining.TotalSeconds));
            // With one second left, clearing the sync flag makes this fire once. Active reruns
            // Refresh, whose Check callback hides the loading object again.
            if (_timeServerSync && Convert.ToInt32(remaining.TotalSeconds) == 1)
            {
                LoadingObj.SetActive(true);
                _timeServerSync = false;
                Active(false);
            }
        }
    }

    /// <summary>
    /// Length in seconds of the current scroll animation; every Move overwrites it.
    /// </summary>
    public float countingDuration = 1;

    /// <summary>
    /// True while no AddSecond coroutine is pending.
    /// </summary>
    private bool _canReject = true;
	/// <summary>
	/// Applies the state from Check. A first or broken streak restarts at reward 0 from today, and
	/// a consecutive day keeps the streak. A claimed day hides the collect button and starts a UTC
	/// fetch for the countdown. Every state except NotAvailble ends in ShowPage.
	/// </summary>
	public void Refresh ()
	{
		#region "check"
		Check (delegate(State result) {
			CurrentState = result;
			LoadingObj.SetActive(false);
			switch (result) {

			case State.NotAvailble:
				PageGameObject.SetActive (false);
				// This return leaves only the callback, so ShowPage is skipped and the page stays
				// hidden.
				return;
			case State.FirstDaily:
				FirstCorrectRewardDay = CalendarSystem.Instance.LastRefreshTime.DayOfYear;
				CurrentDay = 0;
				CollectButtonGameObject.SetActive (true);
				TimerGameObejct.SetActive (false);
				ThisDayUsed = false;
                _timeServerSync = false;
				break;
			case State.LastDayUsed:
				CollectButtonGameObject.SetActive (true);
				TimerGameObejct.SetActive (false);
				ThisDayUsed = false;
                _timeServerSync = false;
                break;
			case State.MoreThanOneDay:
				FirstCorrectRewardDay = CalendarSystem.Instance.LastRefreshTime.DayOfYear;
				CurrentDay = 0;
				CollectButtonGameObject.SetActive (true);
				TimerGameObejct.SetActive (false);
				ThisDayUsed = false;
                _timeServerSync = false;
				break;
			case State.ThisDayUsed:
				CollectButtonGameObject.SetActive (false);
				TimerGameObejct.SetActive (true);
				// The countdown stays off until FetchUctTime answers, because Update needs
				// LastDateTime set first.
				_timeServerSync = false;
				WorldTime.Instance.FetchUctTime (delegate(DateTime a) {
					LastDateTime = a;
					_timeServerSync = true;
				});
				ThisDayUsed = true;
				break;
			}
			ShowPage ();
		});
		#endregion
	}
    public bool FirstPageShow = false;

	private bool _timeServerSync = false;
	private DateTime LastDateTime;
	/// <summary>
	/// Waits t seconds, moves the countdown clock forward by v seconds, then allows the next tick.
	/// </summary>
	IEnumerator AddSecond(float t,int v)
	{
		yield return new WaitForSeconds (t);
		LastDateTime = LastDateTime.AddSeconds (v);
		_canReject = true;
    }



    /// <summary>
    /// Creates the buttons on first use, then gives each one its index, its offset from today and
    /// whether today is used. It then sizes the content to fit every gift.
    /// </summary>
    public void ShowPage ()
	{
        PageGameObject.SetActive(true);

        if (MyDailysButton.Length == 0)
        {

            MyDailysButton = new DailyRewardDayGiftUI[DailyRewards.Length];
            for (int i = 0; i < DailyRewards.Length; i++)
            {
                MyDailysButton[i] = (Instantiate(PrefabButton));
                MyDailysButton[i].MyRectTransform.parent = ContentRectTransform;
            }
        }

        for (int i = 0; i < DailyRewards.Length; i++)
        {
			MyDailysButton [i].Active (i, i - Distace(),ThisDayUsed);

			if ((i - Distace ()) == 0) {
				ActiveButtonNumber = i;
			}

        }
		// Width is 360 plus one button width and gap per reward, e.g. 7 rewards with width 217 and
		// gap 30 give 360 + 7 * 247 = 2089; this reads MyDailysButton[0], so DailyRewards needs at
		// least one entry.
		ContentRectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal , 360 + DailyRewards.Length * (MyDailysButton[0].MyRectTransform.sizeDelta.x + DistanceGifts));
    }

    public void RefrehsButtons() {

    }

	/// <summary>
	/// Label for a day offset. -1 and -2 have fixed strings, and other negatives fill a pattern
	/// with the absolute offset through PersianText.FromEnglishNumber. Offsets below
	/// NextDaysFarsiName.Length - 1 index the array directly, and larger ones fill {0} in its last
	/// entry; with 4 names, n = 2 returns entry 2 and n = 5 returns entry 3 with {0} replaced by 5.
	/// </summary>
	public string GetCurrentDayFarsiName (int n)
	{
		if (n < 0) {
            if (n == -1)
            {
                return "ﺯﻭﺮﯾﺩىﺪﯿﻋ";
            }
            if (n == -2)
            {
                return  "ﺯﻭﺮﯾﺮﭘىﺪﯿﻋ";
            }
            return PersianText.PersianText.FromEnglishNumber(("ﺶﯿﭘ ﺯﻭﺭ n").Replace("n", (-n).ToString()) + "ىﺪﯿﻋ");
		} else if (n < NextDaysFarsiName.Length - 1) {
			return NextDaysFarsiName [n];
		} else {
			string tempString = NextDaysFarsiName [NextDaysFarsiName.Length - 1];
			tempString = tempString.Replace ("{0}", n.ToString());

			return tempString;
		}
	}

	/// <summary>
	/// Grants DailyRewards[CurrentDay], then advances CurrentDay, stores today as the last claim
	/// day and marks today's button used. Active(false) re-checks, which now lands on ThisDayUsed
	/// and shows the timer. AllConsulables grants nothing.
	/// </summary>
	public void OnCollectClick ()
	{
		if (ThisDayUsed) {
			return;
		}
		switch (DailyRewards[CurrentDay].Type) {
		case DailyRewardCat.Coin:
			MainManager.Instance.Coin += (int)DailyRewards [CurrentDay].Value;
			SubDialogSystem.Instance.ShowSubDialog (SubDialogTypes.DailyRewardCoin);
			break;
		case DailyRewardCat.FreeConsumbale:
			// Grants one stored easter-egg consumable of the configured type.
			PlayerInformation.Instance.SetEasterEggConsumbaleNumber(DailyRewards[CurrentDay].ConsumablesType,1);
			break;
		case DailyRewardCat.AllConsulables:
            break;
        case DailyRewardCat.Car:
            PlayerInformation.Instance.AddCar(DailyRewards[CurrentDay].CarType);
            ShowThingsSystem.Instance.Active(DailyRewards[CurrentDay].MySprite, RTL.GetText(DailyRewards[CurrentDay].FarsiName, RTL.NumberFormat.English));
            break;
        }
		// The next claim indexes DailyRewards with this value, so it has to stay below
		// DailyRewards.Length.
		CurrentDay ++;
		LastCorrectRewardDay = CalendarSystem.Instance.LastRefreshTime.DayOfYear;
        MyDailysButton[ActiveButtonNumber].SetUsed();
        ThisDayUsed = true;
		Active (false);
	}

	public void Close ()
	{
		PageGameObject.SetActive (false);
	}

	#endregion
	#region "Scrola"
	public ScrollRect MyScrollRect;
	public Button RightArrow,LeftArrow;
    public int DistanceGifts = 30;
    /// <summary>
    /// Gift index the opening scroll ends on.
    /// </summary>
    int current = 0;

	int changed = 0;
	

    /// <summary>
    /// Finds the gift whose slot position i * (width + gap) lies closest to the content x, starting
    /// from slot 0; the strict comparison means ties keep the lower index.
    /// </summary>
    public int GetNearNumber()
    {
        float min = 0 * (MyDailysButton[0].MyRectTransform.sizeDelta.x + DistanceGifts);
		min = Mathf.Abs(min - ContentRectTransform.anchoredPosition.x);
        int tmpMin = 0;
        for (int i = 0; i < DailyRewards.Length; i++)
        {
			if(Mathf.Abs(i * (MyDailysButton[0].MyRectTransform.sizeDelta.x + DistanceGifts) - ContentRectTransform.anchoredPosition.x) < min)
            {
				min = Mathf.Abs(i * (MyDailysButton[0].MyRectTransform.sizeDelta.x + DistanceGifts) - ContentRectTransform.anchoredPosition.x);
                tmpMin = i;
            }
        }
        return tmpMin;
    }

    /// <summary>
    /// Converts an x position to the nearest slot index, e.g. with a 247 slot, x 600 gives 2.43,
    /// which rounds to 2.
    /// </summary>
    public int GetCurrentNumber(float x)
    {
        float size = (MyDailysButton[0].MyRectTransform.sizeDelta.x + DistanceGifts);
        float value = (x / size);
        return Mathf.RoundToInt(value);
    }

    private float _targetPosition,_startPosition;
    private float countingTime = 0;
    private bool isCounting = false;
	/// <summary>
	/// Starts an animation from the current anchored x to end, over dur seconds with the given
	/// ease, after wait seconds; Update advances it. Calling it mid-animation restarts from
	/// wherever the strip is now.
	/// </summary>
	public void Move (float start,float end,float dur, NemoEaseMode ease, float wait = 0) {
        this.ease = ease;

        countingTime = -wait;
        isCounting = true;
        _targetPosition = end;
        _startPosition = ContentRectTransform.anchoredPosition.x;
        countingDuration = dur;
    }

    /// <summary>
    /// Steps one slot toward index 0. While an animation runs, it measures from the animation's
    /// target, so quick repeated clicks add up slot by slot; it does nothing at slot 0.
    /// </summary>
    public void OnRightClick()
    {
        int cur = 0;
        if (isCounting) {
            cur = GetCurrentNumber(_targetPosition);
            if (cur > 0)
            {
				Move(_targetPosition, (cur - 1) * (MyDailysButton[0].MyRectTransform.sizeDelta.x + DistanceGifts),0.5f,NemoEaseMode.Linear);
            }
        }
        else
        {
            cur = GetCurrentNumber(ContentRectTransform.anchoredPosition.x);
            if (cur > 0)
            {
				Move(ContentRectTransform.anchoredPosition.x, (cur - 1) * (MyDailysButton[0].MyRectTransform.sizeDelta.x + DistanceGifts), 0.5f, NemoEaseMode.Linear);
            }
        }
    }

    /// <summary>
    /// Steps one slot toward the last gift with the same target handling, stopping at
    /// DailyRewards.Length - 1.
    /// </summary>
    public void OnLeftClick()
    {
        int cur = 0;

        if (isCounting)
        {
            cur = GetCurrentNumber(_targetPosition);
			if (cur < DailyRewards.Length - 1)
            {
				Move(_targetPosition, (cur + 1) * (MyDailysButton[0].MyRectTransform.sizeDelta.x + DistanceGifts), 0.5f, NemoEaseMode.Linear);
            }
        }
        else
        {
            cur = GetCurrentNumber(ContentRectTransform.anchoredPosition.x);
			if (cur < DailyRewards.Length - 1)
            {
				Move(ContentRectTransform.anchoredPosition.x, (cur + 1) * (MyDailysButton[0].MyRectTransform.sizeDelta.x + DistanceGifts), 0.5f, NemoEaseMode.Linear);
            }
        }
    }

    #endregion

}
