/*
 * Maps a width-to-height ratio to a supported AspectRatio value by comparing it against twelve
 * fixed portrait and landscape ratios within a small tolerance. The two-argument overload divides
 * and delegates, so all matching rules live in the single-argument method. Unmatched ratios fall
 * back to Wide16x10, except in play mode, where very wide screens snap to Wide16x9 and very tall
 * ones to Tall9x16.
 */
using System;
using UnityEngine;
using BranoVex.Util.AspectRatio;

namespace BranoVex.Util
{
	public static class AspectRatioHelper
	{
		//4:3
		private const float RATIO_3x4 = (float)3/(float)4;
		private const float RATIO_4x3 = (float)4/(float)3;

		//3:2
		private const float RATIO_3x2 = (float)3/(float)2;
		private const float RATIO_2x3 = (float)2/(float)3;

		//16:9
		private const float RATIO_16x9 = (float)16/(float)9;
		private const float RATIO_9x16 = (float)9/(float)16;

		//16:10
		private const float RATIO_16x10 = (float)16/(float)10;
		private const float RATIO_10x16 = (float)10/(float)16;

		//5:3
		private const float RATIO_5x3 = (float)5/(float)3;
		private const float RATIO_3x5 = (float)3/(float)5;

		//5:4
		private const float RATIO_5x4 = (float)5/(float)4;
		private const float RATIO_4x5 = (float)4/(float)5;

		/// <summary>
		/// The closest pair of supported ratios, 3:5 (0.6) and 10:16 (0.625), differ by 0.025, so
		/// at most one branch can match and branch order does not change the result.
		/// </summary>
		private const float MAX_DIFFERENCE = 0.01f;

		public static AspectRatio.AspectRatio GetAspectRatio(float width, float height)
		{
			return GetAspectRatio(width / height);
		}

		public static AspectRatio.AspectRatio GetAspectRatio(float aspectRatioToFind)
		{
			var ratio = AspectRatio.AspectRatio.Wide16x10; // default if not found
			// Example: a 1366x768 screen gives about 1.7786, which is within 0.01 of 16:9
			// (1.7778), so Wide16x9 is returned.
			if(Math.Abs(aspectRatioToFind - RATIO_10x16) < MAX_DIFFERENCE)
			{
				ratio = AspectRatio.AspectRatio.Tall10x16;
			}
			else if(Math.Abs(aspectRatioToFind - RATIO_16x10) < MAX_DIFFERENCE)
			{
				ratio = AspectRatio.AspectRatio.Wide16x10;
			}
			else if(Math.Abs(aspectRatioToFind - RATIO_5x3) < MAX_DIFFERENCE)
			{
				ratio = AspectRatio.AspectRatio.Wide5x3;
			}
			else if(Math.Abs(aspectRatioToFind - RATIO_3x5) < MAX_DIFFERENCE)
			{
				ratio = AspectRatio.AspectRatio.Tall3x5;
			}
			else if(Math.Abs(aspectRatioToFind - RATIO_5x4) < MAX_DIFFERENCE)
			{
				ratio = AspectRatio.AspectRatio.Wide5x4;
			}
			else if(Math.Abs(aspectRatioToFind - RATIO_4x5) < MAX_DIFFERENCE)
			{
				ratio = AspectRatio.AspectRatio.Tall4x5;
			}
			else if(Math.Abs(aspectRatioToFind - RATIO_16x9) < MAX_DIFFERENCE)
			{
				ratio = AspectRatio.AspectRatio.Wide16x9;
			}
			else if(Math.Abs(aspectRatioToFind - RATIO_9x16) < MAX_DIFFERENCE)
			{
				ratio = AspectRatio.AspectRatio.Tall9x16;
			}
			else if(Math.Abs(aspectRatioToFind - RATIO_2x3) < MAX_DIFFERENCE)
			{
				ratio = AspectRatio.AspectRatio.Tall2x3;
			}
			else if(Math.Abs(aspectRatioToFind - RATIO_3x2) < MAX_DIFFERENCE)
			{
				ratio = AspectRatio.AspectRatio.Wide3x2;
			}
			else if(Math.Abs(aspectRatioToFind - RATIO_3x4) < MAX_DIFFERENCE)
			{
				ratio = AspectRatio.AspectRatio.Tall3x4;
			}
			else if(Math.Abs(aspectRatioToFind - RATIO_4x3) < MAX_DIFFERENCE)
			{
				ratio = AspectRatio.AspectRatio.Wide4x3;
			}
			else if (!Application.isPlaying)
			{
				Debug.LogError("Unsupported aspect ratio: " + aspectRatioToFind + " Add support for it!");
			}
			else if (aspectRatioToFind > RATIO_16x9)
			{
				ratio = AspectRatio.AspectRatio.Wide16x9;
			}
			else if(aspectRatioToFind < RATIO_9x16)
			{
				ratio = AspectRatio.AspectRatio.Tall9x16;
			}
			return ratio;
		}
	}
}
