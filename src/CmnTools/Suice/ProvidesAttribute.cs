using System;

namespace CmnTools.Suice
{
	/// <summary>
	/// A module method that provides its return type; its parameters are injected.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class ProvidesAttribute : Attribute
	{
		public Scope Scope
		{
			get;
			private set;
		}

		public ProvidesAttribute(Scope scope)
		{
			Scope = scope;
		}
	}
}
