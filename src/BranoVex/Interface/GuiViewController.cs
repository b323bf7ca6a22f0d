/*
 * Drives the lifecycle of one interface screen whose scene object is either loaded on demand or
 * found precached. Enable loads or reactivates the view, runs SetupView once per load, then fires
 * the enabled listeners; Disable and Destroy hide or tear down the view and fire their own
 * listeners. Callbacks live in three lists of CallbackContainer, and one-time entries are dropped
 * by the broadcast that runs them. View and activeLoadingStatus together tell whether the view is
 * loaded, loading or absent. Initialize must run first so the GUI service knows the controller.
 */
using System;
using System.Collections.Generic;
using CmnTools.Suice;
using BranoVex.Animation;
using BranoVex.Animation.Tween;
using BranoVex.Data;
using BranoVex.Util;
using BranoVex.Util.Precondition;
using UnityEngine;

#pragma warning disable 0693

namespace BranoVex.Interface
{
    public abstract class GuiViewController : InitializeDependency, IGuiViewController
    {
        /// <summary>
        /// Listeners here run on every enable; entries flagged one-time are removed by the same
        /// broadcast that invokes them.
        /// </summary>
        protected readonly List<CallbackContainer> OnEnabledCallbacks = new List<CallbackContainer>();


        protected readonly List<CallbackContainer> OnDisabledCallbacks = new List<CallbackContainer>();
        protected readonly List<CallbackContainer> OnDestroyedCallbacks = new List<CallbackContainer>();
        protected readonly IGuiService GuiService;
        private IActiveTween activeTween;
        internal GuiView View { get; set; }


        /// <summary>
        /// Assigning a new tween destroys the one currently held, so at most one tween stays
        /// attached to the controller.
        /// </summary>
        public IActiveTween ActiveTween
        {
            get
            {
                return activeTween;
            }
            set
            {
                if (activeTween != null)
                {
                    activeTween.Destroy();
                }
                activeTween = value;
            }
        }

        /// <summary>
        /// Reads from the loaded view, so View must already be set by a completed load.
        /// </summary>
        public WidgetLayer WidgetLayer
        {
            get { return View.GetWidgetLayer(); }
        }
            
        public abstract Enum GetViewName();

        protected GuiViewController(IGuiService guiService)
        {
            this.GuiService = guiService;
            // Every controller starts on the default layer; UpdateInterfaceLayer can move it
            // later.
            InterfaceLayerData = new DataContainer<InterfaceLayer>(InterfaceLayer.DefaultInterface);
        }

        public DataContainer<InterfaceLayer> InterfaceLayerData { get; protected set; }

        public virtual void OnBack()
        {
            
        }

        protected virtual void OnEnabled()
        {

        }

        protected virtual void OnDisabled()
        {

        }

        protected virtual void OnDestroyed()
        {

        }

        protected virtual void SetupInterface()
        {

        }
        
        protected virtual void RegisterClickHandler()
        {
            
        }

        protected virtual void InitializeDynamicList()
        {

        }

        public bool Enabled
        {
            get
            {
                // False both before the view has loaded and when UnityHelper reports the loaded
                // view as disabled.
                return View != null && UnityHelper.IsEnabled(View);
            }
        }

        public int ViewLayer
        {
            get
            {
                // Depth of the UIPanel on the view's root object; this needs a loaded view that
                // carries that component.
                return View.gameObject.GetComponent<UIPanel>().depth;
            }
        }

        public virtual void Initialize()
        {
            // Must run before the controller is enabled or opened, because the service finds
            // controllers through this registration.
            GuiService.RegisterView(this);
        }

        protected void SetupPrecachedView()
        {
            // Storing the status here lets a later Enable see a setup in progress, so it does not
            // start a second load.
            activeLoadingStatus = new LoadingStatus("LoadingPrecachedView:" + GetViewName());
            GuiService.SetupPrecachedView(this, view =>
                                          {
                                              View = view;
                                              SetupView();
                                              activeLoadingStatus.Progress = LoadingStatus.COMPLETED_PROGRESS;
                                              // The precached view may exist but be inactive.
                                              // Enabled listeners fire only if it is already
                                              // shown; otherwise they wait for Enable.
                                              if (Enabled)
                                              {
                                                  BroadcastEnabledListeners();
                                              }
                                          });
        }

        /// <summary>
        /// Runs the action at once when the view is shown. Otherwise it queues the action as a
        /// one-time enabled callback, so it runs once on the next enable.
        /// </summary>
        public void ExecuteWhenEnabled(Action actionToExecute)
        {
            if (Enabled)
            {
                actionToExecute.Invoke();
            }
            else
            {
                RegisterEnabledEvent(actionToExecute, true);
            }
        }

        public void RegisterEnabledEvent(Action onEnableCallback, bool oneTimeOnly = false)
        {
            Preconditions.CheckNotNullCondition(onEnableCallback, "Can't pass null onEnabledCallback!");
            OnEnabledCallbacks.Add(new CallbackContainer(onEnableCallback, oneTimeOnly));
        }

