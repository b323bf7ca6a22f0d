/*
 * Base for deck controllers. It holds the card pool, the depth tool, and a map of anchor elements
 * keyed by integer. Subclasses spawn cards under an anchor found by `GetTargetTransform` and
 * decide what happens when a game finishes.
 */
using BranoVex.Data;
using BranoVex.Interface;
using Rummy.Interface.Views;
using Calleza.Packets;
using BranoVex.CardGame.Model;
using UnityEngine;
using Rummy.GameTable.Event;
using Rummy.GameTable.Interface.PlayingCard;
using System.Collections.Generic;
using BranoVex.Animation.Tween;

namespace Rummy.GameTable.Interface.PlayingDeck {
    public abstract class ControllerDeck: GuiDynamicController {

        /// <summary>
        /// These are widget layer numbers given to the depth tool: 400 for the deck and 500 for
        /// cards being dealt.
        /// </summary>
        protected const int DECK_LAYER = 400;
        protected const int DEAL_LAYER = 500;

        /// <summary>
        /// Passed as the duration to `Tween`, for card moves from the deck to a player.
        /// </summary>
        protected const float TWEEN_DECK_TO_PLAYER_SPEED = 0.75f;
        
        protected ControllerDeck(IGuiService guiService, GuiView view, WidgetDepthTool depthTool, PoolManagerPlayingCard poolCard, Dictionary<int, IGuiElement> targetAnchors) 
            : base(guiService, view) {   
            PoolCard = poolCard;
            DepthTool = depthTool;
            this.targetAnchors = targetAnchors;
        }

        protected Transform GetTargetTransform(int anchorKey) {
            // An unknown key throws `KeyNotFoundException`.
            return targetAnchors[anchorKey].transform;
        }

        protected readonly WidgetDepthTool DepthTool;
        protected readonly PoolManagerPlayingCard PoolCard;
        private readonly Dictionary<int, IGuiElement> targetAnchors;

        abstract public void OnGameFinished();
    }
}
