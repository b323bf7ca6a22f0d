/*
 * Pools hand-group controllers. Each spawned controller is enabled, parented, filled from a
 * `CardGroup`, reset to zero local position and unit scale, and stamped with its spawn time. New
 * controllers are built with the grouped-card pool and the depth tool, so each group controller
 * gets both.
 */
using System;
using CmnTools.Suice;
using BranoVex.Animation.Tween;
using BranoVex.Interface;
using BranoVex.Data;
using BranoVex.Interface.PoolManager; 
using Calleza.Packets;
using UnityEngine;

namespace Rummy.GameTable.Interface.PlayingCard {
    
    [Singleton]
    public class PoolManagerPlayingCardGroup: PooledDynamicControllerManager<ControllerRummyHandGroup> {

        [Inject]
        public PoolManagerPlayingCardGroup(IMappedGameDataManager mappedGameDataManager, ITweenFactory tweenFactory, PoolManagerGroupedPlayingCard poolGroupedCard, IGuiService guiService, WidgetDepthTool depthTool)
            : base(mappedGameDataManager, tweenFactory) {
            this.depthTool = depthTool;
            this.guiService = guiService;
            this.poolGroupedCard = poolGroupedCard;
        }

        public ControllerRummyHandGroup Spawn(CardGroup cardGroup, Transform parent) {
            
            var controller = CloneController();
            // The controller is enabled before it is parented and filled. `CreateList` therefore
            // runs on an active controller.
            controller.Enable();
                 
            controller.SetParent(parent);
            controller.CreateList(cardGroup);
            
            // Local position and scale are reset after parenting, so the group sits at its
            // parent's origin at its parent's scale.
            controller.ResetLocalPosition();
            controller.ResetLocalScale();
            
            // `Created` holds the local time in ticks (100-nanosecond units) at spawn. It is
            // refreshed every time a pooled controller is reused.
            controller.Created = DateTime.Now.Ticks;
            
            return controller;
        }
        
        protected override ControllerRummyHandGroup InstantiateController(GuiView prefabView) {
            // Passes the shared grouped-card pool and depth tool into every new group controller.
            return new ControllerRummyHandGroup(guiService, prefabView, poolGroupedCard, depthTool);
        }
        
        protected override string GetPooledItemTag() { return TAG; }

        
        private const string TAG = "PooledPlayingCardGroup";

        private readonly IGuiService guiService;
        private readonly WidgetDepthTool depthTool;

        private readonly PoolManagerGroupedPlayingCard poolGroupedCard;
    }
}
