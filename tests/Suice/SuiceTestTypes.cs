using System.Collections.Generic;
using BranoVex.Setting;
using CmnTools.Suice;

// Small classes for the container rules that the game's own classes cannot show without the
// whole game around them. Every [Singleton] here must build without bindings: the eager test
// creates all of them.
namespace Rummy.Tests.Suice
{
	public class Plain
	{
	}

	public interface IThing
	{
	}

	public class Thing : IThing
	{
	}

	[Singleton]
	public class SingletonThing : IThing
	{
	}

	public class FakeSetting : IServiceSetting
	{
		public bool IsChatOn { get; set; }
		public bool IsSoundOn { get; set; }
		public bool IsVibrateOn { get; set; }
		public bool IsPushOn { get; set; }
		public bool IsActivityOn { get; set; }
	}

	public abstract class InjectedFieldBase
	{
		[Inject]
		protected Thing field;
	}

	/// <summary>
	/// The [Inject] field sits in the base class, as APacketReceivedService.connection does.
	/// </summary>
	public class Initialized : InjectedFieldBase, InitializeDependency
	{

		public Plain FromConstructor;
		public bool FieldSetAtInitialize;
		public bool ConstructorRanBeforeInitialize;
		public bool IsInitialized;

		public Initialized()
		{
		}

		[Inject]
		public Initialized(Plain plain)
		{
			FromConstructor = plain;
		}

		public void Initialize()
		{
			FieldSetAtInitialize = field != null;
			ConstructorRanBeforeInitialize = FromConstructor != null;
			IsInitialized = true;
		}
	}

	[Singleton]
	public class EagerSingleton
	{
		[Inject]
		public EagerSingleton(Plain plain)
		{
		}
	}

	/// <summary>
	/// Plays the packet service's part: a singleton that the instance listener resolves.
	/// </summary>
	[Singleton]
	public class Registry
	{
		public readonly List<object> Seen = new List<object>();
		public readonly Plain Dependency;

		[Inject]
		public Registry(Plain dependency)
		{
			Dependency = dependency;
		}
	}

	public interface INotBound
	{
	}

	public class NeedsNotBound
	{
		[Inject]
		public NeedsNotBound(Plain plain, INotBound notBound)
		{
		}
	}

	public class CycleA
	{
		[Inject]
		public CycleA(CycleB b)
		{
		}
	}

	public class CycleB
	{
		[Inject]
		public CycleB(CycleA a)
		{
		}
	}

	public class ProvidedThing : IThing
	{
		public readonly Plain Plain;

		public ProvidedThing(Plain plain)
		{
			Plain = plain;
		}
	}

	public class SettingInstanceModule : AbstractModule
	{
		public readonly FakeSetting Setting = new FakeSetting();

		public override void Configure()
		{
			Bind<IServiceSetting>().ToInstance(Setting).In(Scope.SINGLETON);
		}
	}

	public class SettingToModule : AbstractModule
	{
		public override void Configure()
		{
			Bind<IServiceSetting>().To<FakeSetting>();
		}
	}

	public class SingletonThingModule : AbstractModule
	{
		public override void Configure()
		{
			Bind<IThing>().To<Thing>().In(Scope.SINGLETON);
		}
	}

	/// <summary>
	/// No In(): the scope is the target's own, as in Bind&lt;ITweenFactory&gt;().To&lt;LeanTweenFactory&gt;().
	/// </summary>
	public class MarkedTargetModule : AbstractModule
	{
		public override void Configure()
		{
			Bind<IThing>().To<SingletonThing>();
		}
	}

	/// <summary>
	/// No In() and an unmarked target, as in Bind&lt;IMobilePurchaseService&gt;().To&lt;GooglePlayPurchaseService&gt;().
	/// </summary>
	public class UnscopedModule : AbstractModule
	{
		public override void Configure()
		{
			Bind<IThing>().To<Thing>();
		}
	}

	public class ProviderModule : AbstractModule
	{
		public int Calls;

		[Provides(Scope.SINGLETON)]
		public IThing ProvidesThing(Plain plain)
		{
			Calls++;
			return new ProvidedThing(plain);
		}

		public override void Configure()
		{
		}
	}

	public class CycleModule : AbstractModule
	{
		public override void Configure()
		{
			Bind<CycleA>().To<CycleA>().In(Scope.SINGLETON);
			Bind<CycleB>().To<CycleB>().In(Scope.SINGLETON);
		}
	}
}
