/*
 * Read-only view of one game: game and hand ids, deck count, dealer seat, open deck cards, joker
 * card and pool prize.
 */
using Calleza.Packets;

namespace Rummy.GameState.Model
{
    public interface IGameInfo
    {
        long GameId { get; }
        long HandId { get; }
        byte NoOfDecks { get; }
        byte DealerSeatId { get; }
        Card[] OpenDeck { get; }
        Card JokerCard { get; }
        long PoolPrize { get; }
    }
}
