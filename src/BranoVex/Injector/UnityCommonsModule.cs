/*
 * Dependency injection module that loads the shared config asset and binds the common services,
 * many of them only when their config section is enabled. Configure fixes the order of steps. The
 * config is loaded and bound first, because every later step reads it. The common bindings follow,
 * and subclasses add their own through two hooks that run last.
 */
using CmnTools.Suice;
using BranoVex.Analytics;
using BranoVex.Config;

using BranoVex.SocialPlatforms.Facebook;
using BranoVex.Flurry;
using BranoVex.Unirate;
using BranoVex.Purchase;
using UnityEngine;

namespace BranoVex.Injector
{
    public abstract class UnityCommonsModule : AbstractModule
    {
        private const string CONFIG_RESOURCE_PATH = "Config/BranoVexConfig";

        private BranoVexConfig config;
        
        protected UnityCommonsModule() {}
        
        public override void Configure()
        {
			// The asset must exist at this path with this type, because each later step reads a
			// section of the field set here.
			Bind<BranoVexConfig>().ToInstance(config = (BranoVexConfig) Resources.Load(CONFIG_RESOURCE_PATH, typeof(BranoVexConfig))).In(Scope.SINGLETON);

            this.ConfigureLogger();
            
        	this.ConfigureFacebook();
			this.ConfigureFlurry();
			this.ConfigureGameAnalytics();
			this.ConfigureSocialPlatforms();
			this.ConfigureTapjoy();
			this.ConfigureUniRate();
			this.ConfigurePurchaseService();
            
            this.ConfigureCommonServiceImplementations();

            this.OnConfigure();
        }
        
        /// <summary>
        /// Subclasses bind their own versions of common services here, after all the built-in
        /// bindings.
        /// </summary>
        protected abstract void ConfigureCommonServiceImplementations();

        /// <summary>
        /// Configure this module when a new game is being loaded, this allows
        /// easy creation of singleton instances.
        /// </summary>
        protected virtual void OnConfigure() {}

		#region Configure Services
		private void ConfigureFacebook() {

            if (this.config.FacebookConfig.Enabled) {
                Bind<IServiceFacebook>().To<SocialPlatforms.Facebook.P31.P31ServiceFacebook>().In(Scope.SINGLETON);
            }
		}

        private void ConfigureLogger()
        {
            // Copies the config's debug flag into the logger setting before any service is bound.
            Toolbox.Util.Debug.LogDebugEnabled = this.config.LoggerConfig.ShowDebugMessages;
        }

		private void ConfigureFlurry() {
			
			if (this.config.FlurryConfig.Enabled) {
                Bind<AndroidFlurryService>().To<AndroidFlurryService>().In(Scope.SINGLETON);
			}
		}

		private void ConfigureGameAnalytics() {
			
			// Analytics is bound in every build, with no config switch.
			Bind<IAnalyticsService>().To<AnalyticsService>().In(Scope.SINGLETON);
            Bind<AnalyticsManager>().To<AnalyticsManager>().In(Scope.SINGLETON);
		}

		private void ConfigureSocialPlatforms() {

			if (this.config.SocialServiceConfig.Enabled) {
			}
		}

		private void ConfigureTapjoy() {
		}

		private void ConfigurePurchaseService() {
			// Bound with no scope set, unlike the other services in this module.
			Bind<IMobilePurchaseService>().To<GooglePlayPurchaseService>();
		}

		private void ConfigureUniRate() {
            if (this.config.UniRateConfig.Enabled) {
                Bind<ServiceUniRate>().To<ServiceUniRate>().In(Scope.SINGLETON);
            }
		}


		#endregion

	}

}
