/*
 * Vibrates the device with Unity's Handheld.Vibrate, but only while the vibrate flag from the
 * injected setting service is on.
 */
using CmnTools.Suice;
using BranoVex.Setting;
using UnityEngine;

namespace BranoVex.Vibrate
{
    /// <summary>
    /// Vibrates the device only while the vibrate setting is on.
    /// </summary>
    [Singleton]
    public class ServiceVibrate : IServiceVibrate
    {
        private readonly IServiceSetting serviceSetting;

        /// <summary>
        /// [Inject] makes Injector.FindConstructor pick this constructor and resolve
        /// IServiceSetting for it.
        /// </summary>
        [Inject]
        public ServiceVibrate(IServiceSetting serviceSetting)
        {
            this.serviceSetting = serviceSetting;
        }

        public bool IsVibrateOn
        {
            get { return serviceSetting.IsVibrateOn; }
        }

        public void Vibrate()
        {
            // The flag is asked of the setting service on each call, not cached here.
            if (IsVibrateOn)
            {
                Handheld.Vibrate();
            }
        }
    }
}
