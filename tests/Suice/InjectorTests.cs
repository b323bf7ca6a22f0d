/*
 * Each test class checks one rule of the CmnTools.Suice injector, using a fresh Injector every
 * time so that singletons from one test never reach another. Bindings come from the small modules
 * and types in the Suice test types, while IServiceSetting exercises the game's own mapping from
 * an interface to its implementation. The tests cover binding precedence, scopes, provider
 * methods, the order in which Initialize and instance listeners run, eager singleton creation, and
 * the dependency chains named in error messages.
 */
using System;
using System.Collections.Generic;
using BranoVex.Setting;
using CmnTools.Suice;
using Xunit;

namespace Rummy.Tests.Suice
{
	public class ImplementedByTests
	{
		[Fact]
		public void InterfaceResolvesToItsImplementationWithItsDependencies()
		{
			Injector injector = new Injector();

			IServiceSetting setting = injector.GetInstance<IServiceSetting>();
			// The write goes through the interface, and the check reads the DataCommonSetting the
			// injector hands out, so both must share the same injected DataCommonSetting.
			setting.IsSoundOn = false;

			Assert.IsType<ServiceSetting>(setting);
			Assert.False(injector.GetInstance<DataCommonSetting>().SoundData.Data);
		}

		[Fact]
		public void SingletonReachedByInterfaceAndClassIsOneObject()
		{
			Injector injector = new Injector();

			// Resolving by the interface and by the class must yield one object, not two
			// singletons.
			Assert.Same(injector.GetInstance<IServiceSetting>(), injector.GetInstance<ServiceSetting>());
		}
	}

	public class ModuleBindingTests
	{
		[Fact]
		public void InstanceBindingTakesPrecedenceOverImplementedBy()
		{
			Injector injector = new Injector();
			SettingInstanceModule module = new SettingInstanceModule();
			injector.RegisterModule(module);

			// The module's instance is returned, not the implementation that IServiceSetting names
			// itself.
			Assert.Same(module.Setting, injector.GetInstance<IServiceSetting>());
		}

		[Fact]
		public void ClassBindingTakesPrecedenceOverImplementedBy()
		{
			Injector injector = new Injector();
			injector.RegisterModule(new SettingToModule());

			Assert.IsType<FakeSetting>(injector.GetInstance<IServiceSetting>());
		}
	}

	public class ScopeTests
	{
		[Fact]
		public void UnscopedClassIsNewEachTime()
		{
			Injector injector = new Injector();

			// Plain carries no scope mark and has no binding, so every request builds a new
			// object.
			Assert.NotSame(injector.GetInstance<Plain>(), injector.GetInstance<Plain>());
		}

		[Fact]
		public void SingletonBindingGivesOneInstanceForInterfaceAndClass()
		{
			Injector injector = new Injector();
			injector.RegisterModule(new SingletonThingModule());

			IThing thing = injector.GetInstance<IThing>();

			Assert.Same(thing, injector.GetInstance<IThing>());
			// A singleton binding on the interface also covers requests for the target class
			// itself.
			Assert.Same(thing, injector.GetInstance<Thing>());
		}

		[Fact]
		public void BindingWithoutScopeKeepsTargetsSingleton()
		{
			Injector injector = new Injector();
			injector.RegisterModule(new MarkedTargetModule());

			// Without In(), the [Singleton] mark on SingletonThing decides the scope.
			Assert.Same(injector.GetInstance<IThing>(), injector.GetInstance<IThing>());
		}

		[Fact]
		public void BindingWithoutScopeToUnmarkedTargetIsNewEachTime()
		{
			Injector injector = new Injector();
			injector.RegisterModule(new UnscopedModule());

			Assert.NotSame(injector.GetInstance<IThing>(), injector.GetInstance<IThing>());
		}
	}

