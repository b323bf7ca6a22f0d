/*
 * Shows the current discard pile as a grid of pooled card controllers inside a popup. Events set
 * the pile: an updated open deck supplies the new cards and a game end supplies an empty pile, and
 * SetDiscardPile keeps only the first 21. Setting the pile marks it changed; if the popup is
 * enabled the view refreshes at once, otherwise the refresh waits for OnEnabled. A refresh diffs
 * rather than rebuilds: controllers whose card left the pile are removed, controllers are spawned
 * only for cards not yet shown, then depths and grid positions are redone. The popup also closes
 * whenever the game table is disabled.
 */
using CmnTools.Suice;
using BranoVex.CardGame.Model;
using BranoVex.EventDispatcher;
using BranoVex.Interface;
using BranoVex.Interface.Element;
using Debug = Toolbox.Util.Debug;
using Rummy.GameState.Event;
using Rummy.GameTable.Interface;
using Rummy.GameTable.Interface.PlayingCard;
using Rummy.Interface;
using Rummy.Interface.Views;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rummy.PopupDiscard.Interface
{
    [Singleton]
    public class ControllerPopupDiscardPlayingCard : GuiPopupController
    {
        private readonly WidgetDepthTool depthTool;
        private readonly PoolManagerPlayingCard poolCard;
        private readonly ControllerGameTable controllerGameTable;
        private ControllerListDiscardedCard listDiscardedCards;
        private IGuiElement elementListPlayingCard;
        private UIGrid grid;

        /// <summary>
        /// Set by the DiscardPile setter and cleared at the start of each refresh; it also keeps
        /// OnEnabled from reading the pile before any pile has been set.
        /// </summary>
        private bool isDiscardPileChanged = false;
        private System.Collections.ObjectModel.ReadOnlyCollection<ICard> discardPile;

        [Inject]
        public ControllerPopupDiscardPlayingCard(IGuiService guiService,
                                                 PoolManagerPlayingCard poolCard,
                                                 WidgetDepthTool depthTool,
                                                 ControllerGameTable controllerGameTable)
            : base(guiService)
        {
            this.poolCard = poolCard;
            this.depthTool = depthTool;
            this.controllerGameTable = controllerGameTable;
        }

        //Helper properties
        private ControllerListDiscardedCard ListDiscardedCards
        {
            get
            {
                // Created on first use and then reused, with the ElementListPlayingCard transform
                // as its parent.
                return listDiscardedCards ?? (listDiscardedCards = InstantiateList());
            }
        }

        private IGuiElement ElementListPlayingCard
        {
            get
            {
                return elementListPlayingCard ?? (elementListPlayingCard = View.GetElement(ElementsViewPopupDiscardedCards.ListPlayingCard));
            }
        }

        private System.Collections.ObjectModel.ReadOnlyCollection<ICard> DiscardPile
        {
            get
            {
                return discardPile;
            }

            set
            {
                // Every assignment counts as a change, even of an identical pile, so each event
                // leads to one refresh.
                isDiscardPileChanged = true;
                discardPile = value;
            }
        }

        protected override void OnEnabled()
        {
            // Covers piles set while the popup was disabled, when UpdateIfEnabled skipped the
            // refresh.
            if (isDiscardPileChanged)
            {
                Debug.Log("Update discard pile on enabled");
                UpdateDiscardedCardsView();
            }
        }

        protected override void SetupInterface()
        {
            // Caches the list element's UIGrid; UpdateDiscardedCardsView uses it, so
            // SetupInterface has to run before any refresh.
            grid = ElementListPlayingCard.transform.GetComponent<UIGrid>();
            controllerGameTable.RegisterDisabledEvent(() =>
            {
                if (Enabled)
                {
                    Disable();
                }
            });
        }

        private ControllerListDiscardedCard InstantiateList()
        {
            var listDiscardedCards = new ControllerListDiscardedCard(ElementListPlayingCard.transform);
            listDiscardedCards.Initialize();
            return listDiscardedCards;
        }

        private void UpdateDiscardedCardsView()
        {
            isDiscardPileChanged = false;
            // Removal runs before adding, and its ListDiscardedCards access creates the list if
            // needed, so the listDiscardedCards field read on the depth line below is already set.
            removeItems();
            addItems();

            // Assigns widget layers in the list's current order with a step of 10, then flags the
            // grid to reposition and refreshes depths.
            depthTool.SetWidgetsLayerWithStep(10, listDiscardedCards.Select(c => c.WidgetLayer).ToArray());
            grid.repositionNow = true;
            depthTool.Refresh();
        }

        private void removeItems()
        {
            // Removes every shown controller whose card is not in the new pile; with the empty
            // pile from a game end, that is all of them.
            ListDiscardedCards.RemoveItems(
                ListDiscardedCards.Where(c => !DiscardPile.Contains(c.Card)),
                true);
        }

        private void addItems()
        {
            // Lazy query, re-evaluated on each Contains below; it still sees only the old
            // controllers because AddItems runs after the loop.
            var existingCards = ListDiscardedCards.Select(c => c.Card);
            var newControllers = new Stack<ControllerRummyPlayingCard>();

            // Walks the pile from the end and pushes new cards, so the stack's ToArray returns
            // them in ascending pile index; e.g. new cards at 0 and 2 are pushed as 2 then 0 and
            // come out as 0, 2.
            for (int i = DiscardPile.Count - 1; i >= 0; i--)
            {
                if (!existingCards.Contains(DiscardPile[i]))
                {
                    newControllers.Push(createCardController(DiscardPile[i], i));
                }
            }

            Debug.Log("Adding " + newControllers.Count() + " controllers");
            ListDiscardedCards.AddItems(newControllers.ToArray());
        }

        private ControllerRummyPlayingCard createCardController(ICard card, int step)
        {
            var cardController = poolCard.Spawn(card, ElementListPlayingCard.transform, ElementListPlayingCard.transform.position);
            // Offsets creation time by the pile index in steps of 10000 ticks, one millisecond, so
            // higher indices count as newer; e.g. index 2 gets 20000 ticks more than index 0, and
            // the list's newest-first sort places it ahead.
            cardController.CreatedTime = DateTime.Now.Ticks + (step * 10000);
            return cardController;
        }

        //Event listeners
        [EventListener]
        private void OnGameEndedEvent(EventGameEnded evt)
        {
            SetDiscardPile(new System.Collections.Generic.List<ICard>().AsReadOnly());
        }

        [EventListener]
        private void OnOpenDeckUpdated(EventOpenDeckUpdated evt)
        {
            SetDiscardPile(evt.OpenDeck);
        }

        //Overriden from GuiPopupController
        protected override void RegisterClickHandler()
        {
            // Both the background tint and the cancel button close the popup through
            // OnClickCancel.
            View.GetElement<IElementButton>(ElementsViewPopupDiscardedCards.ElementButtonTint).Register(OnClickCancel);
            View.GetElement<IElementButton>(ElementsViewPopupDiscardedCards.ElementButtonCancel).Register(OnClickCancel);
        }

        //Helpers
        /// <summary>
        /// Sets discard pile. Valid cards retrieves from the provided enumerable and sets it as discard pile for the game.
        /// </summary>
        /// <param name="newPile">New pile.</param>
        private void SetDiscardPile(IEnumerable<ICard> newPile)
        {
            // Copies at most the first 21 cards into a read-only list; a shorter pile is taken
            // whole.
            DiscardPile = newPile.Take(21).ToList().AsReadOnly();
            UpdateIfEnabled();
        }

        private void UpdateIfEnabled()
        {
            if (Enabled)
            {
                Debug.Log("Update discard pile immediately");
                UpdateDiscardedCardsView();
            }
        }

        public override Enum GetViewName()
        {
            return SceneNames.ViewPopupDiscardedCards;
        }
    }
}
