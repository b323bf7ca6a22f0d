/*
 * Supplies a System.Reflection MethodInfo through GetMethodConstructor.
 */
using System.Reflection;

namespace CmnTools.Suice
{
	public interface IMethodConstructor
	{
		MethodInfo GetMethodConstructor();
	}
}
