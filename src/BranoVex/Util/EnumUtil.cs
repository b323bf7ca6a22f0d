/*
 * Parses a name into enum T; unknown names make Enum.Parse throw.
 */
using System;

namespace BranoVex.Util
{
	public static class EnumUtil {
		public static T ParseEnum<T> (string value)
		{
			return (T)Enum.Parse (typeof(T), value);
		}
	}
}
