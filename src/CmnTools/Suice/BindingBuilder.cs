using System;

namespace CmnTools.Suice
{
	/// <summary>
	/// A module binding, filled in fluently: Bind&lt;T&gt;().To&lt;U&gt;().In(scope) or
	/// Bind&lt;T&gt;().ToInstance(x). An instance binding has no BindedType.
	/// </summary>
	public class BindingBuilder<T> : IBinding
	{
		public Type TypeToBind
		{
			get { return typeof(T); }
		}

		public Type BindedType
		{
			get;
			private set;
		}

		public Scope Scope
		{
			get;
			private set;
		}

		public object BindedInstance
		{
			get;
			private set;
		}

		public BindingBuilder<T> To<U>() where U : T
		{
			BindedType = typeof(U);
			return this;
		}

		public BindingBuilder<T> ToInstance(T instance)
		{
			BindedInstance = instance;
			return this;
		}

		public void In(Scope scope)
		{
			Scope = scope;
		}
	}
}
