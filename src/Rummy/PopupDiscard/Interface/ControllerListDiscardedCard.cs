/*
 * List controller for the playing cards shown in the discard popup: cards attach under the
 * transform given at construction, and Initialize installs a sort on creation time with the newest
 * first.
 */
using UnityEngine;
using BranoVex.Interface;
using Rummy.GameTable.Interface.PlayingCard;
using System;

namespace Rummy.PopupDiscard.Interface
{
    public class ControllerListDiscardedCard : GuiListController<ControllerRummyPlayingCard>
    {   
        private readonly Transform parent;

        public ControllerListDiscardedCard(Transform parent)
        {
            this.parent = parent;
        }

        //Sorting
        private int CreatedReverseDateSort(ControllerRummyPlayingCard x, ControllerRummyPlayingCard y)
        {
            // Compares y to x, reversing the usual order; a card with CreatedTime 200 comes before
            // one with 100.
            return y.CreatedTime.CompareTo(x.CreatedTime);
        }

        //Overriden from GuiListController
        public override void Initialize()
        {
            SetSort(CreatedReverseDateSort, true);
        }

        protected override Transform GetParent()
        {
            return parent;
        }
    }
}
