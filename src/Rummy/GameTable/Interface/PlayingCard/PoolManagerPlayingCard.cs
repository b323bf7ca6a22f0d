/*
 * Pools playing-card controllers and places each spawned card under a given parent at a given
 * world position. The card is shown face down when no card model is passed, or set to that card
 * and shown face up otherwise, and it is enabled last.
 */
using BranoVex.Interface.PoolManager;
using CmnTools.Suice;
using BranoVex.Data;
using BranoVex.Interface;
using UnityEngine;
using BranoVex.Animation.Tween;

namespace Rummy.GameTable.Interface.PlayingCard {
        
    [Singleton]
    public class PoolManagerPlayingCard: PooledDynamicControllerManager<ControllerRummyPlayingCard> {

        [Inject]
        public PoolManagerPlayingCard(IMappedGameDataManager mappedGameDataManager, ITweenFactory tweenFactory, IGuiService guiService)
            : base(mappedGameDataManager, tweenFactory) {
            this.guiService = guiService; 
        }
        
        private const string TAG = "PooledPlayingCard";

        private readonly IGuiService guiService;
        /// <summary>
        /// The layer number for the "UI" layer is looked up once per manager instance, when the
        /// field is initialised.
        /// </summary>
        private readonly int LAYER_DECK = LayerMask.NameToLayer("UI");
        
        protected override string GetPooledItemTag() { return TAG; }

        public ControllerRummyPlayingCard Spawn(BranoVex.CardGame.Model.ICard card, Transform parent, Vector3 globalPosition) {
            
            var controller = CloneController();
            controller.SetParent(parent);
            // Every spawned card goes on the UI layer, whatever layer the pooled view had before.
            controller.View.gameObject.layer = LAYER_DECK;
            controller.View.transform.position = globalPosition;
            // The rotation is copied from the new parent so the card lines up with it. The
            // position, by contrast, is given in world space.
            controller.View.transform.rotation = parent.rotation;
            
            // A null card means a hidden card, as used for deck draws and deals.
            if (card == null)
                controller.SetCardFaceDown();
            else {
                controller.SetCard(card);
                controller.SetCardFaceUp();
            }

            // The card is enabled only after its parent, transform and face are set.
            controller.Enable();
            
            return controller;
        }

        protected override ControllerRummyPlayingCard InstantiateController(GuiView prefabView) {
            // Each new controller wraps the prefab view passed in and shares the manager's GUI
            // service.
            return new ControllerRummyPlayingCard(guiService, prefabView);
        }
    }

}
