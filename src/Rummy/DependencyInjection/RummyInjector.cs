/*
 * Injector that registers the game's four modules: static data, networking, LeanTween animation
 * and common services. The network module is given the injector itself.
 */
using Rummy.Network;
using Rummy.Player;
using BranoVex.Injector;
using BranoVex.Animation.Tween.LeanTween;

namespace Rummy.DependencyInjection
{
    public class RummyInjector : UnityInjector
    {
        protected override void RegisterModules()
        {
            Injector.RegisterModule(new StaticDataModule());
            Injector.RegisterModule(new RummyNetworkModule(Injector));
            Injector.RegisterModule(new LeanTweenModule());
            Injector.RegisterModule(new RummyCommonsModule());
        }
    }
}
