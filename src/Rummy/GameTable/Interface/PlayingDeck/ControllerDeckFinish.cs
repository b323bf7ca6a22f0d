/*
 * Drives the finish deck. It looks up its translucent card element during interface setup and
 * shows it when the game finishes. `DiscardFinishedDeck` lifts a given card to `DEAL_LAYER` and
 * tweens it onto the deck view's world transform.
 */
using BranoVex.Animation.Tween;
using BranoVex.Interface;
using Rummy.GameTable.Interface.PlayingCard;
using System.Collections.Generic;

namespace Rummy.GameTable.Interface.PlayingDeck {
    public class ControllerDeckFinish: ControllerDeck {
        public ControllerDeckFinish(IGuiService guiService, GuiView view, WidgetDepthTool depthtool, PoolManagerPlayingCard poolCard, Dictionary<int, IGuiElement> targetAnchors)
            : base(guiService, view, depthtool, poolCard, targetAnchors) { }


        protected override void OnSetupInterface() {
            transparentFinishedDeck = View.GetElement(Rummy.Interface.Views.ElementsDynamicDeckFinish.TransparentBlackCard);
        }

        public void DiscardFinishedDeck(ControllerRummyPlayingCard controller) {
            DepthTool.SetWidgetsLayer(DEAL_LAYER, controller.View.GetWidgetLayer());
            // Tweens the card to the deck's global transform over 0.75 s. The tween is stored as
            // the card's active tween.
            controller.ActiveTween = controller.Tween(TWEEN_DECK_TO_PLAYER_SPEED).TweenToGlobalTransform(View.transform).Start();
        }

        public override void OnGameFinished() {
            // Depends on setup having run first. Otherwise the element reference is still null.
            transparentFinishedDeck.SetActive(true);
        }

        private IGuiElement transparentFinishedDeck; 

    }
}
