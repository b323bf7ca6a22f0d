/*
 * Wraps a module method marked [Provides] as a binding keyed by its return type. Injector.Provide
 * invokes the method on Module with resolved parameters, and under Scope.SINGLETON caches the
 * result by that type.
 */
using System;
using System.Reflection;

namespace CmnTools.Suice
{
	/// <summary>
	/// A [Provides] method of a module: it binds its return type.
	/// </summary>
	internal class ProviderBinding : IBinding, IMethodConstructor
	{
		private readonly MethodInfo method;

		public ProviderBinding(AbstractModule module, MethodInfo method, Scope scope)
		{
			Module = module;
			this.method = method;
			Scope = scope;
		}

		public AbstractModule Module
		{
			get;
			private set;
		}

		public Type TypeToBind
		{
			get { return method.ReturnType; }
		}

		public Type BindedType
		{
			get { return method.ReturnType; }
		}

		public Scope Scope
		{
			get;
			private set;
		}

		public object BindedInstance
		{
			get { return null; }
		}

		/// <summary>
		/// Injector.Provide uses this method to know what to invoke on Module.
		/// </summary>
		public MethodInfo GetMethodConstructor()
		{
			return method;
		}
	}
}
