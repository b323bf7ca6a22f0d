/*
 * Starts a Flurry analytics session during dependency initialization when the config enables it,
 * passing the API key and the ad and debug flags, and ends the session when the Unity application
 * quits.
 */
using CmnTools.Suice;
using BranoVex.Config;
using BranoVex.EventDispatcher;
using BranoVex.EventDispatcher.Unity.UnityEventListeners;
using UnityEngine;

namespace BranoVex.Flurry
{
    public class AndroidFlurryService : InitializeDependency
    {
        private readonly BranoVexConfig config;

        [Inject]
        public AndroidFlurryService(BranoVexConfig config)
        {
            this.config = config;
        }

        public void Initialize()
        {
            if (config.FlurryConfig.Enabled)
            {
                FlurryAndroid.onStartSession(config.FlurryConfig.ApiKey, config.FlurryConfig.AdsEnabled, config.FlurryConfig.DebugEnabled);
            }
        }

        [EventListener]
        public void OnApplicationQuit(UnityApplicationQuitEvent quitEvent)
        {
            // Runs whether or not Enabled was set when the session was started.
            FlurryAndroid.onEndSession();
        }
    }
}
