/*
 * Tracks named timers whose wait length and start time live in PlayerPrefs under keys built from
 * the name. A WaitClass therefore reads and writes the stored values instead of holding its own
 * copies. SetNewTimer writes both values and records the timer in WaitLists.
 */
using UnityEngine;
using System.Collections.Generic;

public class Nim_TimeWaiter : MonoBehaviour 
{
    public class WaitClass
    {
        public string Name; 
		
        /// <summary>
        /// Timers with the same name share keys, so creating a second one overwrites the first
        /// one's stored values.
        /// </summary>
        public WaitClass(string name, int waitTime,long startTime)
        {
            this.Name = name;
            WaitTimeSecond = waitTime;
            StartTime = startTime;
        }

        public int WaitTimeSecond
        {
            get
            {
                return PlayerPrefs.GetInt(Name + "NimTimeWaiterWaitTime");
            }
            set
            {
                PlayerPrefs.SetInt(Name + "NimTimeWaiterWaitTime", value);
            }
        }

        /// <summary>
        /// PlayerPrefs holds only ints, so the long is split into a high part and a low part. For
        /// example, 1234567 is stored as 12 and 34567 and read back as 12 * 100000 + 34567. The
        /// high part must fit in an int.
        /// </summary>
        public long StartTime
        {
            get
            {
                return PlayerPrefs.GetInt(Name + "NimTimeWaiterStartTime") * 100000L + PlayerPrefs.GetInt(Name + "NimTimeWaiterStartTime2");
            }
            set
            {
                PlayerPrefs.SetInt(Name + "NimTimeWaiterStartTime", (int)(value / 100000));
                PlayerPrefs.SetInt(Name + "NimTimeWaiterStartTime2", (int)(value % 100000));
            }
        }
    }

    public List<WaitClass> WaitLists = new List<WaitClass>();

    public void SetNewTimer(string name, int waitTimeSecond, long startTime)
    {
        WaitClass newTime = new WaitClass(name, waitTimeSecond, startTime);
        WaitLists.Add(newTime);
    }

    private void SaveList()
    {

    }

}
