/*
 * Counts events in a PlayerPrefs entry and reports when the count lands on a multiple of the
 * interval; a missing key reads as -1.
 */
using System.Linq;
using UnityEngine;

namespace BranoVex.Util
{
	public class ShowInterval
	{
		private readonly int interval;
		private readonly string playerPrefKey;
		
		public ShowInterval (string playerPrefKey, int interval)
		{
			this.interval = interval;
			this.playerPrefKey = playerPrefKey;
		}
		
		private int Count
		{
			get
			{
				return PlayerPrefs.GetInt (playerPrefKey, -1);
			}
			set
			{
				PlayerPrefs.SetInt (playerPrefKey, value);
			}
		}
		
		public void IncrementCount ()
		{
			// With interval 3, the stored count runs 0, 1, 2, 3, 4, 1, 2..., so ShouldShow is true
			// at 0 and 3.
			Count = Count > interval ? 1 : Count + 1;
		}
		
		public bool ShouldShow (params bool[] addArgs)
		{
			return Count % interval == 0 && CheckAdditionalArguments (addArgs);
		}
		
		/// <summary>
		/// Every extra flag must be true; passing none means only the count decides.
		/// </summary>
		private bool CheckAdditionalArguments (params bool[] args)
		{
			if (args.Length > 0)
			{
				return args.ToList ().TrueForAll (arg => 
				{
					const bool TRUE = true;
					return arg == TRUE;
				});
			}
			return true;
		}
	}
}
