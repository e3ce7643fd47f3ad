/*
 * Persistent game-day clock. Elapsed seconds, day count and an active flag are stored in
 * PlayerData. The seconds map linearly onto hours StartOfDayTime..EndOfDayTime. AddTime advances
 * the day, clamps it at OneDayTime and raises OnEndDayEvent once. GoTommarow starts the next day
 * and raises OnStartNewDayEvent. A UI clock can be hidden, shown large or shown small.
 */
using UnityEngine;

public class GameTimeManager : MonoBehaviour {

	private static GameTimeManager _Refrence = null;
	public float OneDayTime = 1800; //second
	public float StartOfDayTime = 8; //hour
	public float EndOfDayTime = 17;
	public GameObject MyGameObejct;
	public RectTransform ClockTransform;
	public Vector2 BigPos; public Vector3 BigSize;
	public Vector2 SmallPos; public Vector3 SmallSize;
	public delegate void EndDayEventDelegate();
	public event EndDayEventDelegate OnEndDayEvent;
	public event EndDayEventDelegate OnStartNewDayEvent;

	public enum TimeClockState
	{
		Hidden,Big,Small
	}
	/// <summary>
	/// Starts as Small so that Awake's assignment of Hidden counts as a change and actually hides
	/// the clock.
	/// </summary>
	private TimeClockState _currentTimeClockState = TimeClockState.Small;

	public TimeClockState CurrentTimeSelect
	{
		get
		{
			return _currentTimeClockState;
		}
		// Acts only on a change. Setting the current state again does not reapply position or
		// scale.
		set
		{
			if(_currentTimeClockState != value)
			{
				_currentTimeClockState = value;
				switch(_currentTimeClockState)
				{
				case TimeClockState.Hidden:
					MyGameObejct.SetActive(false);
					break;
				case TimeClockState.Big:
					MyGameObejct.SetActive(true);
					ClockTransform.anchoredPosition = BigPos;
					ClockTransform.localScale = BigSize;
					break;
				case TimeClockState.Small:
					MyGameObejct.SetActive(true);
					ClockTransform.anchoredPosition = SmallPos;
					ClockTransform.localScale = SmallSize;
					break;
				default:
					break;
				}
			}
		}
	}

	public static GameTimeManager Instance
	{
		get
		{
			return _Refrence;
		}
	}

	void Awake()
	{
		// Each Awake overwrites the reference, so the last instance to wake wins.
		_Refrence = this;
		CurrentTimeSelect = TimeClockState.Hidden;
	}


	void Update()
	{
		// In debug builds only, holding Space and T together advances the day at real-time speed.
		if(Debug.isDebugBuild && Input.GetKey(KeyCode.Space) && Input.GetKey(KeyCode.T))
		{
			AddTime(Time.deltaTime);
		}
	}

	public float CurrentTime
	{
		get
		{
			return PlayerData.GetFloat("tdct",0);
		}
		set
		{
			PlayerData.SetFloat("tdct",value);
		}
	}
	public int CurrentDay
	{
		get
		{
			return PlayerData.GetInt("tdcd",0);
		}
		set
		{
			PlayerData.SetInt("tdcd",value);
		}
	}
	public bool DayActive
	{
		get
		{
			return PlayerData.GetInt("tdda",1) == 1;
		}
		set
		{
			int val = value ? 1 : 0;
			PlayerData.SetInt("tdda",val);
		}
	}

	/// <summary>
	/// Once the total reaches OneDayTime, time is clamped to exactly that value and the day goes
	/// inactive. The end event fires once, because later calls land in the inactive branch. With
	/// 1800 s days, 1790 plus 15 gives 1800 and the event fires.
	/// </summary>
	public void AddTime(float time)
	{
		if(DayActive)
		{
			if(CurrentTime + time >= OneDayTime)
			{
				CurrentTime = OneDayTime;
				DayActive = false;
				if(OnEndDayEvent != null)
					OnEndDayEvent.Invoke();
			}
			else
			{
				CurrentTime += time;
			}
		}
		else
		{
			// Reactivates only when the time has been lowered externally. The time passed in on
			// this call is not added.
			if(CurrentTime < OneDayTime)
			{
				DayActive = true;
			}
		}
	}

	public void GoTommarow()
	{
		DayActive = true;
		CurrentTime = 0;
		CurrentDay ++;
		if(OnStartNewDayEvent != null)
			OnStartNewDayEvent.Invoke();
	}


	public float GetTimeOfDay()
	{
		// Converts seconds to an hour. With the defaults, 900 of 1800 seconds gives 12.5.
		return Mathf.Lerp(StartOfDayTime,EndOfDayTime,CurrentTime / OneDayTime);
	}

	public bool IsEndOfDay {
		get {
			// Within 0.1 s of the clamped end value counts as the end of the day.
			return Mathf.Abs(CurrentTime - OneDayTime) < 0.1f;
		}
	}
}
