/*
 * Holds the client's view of one table, built from an SM_TABLE_INFO packet and per-seat data, with
 * seats, table state and start time wrapped in DataContainer objects. Seat ids double as indices
 * into SeatsData, both for the user's own seat and for updates, and empty seats hold the shared
 * TableSeatData.EMPTY_SEAT instance. UpdateSeat and RemoveSeat change seats in place, while the
 * queries skip empty seats and look for players still in the game. Neighbouring seats are found by
 * walking a ring of four.
 */
using Rummy.Player.Model;
using System.Collections.Generic;
using System.Linq;
using Rummy.GameState.Model;
using Calleza.Packets;
using BranoVex.Data;

namespace Rummy.GameTable.Model
{
    public class TableData
    {
        public readonly long Id;
        public readonly string Name;
        public readonly DataContainer<TableSeatData>[] SeatsData;
        public readonly DataContainer<TableState> TableStateData;
        /// <summary>
        /// Amount of time in milliseconds that first game will start at.
        /// </summary>
        public readonly DataContainer<long> GameStartTimeMsData;
        public readonly RummyGameConfigPD Config;

        /// <summary>
        /// Seat id of the user's own seat; stays 0 when no seat belongs to the user.
        /// </summary>
        public byte PlayerSeatId;

        public TableData(SM_TABLE_INFO tableInfo, TableSeatData[] tableSeatsData)
        {
            SeatsData = new DataContainer<TableSeatData>[tableSeatsData.Length];
            for (int SeatIndex = 0; SeatIndex < tableSeatsData.Length; SeatIndex++)
            {
                DataContainer<TableSeatData> seatContainerData = SeatsData[SeatIndex] = new DataContainer<TableSeatData>(tableSeatsData[SeatIndex]);
                if (IsPlayerSeat(seatContainerData.Data))
                {
                    PlayerSeatId = seatContainerData.Data.GameData.SeatId.Data;
                }
            }

            TableStateData = new DataContainer<TableState>(tableInfo.tableState);
            GameStartTimeMsData = new DataContainer<long>(tableInfo.gameStartTimeMs);
            Config = tableInfo.config;
            Id = tableInfo.id;
            Name = tableInfo.name;
        }

        /// <summary>
        /// Indexes by PlayerSeatId, so it returns seat 0 when the user has no seat.
        /// </summary>
        public DataContainer<TableSeatData> MyPlayerSeatData
        {
            get { return SeatsData[PlayerSeatId]; }
        }

        /// <summary>
        /// The empty check comes first because GameData on EMPTY_SEAT fails its precondition.
        /// </summary>
        private bool IsPlayerSeat(TableSeatData tableSeatData)
        {
            return !tableSeatData.IsEmpty && tableSeatData.GameData.PlayerData.IsMyPlayer;
        }

        /// <summary>
        /// Lazy Where query, evaluated again on each enumeration, so it reflects later seat
        /// changes.
        /// </summary>
        public IEnumerable<DataContainer<TableSeatData>> FilledSeats
        {
            get
            {
                return SeatsData.Where(sd => !sd.Data.IsEmpty);
            }
        }

        /// <summary>
        /// Replaces the seat only when it was empty or now holds a different player by UniqueId;
        /// new data for the same player is ignored. PlayerSeatId moves when the new seat is the
        /// user's.
        /// </summary>
        internal void UpdateSeat(TableSeatData seatData)
        {
            DataContainer<TableSeatData> seatContainerData = SeatsData[seatData.GameData.SeatId.Data];

            // Only perform the update if the seat is different.
            if (seatContainerData.Data.IsEmpty || seatContainerData.Data.GameData.PlayerData.PlayerInfoData.UniqueId != seatData.GameData.PlayerData.PlayerInfoData.UniqueId)
            {
                seatContainerData.Data = seatData;
                if (seatData.GameData.PlayerData.IsMyPlayer)
                {
                    PlayerSeatId = seatData.GameData.SeatId.Data;
                }
            }
        }

        /// <summary>
        /// Puts back the shared EMPTY_SEAT, which IsEmpty compares against by reference; a null
        /// Data is only logged.
        /// </summary>
        internal void RemoveSeat(int seatId)
        {
            if (SeatsData[seatId].Data != null)
            {
                SeatsData[seatId].Data = TableSeatData.EMPTY_SEAT;
            }
            else
            {
                UnityEngine.Debug.Log("Cannot remove seat when seat is null");
            }
        }

        /// <summary>
        /// Gets the number of people actively playing on the server.
        /// This number can be different to the total number of non empty seats on the client for 
        /// when a player joins, it will be in the players array of the table, but
        /// their state will only be actively playing after the player sends a ready
        /// to play packet.
        /// </summary>
        public int GetGamerPlayingCount()
        {
            return SeatsData.Count(tableSeatData => !tableSeatData.Data.IsEmpty && tableSeatData.Data.GameData.IsPlayingGame);
        }

        public TableSeatData GetPreviousPlayerSeat(byte seatId)
        {
            return GetPlayerSeatInDirection(seatId, false);
        }

        public TableSeatData GetNextPlayerSeat(byte seatId)
        {
            return GetPlayerSeatInDirection(seatId, true);
        }

        /// <summary>
        /// The assignment inside the condition records the match and stops at the first DECLARED
        /// seat; the result is false when no filled seat has declared.
        /// </summary>
        public bool HasOneDeclaredSeat()
        {
            bool hasDeclared = false;
            foreach (DataContainer<TableSeatData> seatContainerData in SeatsData.Where(seat => !seat.Data.IsEmpty))
            {
                if ((hasDeclared = seatContainerData.Data.GameData.State.Data == RummyGamerState.DECLARED))
                {
                    break;
                }
            }
            return hasDeclared;
        }

        /// <summary>
        /// Returns the nearest seat in the given direction whose player is playing the game.
        /// </summary>
        private TableSeatData GetPlayerSeatInDirection(byte seatId, bool clockwise)
        {
            // Walks the ring 0 to 3 from seatId, wrapping 3 to 0 clockwise and 0 to 3
            // counter-clockwise: counter-clockwise from seat 1 the order is 0, 3, 2, 1. The first
            // filled seat that is playing is the result.
            int seatDirection = clockwise ? 1 : -1;

            TableSeatData result = null;
            int currentSeatId = seatId;
            do
            {
                currentSeatId += seatDirection;
                if (currentSeatId < 0) currentSeatId = 3;
                else if (currentSeatId == 4) currentSeatId = 0;
                TableSeatData tableSeatData = SeatsData[currentSeatId].Data;
                if (!tableSeatData.IsEmpty && tableSeatData.GameData.IsPlayingGame)
                {
                    result = tableSeatData;
                }
            }
            while (currentSeatId != seatId && result == null);

            // When the walk gets back to seatId, that seat itself is checked last and returned if
            // it is playing; only when it is not does result stay null and the precondition fail.
            BranoVex.Util.Precondition.Preconditions.CheckNotNullCondition(result, "Attempted to get previous player seat for seat index: " + seatId + " when they are the only player on the table!");
            return result;
        }
    }
}