	public class ProvidesTests
	{
		[Fact]
		public void ProviderGetsItsParameterInjectedAndRunsOnceForSingleton()
		{
			Injector injector = new Injector();
			ProviderModule module = new ProviderModule();
			injector.RegisterModule(module);

			// The provider's Plain parameter is resolved by the injector before the method is
			// called.
			ProvidedThing thing = Assert.IsType<ProvidedThing>(injector.GetInstance<IThing>());

			Assert.NotNull(thing.Plain);
			Assert.Same(thing, injector.GetInstance<IThing>());
			// The provider ran once even though the interface was resolved twice.
			Assert.Equal(1, module.Calls);
		}
	}

	public class InitializeTests
	{
		[Fact]
		public void InitializeRunsAfterConstructorAndFieldInjectionAndBeforeListeners()
		{
			Injector injector = new Injector();
			bool initializedWhenListened = false;
			// The listener records IsInitialized at the moment it is notified, so the value stays
			// false if listeners run before Initialize.
			injector.AddInstanceListener(o => { if (o is Initialized) initializedWhenListened = ((Initialized) o).IsInitialized; });

			Initialized instance = injector.GetInstance<Initialized>();

			Assert.True(instance.ConstructorRanBeforeInitialize);
			Assert.True(instance.FieldSetAtInitialize);
			Assert.True(initializedWhenListened);
		}
	}

	public class EagerSingletonTests
	{
		[Fact]
		public void MarkedClassesAndSingletonBindingsAreCreatedOnceAndListened()
		{
			Injector injector = new Injector();
			injector.RegisterModule(new SingletonThingModule());
			List<object> seen = new List<object>();
			injector.AddInstanceListener(seen.Add);

			injector.CreateEagerSingletons();
			// The second call must create nothing new and must not notify the listener again,
			// which Assert.Single checks.
			injector.CreateEagerSingletons();

			Assert.Single(seen, o => o is EagerSingleton);
			Assert.Single(seen, o => o is Thing);
			Assert.Contains(injector.GetInstance<EagerSingleton>(), seen);
		}

		[Fact]
		public void LateListenerSeesObjectsCreatedBefore()
		{
			Injector injector = new Injector();
			injector.RegisterModule(new SingletonThingModule());
			injector.CreateEagerSingletons();
			List<object> seen = new List<object>();

			// A listener added after creation is handed the objects that already exist.
			injector.AddInstanceListener(seen.Add);

			Assert.Contains(injector.GetInstance<EagerSingleton>(), seen);
		}

		[Fact]
		public void ListenerThatResolvesASingletonAlsoSeesItAndItsDependencies()
		{
			Injector injector = new Injector();
			injector.RegisterModule(new SingletonThingModule());
			// The listener resolves Registry while the eager singletons are being created, so
			// Registry and its Plain are built during a notification and must still reach the
			// listener.
			injector.AddInstanceListener(o => injector.GetInstance<Registry>().Seen.Add(o));

			injector.CreateEagerSingletons();

			Registry registry = injector.GetInstance<Registry>();
			Assert.Contains(registry, registry.Seen);
			Assert.Contains(registry.Dependency, registry.Seen);
			Assert.Contains(injector.GetInstance<EagerSingleton>(), registry.Seen);
		}
	}

	public class ErrorTests
	{
		[Fact]
		public void UnboundInterfaceIsNamed()
		{
			Exception error = Assert.ThrowsAny<Exception>(() => new Injector().GetInstance<INotBound>());

			Assert.Contains("INotBound", error.Message);
		}

		[Fact]
		public void MissingDependencyNamesTypeAndChain()
		{
			Exception error = Assert.ThrowsAny<Exception>(() => new Injector().GetInstance<NeedsNotBound>());

			// The message shows the path from the requested type to the one that cannot be
			// resolved.
			Assert.Contains("NeedsNotBound -> INotBound", error.Message);
		}

		[Fact]
		public void CyclicSingletonsAreNamed()
		{
			Injector injector = new Injector();
			injector.RegisterModule(new CycleModule());

			Exception error = Assert.ThrowsAny<Exception>(() => injector.GetInstance<CycleA>());

			// The cycle is named from the requested type around to itself, rather than recursing
			// without end.
			Assert.Contains("CycleA -> CycleB -> CycleA", error.Message);
		}
	}
}
