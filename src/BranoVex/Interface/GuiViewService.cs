/*
 * Keeps one controller per type and opens screens by type. Controllers register under their
 * concrete type and each base type up to GuiViewController, so Open and GetController work with
 * either. Open records the requested controller as the opened one and enables it. Once it is
 * enabled, the controller is either handed to the caller while other shown default-layer screens
 * are hidden, or disabled if another Open replaced it in the meantime.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using CmnTools.Suice;
using BranoVex.Util;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BranoVex.Interface
{
    public class GuiViewService : InitializeDependency
    {
        public GameObject ViewObj { get; private set; }

        public void Initialize()
        {
            // Caches the object tagged with the default layer's name; GetTransform needs this to
            // have run.
            this.ViewObj = GameObject.FindGameObjectWithTag(InterfaceLayer.DefaultInterface.ToString());
        }

        public Transform GetTransform()
        {
            return this.ViewObj.transform;
        }

        private readonly Dictionary<Type, GuiViewController> viewControllers = new Dictionary<Type, GuiViewController>();
        private GuiViewController openedViewController;

        public int GetControllerCount()
        {
            return this.viewControllers.Count(); 
        }
        
        public GuiViewController GetController<T>()
        {
            // Throws KeyNotFoundException when no controller is registered under T.
            return this.viewControllers[typeof(T)];
        }
        
        internal void RegisterController(GuiViewController viewController)
        {
            // Example: ShopController deriving from StoreController, which derives from
            // GuiViewController, is stored under both ShopController and StoreController. A later
            // controller that shares a base type overwrites that entry.
            for (Type type = viewController.GetType(); type != null && type != typeof(GuiViewController); type = type.BaseType)
            {
                this.viewControllers[type] = viewController;
            }
        }

        public LoadingStatus Open<T>(Action<T> onEnabledCallback = null, bool closeOthers = true) where T : GuiViewController
        {
            var loadedControllerInstance = openedViewController = this.viewControllers[typeof(T)];
            // The controller is captured in a local because openedViewController may change before
            // the asynchronous enable completes.
            return this.openedViewController.Enable(() => OnViewLoaded(loadedControllerInstance, onEnabledCallback, closeOthers));
        }

        private void OnViewLoaded<T>(GuiViewController loadedControllerInstance, Action<T> onEnabledCallback, bool closeOthers) where T : GuiViewController
        {
            // False when an Open for another type ran while this view was loading; the stale view
            // is then disabled, not shown.
            if (openedViewController is T)
            {
                if (onEnabledCallback != null)
                {
                    onEnabledCallback((T)loadedControllerInstance);
                }
                
                if (closeOthers)
                {
                    // Only shown controllers on the default layer are closed, so views on other
                    // layers stay open. The list is built in full before any controller is
                    // disabled.
                    var allViewControllers = viewControllers.Where(v => v.Value.Enabled && v.Value != openedViewController && v.Value.InterfaceLayerData.Data == InterfaceLayer.DefaultInterface)
                                                            .Select(v => v.Value)
                                                            .ToList();
                    foreach (var viewController in allViewControllers)
                    {
                        viewController.Disable();
                    }
                }
            }
            else
            {
                loadedControllerInstance.Disable();
            }
        }
        
        public bool IsViewOpen<T>() where T : GuiViewController
        {
            // Reflects the last Open call, not whether that view has finished loading.
            return openedViewController is T;
        }
        
    }
}
