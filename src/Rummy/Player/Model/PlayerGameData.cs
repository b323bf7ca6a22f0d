/*
 * Tracks one player's state at a table seat: points, hand, seat, declaration end time and round
 * state, each in a data container. A new seat starts at zero points, with no hand and waiting for
 * the next game.
 */
using System;
using BranoVex.Data;
using Rummy.GameState.Model;
using Calleza.Packets;

namespace Rummy.Player.Model
{
	public class PlayerGameData
	{
		public PlayerGameData(PlayerData playerData, byte seatIndex)
		{
			this.PlayerData = playerData;
			Points = new DataContainer<int>(0);
			HandData = new DataContainer<Hand>(null);
			SeatId = new DataContainer<byte>(seatIndex);
			EndDeclarationLocalTime = new DataContainer<DateTime>(DateTime.Now);
			State = new DataContainer<RummyGamerState>(RummyGamerState.WAITING_FOR_NEXT_GAME);
		}

		public PlayerData PlayerData { get; private set; }
		public DataContainer<int> Points { get; private set; }
		public DataContainer<byte> SeatId { get; private set; }
		public DataContainer<Hand> HandData { get; private set; }
		public DataContainer<RummyGamerState> State { get; private set; }
		public DataContainer<DateTime> EndDeclarationLocalTime { get; private set; }

		public bool IsPlayingGame
		{
			get
			{
				// True for every state except WAITING_FOR_NEXT_GAME and DROPPED, so a newly
				// created seat reports false.
				return State.Data != RummyGamerState.WAITING_FOR_NEXT_GAME && !(State.Data == RummyGamerState.DROPPED);
			}
		}

		public override string ToString()
		{
			return "PlayerGameData - seat: " + SeatId + " " + PlayerData;
		}
	}
}
