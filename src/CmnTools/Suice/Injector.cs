using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace CmnTools.Suice
{
	/// <summary>
	/// The container. A type resolves through, in order: a module binding, a [Provides] method,
	/// [ImplementedBy] on an interface, the concrete class itself. A class is a singleton when it is
	/// marked [Singleton] or some binding to it is In(Scope.SINGLETON); a To&lt;U&gt;() without In()
	/// takes U's scope. Singletons are kept by class, so every type that reaches a class shares it.
	/// Each object the container constructs gets its [Inject] fields, then Initialize(), and is
	/// handed to the instance listeners once the outermost GetInstance has built its whole graph.
	/// </summary>
	public class Injector
	{
		private const BindingFlags MEMBERS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		private readonly Dictionary<Type, IBinding> bindings = new Dictionary<Type, IBinding>();
		private readonly Dictionary<Type, ProviderBinding> providers = new Dictionary<Type, ProviderBinding>();
		private readonly List<Assembly> moduleAssemblies = new List<Assembly>();
		private readonly Dictionary<Type, object> singletons = new Dictionary<Type, object>();

		private readonly List<Action<object>> instanceListeners = new List<Action<object>>();
		private readonly List<object> created = new List<object>();
		private readonly Queue<object> pending = new Queue<object>();
		private bool announcing;

		// The requested types being resolved (for messages) and the classes being built (for cycles).
		private readonly List<Type> chain = new List<Type>();
		private readonly List<Type> building = new List<Type>();

		public void RegisterModule(AbstractModule module)
		{
			module.Configure();
			foreach (IBinding binding in module.Bindings)
			{
				bindings[binding.TypeToBind] = binding;
			}
			foreach (MethodInfo method in module.GetType().GetMethods(MEMBERS))
			{
				ProvidesAttribute provides = method.GetCustomAttribute<ProvidesAttribute>();
				if (provides != null)
				{
					providers[method.ReturnType] = new ProviderBinding(module, method, provides.Scope);
				}
			}
			if (!moduleAssemblies.Contains(module.GetType().Assembly))
			{
				moduleAssemblies.Add(module.GetType().Assembly);
			}
		}

		/// <summary>
		/// The listener is called for every object the container constructs (not for ToInstance
		/// objects or provider results), including the ones constructed before it was added.
		/// </summary>
		public void AddInstanceListener(Action<object> listener)
		{
			instanceListeners.Add(listener);
			foreach (object instance in created.ToArray())
			{
				listener(instance);
			}
		}

		/// <summary>
		/// Creates the singletons of the module bindings and providers, then every concrete class
		/// marked [Singleton] in the assemblies of the registered modules. Call it after all modules.
		/// </summary>
		public void CreateEagerSingletons()
		{
			foreach (IBinding binding in bindings.Values.Concat(providers.Values).ToList())
			{
				if (binding.Scope == Scope.SINGLETON)
				{
					GetInstance(binding.TypeToBind);
				}
			}
			foreach (Assembly assembly in moduleAssemblies.ToList())
			{
				foreach (Type type in assembly.GetTypes())
				{
					if (type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && IsMarkedSingleton(type))
					{
						GetInstance(type);
					}
				}
			}
		}

		public T GetInstance<T>()
		{
			return (T) GetInstance(typeof(T));
		}

		public object GetInstance(Type type)
		{
			object instance = Resolve(type);
			if (chain.Count == 0)
			{
				AnnouncePending();
			}
			return instance;
		}

		private object Resolve(Type type)
		{
			chain.Add(type);
			try
			{
				IBinding binding;
				if (bindings.TryGetValue(type, out binding))
				{
					if (binding.BindedType == null)
					{
						return binding.BindedInstance;
					}
					return binding.BindedType == type ? Create(type) : Resolve(binding.BindedType);
				}

				ProviderBinding provider;
				if (providers.TryGetValue(type, out provider))
				{
					return Provide(provider);
				}

				if (type.IsInterface)
				{
					ImplementedByAttribute implementedBy = type.GetCustomAttribute<ImplementedByAttribute>();
					if (implementedBy == null)
					{
						throw Error(type, "an interface with no binding and no [ImplementedBy]");
					}
					return Resolve(implementedBy.Implementation);
				}

				if (type.IsAbstract || !type.IsClass || type.ContainsGenericParameters)
				{
					throw Error(type, "not a concrete class and has no binding");
				}
				return Create(type);
			}
			finally
			{
				chain.RemoveAt(chain.Count - 1);
			}
		}

		private object Provide(ProviderBinding provider)
		{
			object instance;
			if (provider.Scope == Scope.SINGLETON && singletons.TryGetValue(provider.TypeToBind, out instance))
			{
				return instance;
			}
			MethodInfo method = provider.GetMethodConstructor();
			instance = Invoke(provider.TypeToBind, () => method.Invoke(provider.Module, ResolveParameters(method)));
			if (provider.Scope == Scope.SINGLETON)
			{
				singletons[provider.TypeToBind] = instance;
			}
			return instance;
		}

		private object Create(Type type)
		{
			bool singleton = IsSingleton(type);
			object instance;
			if (singleton && singletons.TryGetValue(type, out instance))
			{
				return instance;
			}
			if (building.Contains(type))
			{
				throw Error(type, "a cyclic dependency");
			}

			building.Add(type);
			try
			{
				ConstructorInfo constructor = FindConstructor(type);
				object[] arguments = ResolveParameters(constructor);
				instance = Invoke(type, () => constructor.Invoke(arguments));
				// Stored before anything else runs, so that fields and listeners reaching it get this one.
				if (singleton)
				{
					singletons[type] = instance;
				}
				InjectFields(instance);
				InitializeDependency dependency = instance as InitializeDependency;
				if (dependency != null)
				{
					dependency.Initialize();
				}
				pending.Enqueue(instance);
				return instance;
			}
			finally
			{
				building.Remove(type);
			}
		}

		private ConstructorInfo FindConstructor(Type type)
		{
			ConstructorInfo[] constructors = type.GetConstructors(MEMBERS);
			ConstructorInfo constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute), false));
			if (constructor == null)
			{
				constructor = constructors.Length == 1 ? constructors[0] : constructors.FirstOrDefault(c => c.GetParameters().Length == 0);
			}
			if (constructor == null)
			{
				throw Error(type, "a class with several constructors and none marked [Inject]");
			}
			return constructor;
		}

		private object[] ResolveParameters(MethodBase method)
		{
			return method.GetParameters().Select(parameter => Resolve(parameter.ParameterType)).ToArray();
		}

		private void InjectFields(object instance)
		{
			for (Type type = instance.GetType(); type != null; type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(MEMBERS | BindingFlags.DeclaredOnly))
				{
					if (field.IsDefined(typeof(InjectAttribute), false))
					{
						field.SetValue(instance, Resolve(field.FieldType));
					}
				}
			}
		}

		private object Invoke(Type type, Func<object> construct)
		{
			try
			{
				return construct();
			}
			catch (TargetInvocationException e)
			{
				throw new InvalidOperationException("Suice: creating " + type.Name + " failed: " + e.InnerException.Message + Chain(), e.InnerException);
			}
		}

		private bool IsSingleton(Type type)
		{
			return IsMarkedSingleton(type) || bindings.Values.Any(b => b.BindedType == type && b.Scope == Scope.SINGLETON);
		}

		private static bool IsMarkedSingleton(Type type)
		{
			return type.IsDefined(typeof(SingletonAttribute), false);
		}

		/// <summary>
		/// Hands the objects built so far to the listeners, in creation order. A listener that
		/// resolves more objects adds them to the same queue.
		/// </summary>
		private void AnnouncePending()
		{
			if (announcing)
			{
				return;
			}
			announcing = true;
			try
			{
				while (pending.Count > 0)
				{
					object instance = pending.Dequeue();
					created.Add(instance);
					foreach (Action<object> listener in instanceListeners.ToArray())
					{
						listener(instance);
					}
				}
			}
			finally
			{
				announcing = false;
			}
		}

		private Exception Error(Type type, string reason)
		{
			return new InvalidOperationException("Suice: cannot build " + type.Name + ", " + reason + Chain());
		}

		private string Chain()
		{
			return " (resolving " + string.Join(" -> ", chain.Select(t => t.Name)) + ")";
		}
	}
}
