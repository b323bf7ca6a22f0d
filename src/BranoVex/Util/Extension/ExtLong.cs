/*
 * Converts between seconds and milliseconds; the ms-to-seconds conversion uses truncating long
 * division, so 1999 gives 1.
 */
using UnityEngine;

namespace BranoVex.Util.Extension
{
	public static class ExtLong
	{
		public static long ConvertSecondsToMs (this long seconds)
		{
			return seconds * 1000;
		}
		
		public static long ConvertMsToSeconds (this long millliseconds)
		{
			return (Mathf.RoundToInt( millliseconds / 1000));
		}
	}
}
