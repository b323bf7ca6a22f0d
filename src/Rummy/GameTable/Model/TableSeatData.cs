using Rummy.GameState.Model;
using Rummy.Player.Model;
using BranoVex.Util.Precondition;

namespace Rummy.GameTable.Model
{
    /// <summary>
    /// This data knows a player's current state.
    /// </summary>
    public class TableSeatData
    {
        /// <summary>
        /// Shared EMPTY_SEAT placeholder: compare by reference, and never read GameData on it.
        /// </summary>
        private const string CALL_TO_EMPTY_SEAT_ERROR_MSG = "Data does not exist for Empty Seat! Check TableSeatData != TableSeatData.EMPTY_SEAT";

        private readonly PlayerGameData gameData;

        public TableSeatData(PlayerGameData gameData)
        {
            this.gameData = gameData;
        }

        /// <summary>
        /// This static member exists to encapsulate an unmodifiable empty seat. This allows us to avoid
        /// null checks on the client, and allows us to grab this empty seat information for all empty seats.
        ///
        /// This static final member is backed by a TableSeatData object with no underlying player game data,
        /// and should reject any attempt to modify it.
        /// </summary>
        public static readonly TableSeatData EMPTY_SEAT = new TableSeatData(null);
        public byte SeatId
        {
            get
            {
                return GameData.SeatId.Data;
            }
        }
        /// <summary>
        /// This can be used to verify whether or not this is one of the static Empty seats.
        ///
        /// This is a recommended check before calling any operations on the backing data!
        /// </summary>
        public bool IsEmpty
        {
            // Compared by reference, so only the shared instance counts as empty, not another
            // instance built with null.
            get { return this == EMPTY_SEAT; }
        }
        public bool IsPlaying
        {
            get
            {
                return GameData.IsPlayingGame;
            }
        }
        public bool IsDropped
        {
            get { return GameData.State.Data == RummyGamerState.DROPPED; }
        }
        public bool IsActiveTurn
        {
            get { return GameData.State.Data == RummyGamerState.ACTIVE_TURN; }
        }
        public bool IsDeclared
        {
            get { return GameData.State.Data == RummyGamerState.DECLARED; }
        }
        public PlayerGameData GameData
        {
            get
            {
                // Reading from EMPTY_SEAT fails this precondition, and so do SeatId, IsPlaying and
                // the state properties.
                Preconditions.CheckArgument(this != EMPTY_SEAT, CALL_TO_EMPTY_SEAT_ERROR_MSG);
                return gameData;
            }
        }

        public event System.Action<ActiveTurnInfoData> OnActiveTurn;
        internal void BroadcastStartTurn(ActiveTurnInfoData activeTurnInfo)
        {
            if (OnActiveTurn != null)
            {
                OnActiveTurn(activeTurnInfo);
            }
        }

        public override string ToString()
        {
            return this == EMPTY_SEAT ? "EMPTY_SEAT" : gameData.ToString();
        }

        public event System.Action<string> OnChat;
        public void BroadcastChat(string message)
        {
            if (OnChat != null)
            {
                OnChat(message);
            }
        }
    }
}
