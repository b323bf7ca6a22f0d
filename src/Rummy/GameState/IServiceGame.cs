/*
 * Declares a player's turn actions: drawing, discarding, dropping out, submitting a finished hand
 * and sending card groups; the implementing type is ServiceGame.
 */
using CmnTools.Suice;
using BranoVex.CardGame.Model;
using Calleza.Packets;

namespace Rummy.GameState
{
    [ImplementedBy(typeof(ServiceGame))]
    public interface IServiceGame
    {
        bool CanDrawFromOpenDeck { get; }

        void DrawCard(bool drawFromClosedDeck);

        void SubmitFinishedHand(byte mySeatId);

        void SubmitFirstFinishedHand(byte mySeatId, ICard card);

        void DiscardCard(ICard card);

        void DropFromGame();

        /// <summary>
        /// params accepts any number of CardGroup values, and a call with none passes an empty
        /// array.
        /// </summary>
        void SendUpdatedGroups(params CardGroup[] cardGroups);
    }
}
