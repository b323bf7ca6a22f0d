using System;

namespace CmnTools.Suice
{
	/// <summary>
	/// Default implementation of an interface, used when no module binds the interface.
	/// </summary>
	[AttributeUsage(AttributeTargets.Interface)]
	public class ImplementedByAttribute : Attribute
	{
		public Type Implementation
		{
			get;
			private set;
		}

		public ImplementedByAttribute(Type implementation)
		{
			Implementation = implementation;
		}
	}
}
