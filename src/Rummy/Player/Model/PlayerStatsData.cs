/*
 * Groups a player's game statistics: eight readonly DataContainer fields set once by the
 * constructor, whose values change only through each container's Data, plus a registration date
 * kept as a plain string.
 */
using Calleza.Packets;
using BranoVex.Data;
using BranoVex.Util.Precondition;

namespace Rummy.Player.Model
{
    public class PlayerStatsData
    {
        public readonly DataContainer<int> GamesPlayed;
        public readonly DataContainer<int> GamesWon;
        public readonly DataContainer<long> BiggestPotWon;
        public readonly DataContainer<long> HighestChipsLevel;
        public readonly DataContainer<int> ConsecutiveLoginDays;
        public readonly DataContainer<int> CountDropped;
        public readonly DataContainer<long> PointsWon;
        public readonly DataContainer<long> PointsLoss;

        public PlayerStatsData(
            string registrationDate,
            DataContainer<int> gamesPlayed,
            DataContainer<int> gamesWon,
            DataContainer<long> biggestPotWon,
            DataContainer<long> highestChipsLevel,
            DataContainer<int> consecutiveLoginDays,
            DataContainer<int> countDropped,
            DataContainer<long> pointsWon,
            DataContainer<long> pointsLoss)
        {
            RegistrationDate = registrationDate;
            GamesPlayed = gamesPlayed;
            GamesWon = gamesWon;
            BiggestPotWon = biggestPotWon;
            HighestChipsLevel = highestChipsLevel;
            ConsecutiveLoginDays = consecutiveLoginDays;
            CountDropped = countDropped;
            PointsWon = pointsWon;
            PointsLoss = pointsLoss;
        }

        /// <summary>
        /// Unlike the statistics above, this is a bare string rather than a container, so there is
        /// no shared container for others to hold, and only code in the same assembly can reassign
        /// it.
        /// </summary>
        public string RegistrationDate { get; internal set; }
    }
}
