/*
 * Formats selected TimeSpan components, always in days, hours, minutes, seconds order, each
 * followed by the next separator from a list.
 */
using System;
using System.Linq;
using System.Text;
using BranoVex.Util.Extension;

namespace BranoVex.Util.Extension
{
	public static class ExtTimeSpan
	{
		public static string ToString (this TimeSpan timeSpan, EnumTimeSpan options, params string[] separators)
		{
			int separatorsUsed = 0;
			var time = new StringBuilder ();
			Action<int> appendSeparator = value => 
			{
				// Separators are used in turn, and the last one is reused once the list is
				// exhausted. With "d ", "h ", "m" and days, hours and minutes selected, 1 day 2 h
				// 3 min gives "1d 2h 3m". An empty separator list throws on the first append.
				time.AppendFormat("{0}{1}", value, separators[separatorsUsed]);
				
				if (separatorsUsed < separators.Length -1)
				{
					separatorsUsed++;
				}
			};
			
			if ((options & EnumTimeSpan.DAYS) == EnumTimeSpan.DAYS)
				appendSeparator(Math.Max (0, timeSpan.Days));
			
			if ((options & EnumTimeSpan.HOURS) == EnumTimeSpan.HOURS)
				appendSeparator(Math.Max (0, timeSpan.Hours));
			
			if ((options & EnumTimeSpan.MINUTES) == EnumTimeSpan.MINUTES)
				appendSeparator(Math.Max (0, timeSpan.Minutes));
			
			if ((options & EnumTimeSpan.SECONDS) == EnumTimeSpan.SECONDS)
				appendSeparator(Math.Max (0, timeSpan.Seconds));
			
			return time.ToString ();
		}
	}
}
