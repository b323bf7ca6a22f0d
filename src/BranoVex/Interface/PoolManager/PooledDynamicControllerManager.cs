/*
 * Pools view controllers of one type. Initialize finds the pooled-item holder by tag, hides its
 * template view, and wraps each pre-cloned view in a controller that is queued and disabled.
 * CloneController hands out a queued controller or, when the queue is empty, clones the template.
 * Destroying a handed-out controller puts it back in the queue and parks its view under the
 * holder. The destroyed-event subscription made at creation drives this whole recycle loop.
 */
using System.Collections.Generic;
using CmnTools.Suice;
using BranoVex.Data;
using BranoVex.Animation.Tween;
using BranoVex.Interface.Element;
using BranoVex.Util;
using BranoVex.Util.Precondition;
using UnityEngine;

#pragma warning disable 0693

namespace BranoVex.Interface.PoolManager
{
    public abstract class PooledDynamicControllerManager<T> : InitializeDependency where T : GuiPooledDynamicController
    {
        private GuiView cloneView;
        private readonly Queue<T> poolCollection = new Queue<T>();

        private readonly IMappedGameDataManager mappedGameDataManager;
        private readonly ITweenFactory tweenFactory;

        protected PooledDynamicControllerManager(IMappedGameDataManager mappedGameDataManager, ITweenFactory tweenFactory)
        {
            this.tweenFactory = tweenFactory;
            this.mappedGameDataManager = mappedGameDataManager;
        }

        private ElementPooledItem pooledItems;

        public void Initialize()
        {
            pooledItems = GameObject.FindGameObjectWithTag(GetPooledItemTag()).GetComponent<ElementPooledItem>();
            InitializePool(pooledItems.GetPrefabToClone(), pooledItems.GetPrefabItems());
        }

        private void InitializePool(GuiView cloneView, params GuiView[] preClonedViews)
        {
            // A non-null template means the pool is already built, so a second Initialize fails
            // here.
            Preconditions.CheckArgument(this.cloneView == null, "Already Initialized Pool Manager!"+this.GetType().FullName);
            this.cloneView = cloneView;
            // The template is kept inactive and serves only as the source for clones.
            cloneView.gameObject.SetActive(false);

            foreach (GuiView preClonedView in preClonedViews)
            {
                preClonedView.Initialize(this.mappedGameDataManager, this.tweenFactory);
                var controller = CloneController(preClonedView);
                this.poolCollection.Enqueue(controller);
                // Disabled after queueing, so pre-cloned entries wait hidden until they are handed
                // out.
                controller.Disable();
            }
        }
        
        private T CloneController(GuiView prefabView)
        {
            var controller = InstantiateController(prefabView);

            // Registered as a permanent listener, so every destruction of this controller returns
            // it to the pool.
            controller.RegisterDestroyedEvent(() => OnControllerDestroyed(controller));
            controller.Initialize();

            return controller;
        }

        private GuiView CloneView()
        {
            var viewClone = (GuiView)GameObject.Instantiate(this.cloneView);
            // Clones sit beside the template under the same parent.
            viewClone.transform.parent = this.cloneView.transform.parent;
            viewClone.Initialize(this.mappedGameDataManager, tweenFactory);
            return viewClone;
        }

        protected T CloneController()
        {
            // The queue is first-in first-out, so the controller returned earliest is reused
            // first.
            var controller = this.poolCollection.Count > 0 ? this.poolCollection.Dequeue() : CloneController(this.CloneView());
            return controller;
        }

        private void OnControllerDestroyed(T viewController)
        {
            this.poolCollection.Enqueue(viewController);
            // When reached through GuiViewController.Destroy, View is still set here, because
            // destroyed listeners run before View is cleared.
            viewController.View.transform.parent = this.pooledItems.transform;
            viewController.View.transform.localPosition = Vector3.zero;
        }

        protected abstract string GetPooledItemTag();

        protected abstract T InstantiateController(GuiView prefabView);
    }
}
