/*
 * Describes the controller for one seat: seat and player ids, whether it is in a game, its
 * RummyGamerState, setup, clearing the timer, showing the name and filling the seat from
 * DataContainer seat data.
 */
using System;
using BranoVex.Data;
using BranoVex.Network;
using Rummy.GameState.Model;
using Rummy.GameTable.Model;

namespace Rummy.GameTable.Interface.Player
{
    public interface IControllerPlayer
    {
        /// <summary>
        /// The event passes a byte, the same type as SeatId.
        /// </summary>
        event Action<byte> OnDeclaredEvent;

        byte SeatId { get; }

        long PlayerId { get; }

        bool IsPlayingGame { get; }

        RummyGamerState GamerState { get; }

        void Initialize();

        void ClearTimer();

        void ShowDisplayName();

        void PopulateSeatData(DataContainer<TableSeatData> seatData, GameType gameType);
    }
}
