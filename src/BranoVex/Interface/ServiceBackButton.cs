/*
 * Sends the Android back key to the handler registered most recently that is not yet disabled.
 * Registration puts a handler at the front of a list, and disabling removes it. The key is polled
 * on each Unity update event.
 */
using BranoVex.EventDispatcher;
using BranoVex.Interface.BackManager;
using System.Collections.Generic;
using CmnTools.Suice;
using BranoVex.EventDispatcher.Unity.UnityEventListeners;
using BranoVex.Interface;
using UnityEngine;

namespace BranoVex.Interface
{
    [Singleton]
    public class ServiceBackButton : IServiceBackButton
    {

        private readonly List<IBackButtonHandler> backButtonHandlers = new List<IBackButtonHandler>();

        public ServiceBackButton()
        {

        }

        #region IBackButtonService Implementation
        public void RegisterBackButtonHandler(IBackButtonHandler backButtonHandler)
        {
            this.backButtonHandlers.Insert(0, backButtonHandler);
            backButtonHandler.RegisterDisabledEvent(() => this.backButtonHandlers.Remove(backButtonHandler), true);
        }

        #endregion

        #region Event Listeners

		[EventListener]
		private void OnUnityUpdate(UnityUpdateEvent evt)
		{
            // Back button on Android
            if (this.backButtonHandlers.Count > 0 && Input.GetKeyUp(KeyCode.Escape))
            {
                // Example: with A and then B registered, back goes to B. Once B is disabled, A is
                // at the front again.
                this.backButtonHandlers[0].OnBackButtonPressed();
            }
		}
        #endregion
    }
}
