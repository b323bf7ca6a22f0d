/*
 * Dependency-injection module that provides the player service as a singleton, using the injected
 * ServicePlayer. It also binds the scene's WidgetDepthTool as a singleton instance.
 */
using BranoVex.Injector;
using BranoVex.Animation.Tween;
using Rummy.Player;
using CmnTools.Suice;
using UnityEngine;
using BranoVex.Player;

namespace Rummy.DependencyInjection
{
    public class RummyCommonsModule : UnityCommonsModule
    {
        protected override void ConfigureCommonServiceImplementations()
        {
        }

        [Provides(Scope.SINGLETON)]
        public IPlayerService providesPlayerService(ServicePlayer factoryPlayerData)
        {
            return factoryPlayerData;
        }

        protected override void OnConfigure()
        {
			// This is looked up once, when configuration runs, so an active object tagged UIRoot
			// that carries a WidgetDepthTool must already be in the scene.
			Bind<WidgetDepthTool>().ToInstance(GameObject.FindGameObjectWithTag("UIRoot").GetComponent<WidgetDepthTool>()).In(Scope.SINGLETON);
        }
    }
}
