/*
 * Formats a date as a Persian-calendar year/month/day, followed by a weekday name. GetTime returns
 * the local-clock date at once. Later it passes a second string to the callback, built from the
 * fetched UTC time or, on error, from the local clock again.
 */
using UnityEngine;
using System;
using System.Globalization;

public class PersianTime : MonoBehaviour
{
		public PersianTime ()
		{

		}

		public string GetTime (Action<string> t)
		{
				DateTime now;
				String pDate;
				// Only the callback sees the fetched time; the return value below never waits for
				// it.
				WorldTime.Instance.FetchUctTime (

						onDone: (DateTime onDone) => {
					now = onDone;
					PersianCalendar pc = new PersianCalendar ();

					int year = pc.GetYear (now);
					int month = pc.GetMonth (now);
					int day = pc.GetDayOfMonth (now);

					// Month and day are not zero-padded, so the result reads like year/1/5, then
					// three spaces and the weekday.
					pDate = year + "/" + month + "/" + day + "   " + this.DayOfWeekName (now.DayOfWeek);
					t.Invoke (pDate);

				},
						onError: (string onError) => {
					now = System.DateTime.Now;
					PersianCalendar pc = new PersianCalendar ();

					int year = pc.GetYear (now);
					int month = pc.GetMonth (now);
					int day = pc.GetDayOfMonth (now);

					pDate = year + "/" + month + "/" + day + "   " + this.DayOfWeekName (now.DayOfWeek);
					t.Invoke (pDate);
				}

				);
				now = System.DateTime.Now;
				PersianCalendar pc2 = new PersianCalendar ();

				int year2 = pc2.GetYear (now);
				int month2 = pc2.GetMonth (now);
				int day2 = pc2.GetDayOfMonth (now);

				return pDate = year2 + "/" + month2 + "/" + day2 + "   " + this.DayOfWeekName (now.DayOfWeek);


		}

		public string DayOfWeekName (DayOfWeek d)
		{

				switch (d) {
				case DayOfWeek.Friday:
						return "ﻪﻌﻤﺟ";
				case DayOfWeek.Monday:
						return "ﻪﺒﻨﺷﻭﺩ";
				case DayOfWeek.Saturday:
						return "ﻪﺒﻨﺷ";
				case DayOfWeek.Sunday:
						return "ﻪﺒﻨﺸﻜﯾ";
				case DayOfWeek.Thursday:
						return "ﻪﺒﻨﺸﺠﻨﭘ";
				case DayOfWeek.Tuesday:
						return "ﻪﺒﻨﺷ ﻪﺳ";
				case DayOfWeek.Wednesday:
						return "ﻪﺒﻨﺷﺭﺎﻬﭼ";
				// Not reached for defined DayOfWeek values; it falls back to the Friday string.
				default:
						return "ﻪﻌﻤﺟ";
				}




		}
}
