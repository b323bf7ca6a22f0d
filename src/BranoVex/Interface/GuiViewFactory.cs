/*
 * Builds views for controllers. It loads each view's scene additively, finds the view object
 * inside it, moves it under the root object for its interface layer, and gives it data and tween
 * dependencies. Initialize must run first, because it looks up the five layer roots by tags named
 * after the InterfaceLayer values, and GetInterfaceRoot returns those cached objects. LoadView
 * chains the scene load through the task manager into SetupViewController. Precached views skip
 * the load and are found under their layer root in a queued task. Once a loaded view is set up,
 * changes to its controller's layer reparent it.
 */
using System;
using CmnTools.Suice;
using BranoVex.Analytics.Events;
using BranoVex.Data;
using BranoVex.EventDispatcher;
using BranoVex.Animation.Tween;
using BranoVex.Util;
using UnityEngine;

namespace BranoVex.Interface
{
    [Singleton]
    public class GuiViewFactory : InitializeDependency, IGuiViewFactory
    {
        private const string UI_ROOT_TAG = "UIRoot";
        private GameObject popupInterfaceRoot;
        private GameObject defaultInterfaceRoot;
        private GameObject notificationInterfaceRoot;
        private GameObject systemInterfaceRoot;
        private GameObject loadingInterfaceRoot;
        private readonly GlobalEventDispatcher eventDispatcher;
        private readonly UnityTaskManager taskManager;
        private readonly IMappedGameDataManager mappedGameDataManager;
        private readonly ITweenFactory tweenFactory;
        
        [Inject]
        public GuiViewFactory(UnityTaskManager taskManager, IMappedGameDataManager mappedGameDataManager, ITweenFactory tweenFactory, GlobalEventDispatcher eventDispatcher)
        {
            this.taskManager = taskManager;
            this.mappedGameDataManager = mappedGameDataManager;
            this.tweenFactory = tweenFactory;
            this.eventDispatcher = eventDispatcher;
        }

        public void Initialize()
        {
            // Each root is the object tagged with the layer's enum name; a tag with no object
            // leaves that root null.
            popupInterfaceRoot = GameObject.FindGameObjectWithTag(InterfaceLayer.PopupInterface.ToString());
            defaultInterfaceRoot = GameObject.FindGameObjectWithTag(InterfaceLayer.DefaultInterface.ToString());
            systemInterfaceRoot = GameObject.FindGameObjectWithTag(InterfaceLayer.SystemPopupInterface.ToString());
            notificationInterfaceRoot = GameObject.FindGameObjectWithTag(InterfaceLayer.NotificationInterface.ToString());
            loadingInterfaceRoot = GameObject.FindGameObjectWithTag(InterfaceLayer.LoadingInterface.ToString());

        }

        public virtual AsyncOperation LoadGuiViewFromLevel(string viewLevelName)
        {
            // The transition event goes out before the load starts, naming the current level and
            // the view's level.
            this.eventDispatcher.BroadcastEvent(new SceneTransitionEvent(Application.loadedLevelName, viewLevelName));
            // Additive loading keeps the current scene; the view scene's objects join it and are
            // moved by AttachToParent once loaded.
            AsyncOperation operation = Application.LoadLevelAdditiveAsync(viewLevelName);
            operation.priority = 1;
            return operation;
        }

        private static readonly LayerMask UI_LAYER = LayerMask.NameToLayer("Interactive");

        public virtual void AttachToParent(GuiViewController controller, GuiView view)
        {
            // The loaded scene's top object is captured before reparenting. Once the view has
            // moved under the layer root, that leftover hierarchy is destroyed without taking the
            // view with it.
            GameObject root = view.transform.root.gameObject;
            view.transform.parent = GetInterfaceRoot(controller.InterfaceLayerData.Data).transform;
            // Moves the view's hierarchy onto the Interactive layer, passing a predicate that is
            // false for objects already on the UI layer.
            UnityHelper.SetLayerRecursively(view.gameObject, UI_LAYER, gameObj => gameObj.layer != LayerMask.NameToLayer("UI"));
            // Initialization happens after reparenting, so the elements get their data manager and
            // tween factory once the view sits in its final place.
            view.Initialize(this.mappedGameDataManager, tweenFactory);
            if (root != null)
            {
                GameObject.Destroy(root);
            }
        }


        private void UpdateInterfaceLayer(GuiViewController controller, InterfaceLayer interfaceLayer)
        {
            controller.View.transform.parent = GetInterfaceRoot(interfaceLayer).transform;
        }

        public LoadingStatus LoadView(GuiViewController controller, Action<GuiView> onLoaded)
        {
            // The view's enum name serves as both the scene name and the task label, e.g.
            // "LoadLevel:Shop" for a view named Shop.
            return taskManager.ExecuteAsyncOperation("LoadLevel:" + controller.GetViewName(), LoadGuiViewFromLevel(controller.GetViewName().ToString()), () => onLoaded(SetupViewController(controller)));
        }

        private GuiView SetupViewController(GuiViewController controller)
        {
            // Example: a controller on DefaultInterface with view name Shop is looked up at
            // "UIRoot/Camera/DefaultInterface/Shop", so the loaded scene must hold the view at
            // that path.
            string viewHierarchyPath = UI_ROOT_TAG + "/Camera/" + controller.InterfaceLayerData.Data + "/" + controller.GetViewName();
            Debug.Log("Finding hierarchy path: " + viewHierarchyPath);
            GuiView view = GameObject.Find(viewHierarchyPath).GetComponent<GuiView>();
            AttachToParent(controller, view);

            // Every later change of the controller's layer moves the view under the new layer's
            // root.
            controller.InterfaceLayerData.OnUpdatedEvent += newLayer => UpdateInterfaceLayer(controller, newLayer);
            return view;
        }


        public void SetupPrecachedView(GuiViewController controller, Action<GuiView> onLoaded)
        {
            // Runs inside a queued task. The view is the direct child, named after the view, of
            // the object whose tag equals the string form of InterfaceLayerData.
            taskManager.AddTask(() =>
                                {
                                    Debug.Log("Controller : " + controller.InterfaceLayerData);
                                    var view = GameObject.FindGameObjectWithTag(controller.InterfaceLayerData.ToString()).transform.FindChild(controller.GetViewName().ToString()).GetComponent<GuiView>();
                                    view.Initialize(mappedGameDataManager, tweenFactory);
                                    onLoaded(view);
                                }, 0, false);
        }

        private class UnsupportedInterfaceLayerException : Exception
        {
            public UnsupportedInterfaceLayerException()
            {
                
            }
        }

        public GameObject GetInterfaceRoot(InterfaceLayer layer)
        {
            // Any layer without a case here throws UnsupportedInterfaceLayerException.
            switch (layer)
            {
                case InterfaceLayer.DefaultInterface:
                    return defaultInterfaceRoot;
                case InterfaceLayer.PopupInterface:
                    return popupInterfaceRoot;
                case InterfaceLayer.NotificationInterface:
                    return notificationInterfaceRoot;
                case InterfaceLayer.SystemPopupInterface:
                    return systemInterfaceRoot;
                case InterfaceLayer.LoadingInterface:
                    return loadingInterfaceRoot;
                default:
                    throw new UnsupportedInterfaceLayerException();
            }
        }
    }
}
