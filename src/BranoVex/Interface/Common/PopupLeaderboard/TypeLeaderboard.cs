/*
 * Fixed leaderboard periods. Each carries the byte ranking id sent with leaderboard requests and
 * compared against the ranking id of a result.
 */
namespace BranoVex.Interface.Common.PopupLeaderboard {
    public class TypeLeaderboard {
        public static TypeLeaderboard WEEKLY = new TypeLeaderboard( 1 );
        public static TypeLeaderboard MONTHLY = new TypeLeaderboard( 2 );
        public static TypeLeaderboard DAILY = new TypeLeaderboard( 3 );
        public static TypeLeaderboard ALL = new TypeLeaderboard( 0 );

        public byte RankId { get; private set; }

        public TypeLeaderboard( byte rankId ) {
            RankId = rankId;
        }
    }
}
