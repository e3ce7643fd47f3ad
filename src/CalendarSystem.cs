/*
 * Works out which holiday day a fetched time falls on and caches the answer for EveryTime seconds.
 * GetEidDay answers from the cache, from a fixed test value, or by calling WorldTime.FetchUctTime
 * and passing the reply through Check. With no connection or on error it answers None. The
 * callback waits in a field between the request and OnDone or OnError, and Start primes the cache
 * five seconds after start.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class CalendarSystem : MonoBehaviour
{
    private static CalendarSystem _refrence = null;
    public static CalendarSystem Instance
    {
        get
        {
            return _refrence;
        }
    }
    public EidDay CurrentDay;
    public float EveryTime = 600;
    public float lastTime = 0;
    public bool TestMode = false;
    public EidDaysDate CharshanbeSooriDate;
    public EidDaysDate SizdebedarDate;
    public DateTime LastRefreshTime;
    public DateTime LastRefreshLocalTime;
    void Awake()
    {
        _refrence = this;
    }
    void OnDisable()
    {
        Destroy(_refrence);
    }
    Action<EidDay> _resultCatch;
    public void GetEidDay(Action<EidDay> result)
    {
        // Cached path: with lastTime 100 and Time.time 500, 400 is under the default 600, so
        // CurrentDay is returned. A lastTime of 0 means no check has finished yet.
        if (Time.time - lastTime < EveryTime && lastTime != 0)
        {
            result(CurrentDay);
        }
        else
        {
            // Test mode never sets lastTime, so every call comes back to this branch.
            if (TestMode)
            {
                LastRefreshTime = System.DateTime.Now;
                LastRefreshLocalTime = System.DateTime.Now;
                CurrentDay = EidDay.EidDay;
                result(EidDay.EidDay);
            }
            else
            {
                if (MainManager.Instance.HasConnection())
                {
                    // Only one callback is kept; a second call before the reply replaces the
                    // first.
                    _resultCatch = result;
                    WorldTime.Instance.FetchUctTime(OnDone, OnError);
                }
                else
                {
                    lastTime = Time.time;
                    CurrentDay = EidDay.None;
                    result(EidDay.None);
                }
            }
        }
    }
    private void OnError(string obj)
    {
        lastTime = Time.time;
        CurrentDay = EidDay.None;
        _resultCatch(EidDay.None);
    }
    private void OnDone(DateTime obj)
    {
        LastRefreshTime = obj;
        LastRefreshLocalTime = DateTime.Now;
        CurrentDay = Check(obj);
        lastTime = Time.time;
        _resultCatch(Check(obj));
    }
    /// <summary>
    /// Only the two configured months are tested. In the configured year the holiday runs from the
    /// day after CharshanbeSoori to the day before Sizdebedar within those two months. In any other
    /// year, only the rest of the CharshanbeSoori month counts, including its own day.
    /// </summary>
    public EidDay Check(DateTime obj)
    {
        if (obj.Year == CharshanbeSooriDate.Year)
        {
            if (obj.Month == CharshanbeSooriDate.Month)
            {
                if (obj.Day == CharshanbeSooriDate.Day)
                {
                    return EidDay.CharshanbeSoori;
                }
                else if (obj.Day > CharshanbeSooriDate.Day)
                {
                    return EidDay.EidDay;
                }
            }
            else if(obj.Month == SizdebedarDate.Month)
            {
                if (obj.Day == SizdebedarDate.Day)
                {
                    return EidDay.Sizdahbedar;
                }
                else if (obj.Day < SizdebedarDate.Day)
                {
                    return EidDay.EidDay;
                }
            }
        }
        if(obj.Month == CharshanbeSooriDate.Month && obj.Day >= CharshanbeSooriDate.Day)
        {
            return EidDay.EidDay;
        }
        return EidDay.None;
    }
    void Start()
    {
        Invoke("FirstCheck", 5);
    }
    void FirstCheck()
    {
        GetEidDay(o => { });
    }
    public enum EidDay
    {
        None,
        CharshanbeSoori,
        EidDay,
        Sizdahbedar
    }
    [Serializable]
    public class EidDaysDate
    {
        public int Year;
        public int Month;
        public int Day;
    }
}