        public void RegisterDisabledEvent(Action onDisableCallback, bool oneTimeOnly = false)
        {
            Preconditions.CheckNotNullCondition(onDisableCallback, "Can't pass null onDisableCallback!");
            OnDisabledCallbacks.Add(new CallbackContainer(onDisableCallback, oneTimeOnly));
        }

        public void RegisterDestroyedEvent(Action onDestroyedCallback, bool oneTimeOnly = false)
        {
            Preconditions.CheckNotNullCondition(onDestroyedCallback, "Can't pass null onDestroyCallback!");
            OnDestroyedCallbacks.Add(new CallbackContainer(onDestroyedCallback, oneTimeOnly));
        }

        private LoadingStatus activeLoadingStatus;

        
        protected struct CallbackContainer
        {
            public readonly Action Callback;
            public readonly bool OneTimeOnly;
            
            public CallbackContainer(Action callback, bool oneTimeOnly = false)
            {
                this.Callback = callback;
                this.OneTimeOnly = oneTimeOnly;
            }
        }

        /// <summary>
        /// Handles three states. With no view and no status, it starts a load, stores its status,
        /// and on completion sets View, runs SetupView and fires listeners. With a view present, it
        /// reactivates the view if needed and fires listeners at once. With no view but a status
        /// present (a load already running), it only queues the callback, which runs when that load
        /// completes. Example: two Enable calls before loading ends start one load, and both
        /// callbacks run once it finishes.
        /// </summary>
        internal LoadingStatus Enable(Action onEnabledCallback = null)
        {
            if (onEnabledCallback != null)
            {
                RegisterEnabledEvent(onEnabledCallback, true);
            }

            LoadingStatus loadingStatus = activeLoadingStatus;
            if (View == null && loadingStatus == null)
            {
                loadingStatus = activeLoadingStatus = GuiService.LoadView(this, view =>
                                                                          {
                                                                              View = view;
                                                                              SetupView();
                                                                              BroadcastEnabledListeners();
                                                                          });
            }
            else if (View != null)
            {
                if (!View.gameObject.activeSelf)
                {
                    View.SetActive(true);
                }
                BroadcastEnabledListeners();
                loadingStatus = activeLoadingStatus;
            }

            return loadingStatus;
        }

        void BroadcastEnabledListeners()
        {
            OnEnabled();
            BroadcastOnEnabledCallbacks();
        }

        protected virtual void SetupView()
        {
            RegisterClickHandler();
            SetupInterface();
        }

        private void BroadcastOnEnabledCallbacks()
        {
            // The snapshot is taken before removal, so one-time callbacks still run this time,
            // while callbacks registered during the loop wait for the next broadcast.
            CallbackContainer[] callbacks = OnEnabledCallbacks.ToArray();
            OnEnabledCallbacks.RemoveAll(c => c.OneTimeOnly);
            Array.ForEach(callbacks, c => c.Callback.Invoke());
        }

        public void Disable()
        {
            // The view is hidden before OnDisabled and the disabled listeners run, so they see it
            // already inactive.
            View.SetActive(false);
            OnDisabled();
            CallbackContainer[] callbacks = OnDisabledCallbacks.ToArray();
            OnDisabledCallbacks.RemoveAll(c => c.OneTimeOnly);
            Array.ForEach(callbacks, c => c.Callback.Invoke());
        }

        /// <summary>
        /// The tween is stopped first, then the GameObject is destroyed, then OnDestroyed and the
        /// destroyed listeners run while View is still set. Clearing View and the loading status
        /// last makes the next Enable start a fresh load.
        /// </summary>
        public virtual void Destroy()
        {
            DestroyActiveTween();
            GameObject.Destroy(View.gameObject);
            OnDestroyed();

            BroadcastDestroyedCallbacks();
            View = null;
            activeLoadingStatus = null;
        }

        private void DestroyActiveTween()
        {

            if (ActiveTween != null)
            {
                ActiveTween.Destroy();
            }
            ActiveTween = null;

        }

        protected void BroadcastDestroyedCallbacks()
        {
            // Unlike the enabled and disabled broadcasts, this one iterates the live list and
            // removes one-time entries afterwards.
            OnDestroyedCallbacks.ForEach(c => c.Callback.Invoke());
            OnDestroyedCallbacks.RemoveAll(c => c.OneTimeOnly);
        }

        public ITweenActions Tween(float tweenTimeSeconds)
        {
            return View.Tween(tweenTimeSeconds);
        }
            
        public void SetParent(Transform transform)
        {
            this.View.transform.parent = transform;
        }

        /// <summary>
        /// Maps to Enable or Disable; the loading status returned by Enable is discarded.
        /// </summary>
        public void SetActive(bool active)
        {
            if (active)
            {
                Enable();
            }
            else
            {
                Disable();
            }
        }

        public void UpdateInterfaceLayer(InterfaceLayer interfaceLayer)
        {
            // For views loaded through GuiViewFactory.LoadView, the factory subscribes to this
            // container's update event and reparents the view under the matching layer root.
            InterfaceLayerData.Data = interfaceLayer;
        }
    }
}
