/*
 * Formats time counts as text and exposes itself through a static Instance set in Awake.
 * TimeToString returns a zero-padded "00:00" pair. TimeToStringFarsi builds a phrase of hour,
 * minute and optional second parts joined by a separator literal. Both split the input by repeated
 * subtraction rather than division.
 */
using UnityEngine;

/// <summary>
/// مخصوص کارهای شخصی
/// </summary>
public class Tools : MonoBehaviour
{
    /// <summary>
    /// Set by the most recent Awake; OnDisable destroys the component being disabled.
    /// </summary>
    static Tools _refrence = null;

    public static Tools Instance
    {
        get { return _refrence; }
    }

    void Awake()
    {
        _refrence = this;
    }

    void OnDisable()
    {
        Destroy(this);
    }

    #region *** توابع ***

    #region *** TimeToString ***
    /// <summary>
    /// یک عدد 
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public string TimeToString(int time)
    {
        // Each 60 subtracted adds one to Hour, and the remainder becomes Min. For example, 125
        // gives Hour 2 and Min 5 and returns "02:05". An exact multiple such as 120 leaves
        // remainder 0 and gives "02:00". Zero or negative input returns "00:00".
        int catch_time = time;

        int Hour = 0;
        int Min = 0;

        while (catch_time > 0)
        {
            if ((catch_time - 60) >= 0)
            {
                catch_time -= 60;
                Hour++;
            }
            else
            {
                Min = catch_time;
                break;
            }
        }
        // ToString("00") pads to at least two digits but never cuts, so an input of 9000 gives
        // "150:00".
        return Hour.ToString("00") + ":" + Min.ToString("00");
    }
    #endregion TimeToString

    #region *** TimeToStringFarsi ***
    /// <summary>
    /// تبدیل عدد به متن فارسی
    /// </summary>
    /// <param name="time">building.TimeToSpend</param>
    /// <param name="WithSecond">باید ثانیه هم در نظر گرفته شود</param>
    /// <returns></returns>
    public string TimeToStringFarsi(int time, bool WithSecond = false)
    {
        // Takes off 3600 and then 60 in turn; for example, 3725 gives Hour 1, Min 2 and Second 5.
        int catch_time = time;

        int Hour = 0;
        int Min = 0;
        int Second = 0;

        while (catch_time > 0)
        {
            if ((catch_time - 3600) >= 0)
            {
                catch_time -= 3600;
                Hour++;
            }
            else if ((catch_time - 60) >= 0)
            {
                catch_time -= 60;
                Min++;
            }
            else
            {
                Second = catch_time;
                break;
            }
        }

        // h starts null and grows only when a counted part is nonzero. An input with every counted
        // part at zero therefore returns null: for example 0, or 45 without WithSecond.
        string h = null;

        //    اینجا قرار است که اگر مقداری وجود داشت آن را در حافظه قرار دهیم
        bool ins=false;
        if (WithSecond)
        {

            // Parts are appended seconds first, then minutes, then hours, each as its label
            // literal followed by the count. ins marks that a part is already in h, so the
            // separator literal is inserted between parts. For 3725 all three parts appear with
            // two separators.
            if (Second > 0)
            {
                h = h + "ﻪﯿﻧﺎﺛ " + Second;
                ins = true;
            }


            if (Min > 0)
            {
                if (ins)
                {
                    h = h + " و ";
                    ins = false;
                }
                h = h + "ﻪﻘﯿﻗﺩ " + Min;
                ins = true;
            }
            if (Hour > 0)
            {
                if (ins)
                {
                    h = h + " و ";
                    ins = false;
                }
                h = h + "ﺖﻋﺎﺳ " + Hour;
            }
        }
        else
        {
            // Without WithSecond the seconds are dropped, not rounded: 3725 yields only the minute
            // and hour parts.
            if (Min > 0)
            {
                h = h + "ﻪﻘﯿﻗﺩ " + Min;
                ins = true;
            }
            if (Hour > 0)
            {
                if (ins)
                {
                    h = h + " و ";
                    ins = false;
                }
                h = h + "ﺖﻋﺎﺳ " + Hour;
            }
        }
        return h;
    }
    #endregion TimeToStringFrasi

    #endregion توابع   
}
