/*
 * Describes one binding: source type, bound type, Scope and an instance.
 */
using System;

namespace CmnTools.Suice
{
	public interface IBinding
	{
		Type TypeToBind
		{
			get;
		}

		Type BindedType
		{
			get;
		}

		Scope Scope
		{
			get;
		}

		object BindedInstance
		{
			get;
		}
	}
}
