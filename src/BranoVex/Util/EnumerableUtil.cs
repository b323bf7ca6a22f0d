/*
 * Joins elements with a space after each one, including the last; an empty sequence gives an empty
 * string.
 */
using System;

namespace BranoVex.Util
{
	public static class EnumerableUtil
	{
		public static string PrintToString(this System.Collections.IEnumerable enumerable)
		{
			string result = String.Empty;
			foreach (var element in enumerable)
				result += element + " ";
			
			return result;
		}
	}
}
