using System;

namespace CmnTools.Suice
{
	/// <summary>
	/// One instance for the whole Injector, created eagerly by Injector.CreateEagerSingletons.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public class SingletonAttribute : Attribute
	{
	}
}
