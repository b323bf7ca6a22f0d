/*
 * Tracks a card drag: setting and clearing the active dragged view and card, reporting a drag over
 * an element, the open deck or the finish deck, marking the drag finished, and passing a bool
 * discard status.
 */
using CmnTools.Suice;
using BranoVex.CardGame.Model;
using UnityEngine;

namespace Rummy.GameTable.Interface.PlayingCard
{
    [ImplementedBy(typeof(ServiceDragPlayingCard))]
    public interface IServiceDragPlayingCard
    {
        void SetActiveDraggingObject(GuiView cardView, ICard card);
        void ClearActiveDraggingObject();

        void DragOverElement(GuiView view, ICard card);

        void DragOverOpenDeck();
        void DragOverFinishDeck();
        void DraggingFinished();
        void CardDiscardedStatus(bool status);
    }
}
