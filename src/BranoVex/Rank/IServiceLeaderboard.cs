/*
 * Requests a leaderboard chosen by a byte group id and a byte rank id; the implementing type is
 * ServiceLeaderboard.
 */
using CmnTools.Suice;

namespace BranoVex.Rank
{
    [ImplementedBy(typeof(ServiceLeaderboard))]
    public interface IServiceLeaderboard
    {
        void RequestLeaderboard(byte groupId, byte rankId);
    }
}
