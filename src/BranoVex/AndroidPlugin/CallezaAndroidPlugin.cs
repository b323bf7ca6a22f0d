/*
 * Bridges to static Java methods on Android. Initialize creates a new GameObject with a fixed name
 * and attaches an AndroidPluginCallback to it. The other methods call static Java methods in
 * pairs: reading and then consuming the push notification payload, and reading and then clearing
 * the install referrer. Deep link data is read and consumed in one call for the configured URL.
 * ForceGameUpdate calls a Java method and then quits the app.
 */
using System;
using CmnTools.Suice;
using BranoVex.Config;
using UnityEngine;

namespace BranoVex.AndroidPlugin
{
    [Singleton]
    public class CallezaAndroidPlugin : InitializeDependency
    {
        private const string TEEN_PATTI_ANDROID_GAME_OBJECT = "_AndroidPluginCallback";

        private BranoVexConfig config;

        private AndroidPluginCallback pluginCallback;
        private Action<string> gcmRegisteredCallback;

        [Inject]
        public CallezaAndroidPlugin(BranoVexConfig config)
        {
            this.config = config;
        }

        public void Initialize()
        {
            // Each Initialize call makes another GameObject with the same fixed name and replaces
            // the stored callback reference.
            GameObject g = new GameObject();
            g.name = TEEN_PATTI_ANDROID_GAME_OBJECT;
            pluginCallback = g.AddComponent<AndroidPluginCallback>();
        }

        public void RegisterForGcm(Action<string> callback)
        {
        }

        public void ForceGameUpdate()
        {
            Debug.Log("Calling ForceGameUpdate for Android!");

            var ajc = new AndroidJavaClass("com.jeu.android.GooglePlayService");
            ajc.CallStatic("goToGooglePlay");
            Application.Quit();
        }

        public string GetPushNotificationKey()
        {
            return jc().CallStatic<string>("getNotificationPayload");
        }

        internal void ConsumePushNotificationKey()
        {
            jc().CallStatic("consumePushNotificationKey");
        }

        public string GetAndConsumeDeepLinkData()
        {
            return jc().CallStatic<string>("getAndConsumeDeepLinkData", config.AndroidPluginConfig.DeepLinkUrl);
        }

        public string GetInstallReferrer()
        {
            return jc().CallStatic<string>("getInstallReferrer");
        }

        public void ClearInstallReferrer()
        {
            jc().CallStatic("clearInstallReferrer");
        }

        /// <summary>
        /// Builds a fresh AndroidJavaClass on every call, so each bridge method looks up the Java
        /// class anew.
        /// </summary>
        private AndroidJavaClass jc()
        {
            return new AndroidJavaClass("com.callezagames.android.UnityGCMRegistrar");
        }
    }
}
