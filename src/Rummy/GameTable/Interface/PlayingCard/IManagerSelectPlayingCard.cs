/*
 * Tracks which cards are selected: select, unselect, test one card, count, and return the
 * selection as an array; the implementing type is ManagerSelectPlayingCard.
 */
using CmnTools.Suice;
using BranoVex.CardGame.Model;
using UnityEngine;

namespace Rummy.GameTable.Interface.PlayingCard
{
    [ImplementedBy(typeof(ManagerSelectPlayingCard))]
    public interface IManagerSelectPlayingCard
    {
        int Count { get; }

        void Select(ICard card);
        void Unselect(ICard card);

        bool IsSelected(ICard card);

        ICard[] GetSelectedCards();

    }
}
