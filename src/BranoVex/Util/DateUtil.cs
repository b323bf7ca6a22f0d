/*
 * Date and time helpers built around the Unix epoch. They convert between epoch milliseconds and
 * DateTime, and format countdowns and month-day-year strings with English month names and ordinal
 * suffixes.
 */
using System;

namespace BranoVex.Util
{
	public class DateUtil
	{
		private static readonly DateTime Jan1st1970 = new DateTime
			(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// Indexed directly by day of month, so slot 0 is empty and slots 1 to 31 hold the suffix;
		/// for example, 22 maps to "nd".
		/// </summary>
		private static readonly string[] ordinals = new []
		{
			string.Empty,
			"st", "nd", "rd",
			"th", "th", "th",
			"th", "th", "th",
			"th", "th", "th",
			"th", "th", "th",
			"th", "th", "th",
			"th", "th", "st",
			"nd", "rd", "th",
			"th", "th", "th",
			"th", "th", "th",
			"st"
		};

		public static long CurrentEpocTimeMillis ()
		{
			return (long)(DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
		}

		public static DateTime GetDateTime(long milliseconds)
		{
			// Adds 10,000 ticks per millisecond to the epoch, then shifts by the current
			// local-minus-UTC offset so the result reads as local time.
			return new DateTime(Jan1st1970.Ticks + (milliseconds * 10000)) + (DateTime.Now - DateTime.UtcNow);
		}

		public static string GetHoursMinutesLeftString (TimeSpan timeRemaining)
		{
			// Days are folded into hours and the hours are not padded, so 1 day 2 h 5 min gives
			// "26:05".
			return string.Format ("{0}:{1}",
			                      (timeRemaining.Days * 24) + timeRemaining.Hours,
			                      timeRemaining.Minutes.ToString ("D2"));
		}

		public static string GetHoursMinutesSecondsLeftString (TimeSpan timeRemaining)
		{
			return string.Format ("{0}:{1}:{2}",
			                      (timeRemaining.Days * 24) + timeRemaining.Hours,
			                      timeRemaining.Minutes.ToString ("D2"),
			                      timeRemaining.Seconds.ToString ("D2"));
		}

		public static string GetMonthDayYear (DateTime dateTime)
		{
			var month = ConvertMonthToName (dateTime.Month);
			var day = dateTime.Day;
			var year = dateTime.Year;

			return string.Format ("{0} {1}{2}, {3}",
			                      month, day, ordinals[day], year);
		}

		/// <summary>
		/// Months outside 1 to 12 return "Undefined"; shortName defaults to the three-letter form.
		/// </summary>
		public static string ConvertMonthToName (int month, bool shortName = true)
		{
			string name = "Undefined";

			switch (month)
			{
				case 1: name = shortName ? "Jan" : "January"; break;
				case 2: name = shortName ? "Feb" : "February"; break;
				case 3: name = shortName ? "Mar" : "March"; break;
				case 4: name = shortName ? "Apr" : "April"; break;
				case 5: name = shortName ? "May" : "May"; break;
				case 6: name = shortName ? "Jun" : "June"; break;
				case 7: name = shortName ? "Jul" : "July"; break;
				case 8: name = shortName ? "Aug" : "August"; break;
				case 9: name = shortName ? "Sep" : "September"; break;
				case 10: name = shortName ? "Oct" : "October"; break;
				case 11: name = shortName ? "Nov" : "November"; break;
				case 12: name = shortName ? "Dec" : "December"; break;
				default: break;
			}

			return name;
		}
	}
}
