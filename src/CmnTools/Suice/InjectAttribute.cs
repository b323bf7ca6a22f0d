using System;

namespace CmnTools.Suice
{
	/// <summary>
	/// Marks the constructor the Injector calls, or a field it fills after construction.
	/// </summary>
	[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Field)]
	public class InjectAttribute : Attribute
	{
	}
}
