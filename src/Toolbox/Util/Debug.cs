/*
 * Logging front end that sends messages to Unity's console when PlatformHelper.UnityApp is set,
 * and otherwise to standard output, where warnings and errors get a text label.
 */
using System;
using System.Diagnostics;

namespace Toolbox.Util 
{
	public static class Debug 
	{		
		/// <summary>
		/// Gates LogDebug only; Log, LogWarning and LogError ignore it.
		/// </summary>
		public static bool LogDebugEnabled = true;
		
		public enum Tag
		{
			NONE = 0,
			EVENT,
			FLAG,
			CLICK
		};
		
		/// <summary>
		/// Rich-text color markup; each opening tag needs TAG_CLOSE to be valid.
		/// </summary>
		private const string TAG_CLICK = "<color=orange>CLICK: ";
		private const string TAG_EVENT = "<color=cyan>EVENT: ";
		private const string TAG_FLAG = "<color=lime>FLAG: ";
		private const string TAG_CLOSE = "</color>";
		
		private static string TagOpen (Tag tag)
		{
			// NONE, or any unlisted tag, gives no prefix.
			return tag == Tag.EVENT ? TAG_EVENT :
					tag == Tag.FLAG ? TAG_FLAG :
					tag == Tag.CLICK ? TAG_CLICK : string.Empty;
		}
		
		private static string TagClose (Tag tag)
		{
			// Any tag other than NONE gets the closing markup, matching the prefixes from TagOpen.
			return tag == Tag.NONE ? string.Empty :
						 TAG_CLOSE;
		}
		
		public static void LogDebug (object message)
		{
			if (LogDebugEnabled)
				Log(message);
		}
		
		public static void Log(object message, Tag tag = Tag.NONE)
		{
			if (PlatformHelper.UnityApp)
			{
				UnityEngine.Debug.Log (message);
			}
			else
			{
				Console.Out.WriteLine (message);
			}
		}
		
		public static void LogWarning(object message)
		{
			if (PlatformHelper.UnityApp)
			{
				UnityEngine.Debug.LogWarning (message);
			}
			else
			{
				Console.Out.WriteLine ("Warning: " + message);
			}
		}
			
		public static void LogError(object message)
		{
			if (PlatformHelper.UnityApp)
			{
				UnityEngine.Debug.LogError (message);
			}
			else
			{
				Console.Out.WriteLine ("Error: " + message);
			}
		}
	}
}
