/*
 * Joins a string array with commas and no spaces, for example "a,b".
 */
using System.Linq;

namespace BranoVex.Util.Extension
{
	public static class ExtArray
	{
		public static string JoinStr (this string[] strArr)
		{
			string strSplitter = ",";
			return string.Join(strSplitter, strArr);
		}
	}
}
