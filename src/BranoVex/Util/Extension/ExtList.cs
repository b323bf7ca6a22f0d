/*
 * Comma-joins a string list with no spaces, copying it to an array first.
 */
using System.Collections.Generic;
using System.Linq;

namespace BranoVex.Util.Extension
{
	public static class ExtList
	{
		public static string JoinStr (this List<string> strList)
		{
			string strSplitter = ",";
			string[] strArr = strList.ToArray ();
			return string.Join(strSplitter, strArr);
		}
	}
}
