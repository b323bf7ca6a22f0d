using System.Collections.Generic;

namespace CmnTools.Suice
{
	/// <summary>
	/// A set of bindings, made in Configure(). Its methods marked [Provides] are providers.
	/// </summary>
	public abstract class AbstractModule
	{
		private readonly List<IBinding> bindings = new List<IBinding>();

		public abstract void Configure();

		internal List<IBinding> Bindings
		{
			get { return bindings; }
		}

		protected BindingBuilder<T> Bind<T>()
		{
			BindingBuilder<T> binding = new BindingBuilder<T>();
			bindings.Add(binding);
			return binding;
		}
	}
}
