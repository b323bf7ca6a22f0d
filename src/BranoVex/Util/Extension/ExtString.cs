/*
 * String extensions for filtering, URL-escaping, casing, number formatting, emptiness checks and
 * comma splitting.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

namespace BranoVex.Util.Extension
{
	public static class ExtString
	{
		public static string Sanitize (this string str)
		{
			return Regex.Replace(str, "[^\\w\\.@-]", string.Empty);
		}

		public static string EscapeURL (this string str)
		{
			return WWW.EscapeURL (str).Replace("+","%20");
		}

		public static string ToTitleCase (this string str)
		{
			// A fixed en-US culture keeps casing independent of the device locale.
			var textInfo = new CultureInfo("en-US", false).TextInfo;
			return textInfo.ToTitleCase(str);
		}

		public static string ToNumericFormat (this string str)
		{
			// Throws on non-numeric text; otherwise rounds to whole units with grouping, so
			// "1234567.8" gives "1,234,568".
			return Convert.ToDecimal(str).ToString("#,##0");
		}

		public static bool IsEmpty (this string str)
		{
			return string.IsNullOrEmpty(str);
		}

		public static void IfNotEmpty (this string str, Action action)
		{
			if (!string.IsNullOrEmpty (str))
			{
				action.Invoke();
			}
		}

		public static string[] Split (this string str)
		{
			const char commaChar = ',';
			return str.Split (commaChar);
		}
	}
}
