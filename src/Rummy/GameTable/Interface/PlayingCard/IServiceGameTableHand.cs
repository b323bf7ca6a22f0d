using BranoVex.CardGame.Model;
using Calleza.Packets;

namespace Rummy.GameTable.Interface.PlayingCard
{
    /// <summary>
    /// The local player's hand as card groups, changed by the table's buttons and drags.
    /// </summary>
    public interface IServiceGameTableHand
    {
        void CleanUp();
        void GroupCards();
        void AddDrawnCard(Card card);
        ICard GetSelectedCard();
        void DiscardCard(ICard selectedCard);
        CardGroup[] GetCardGroups();
        void Sort();
        void MoveCardToCardGroup(ICard cardToBeMoved, ICard destinationCard);
        void ResetCard(ICard card);
    }
}
