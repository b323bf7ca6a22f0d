/*
 * Event carrying one SM_LEADERBOARD packet, broadcast by ServiceLeaderboard for both cached and
 * fresh leaderboards.
 */
using Calleza.Packets;
using BranoVex.EventDispatcher;

namespace BranoVex.Rank.Event
{
    public class EventReceivedLeaderboardInfo : DispatchedEvent
    {
        public SM_LEADERBOARD Leaderboard { get; private set; }
        
        public EventReceivedLeaderboardInfo(SM_LEADERBOARD packet)
        {
            Leaderboard = packet;
        }
    }
}
