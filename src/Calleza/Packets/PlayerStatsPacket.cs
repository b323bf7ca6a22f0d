/*
 * Snapshot of a player's statistics, sent as a flat run of ints and longs in one fixed order.
 * Player-info, profile and seat packets nest it behind a short length prefix, so its size decides
 * the length they record.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class PlayerStatsPacket : Packet
	{
		public int countDropped;
		public long pointsWon;
		public long highestChipsWon;
		public int gamesPlayed;
		public int consecutiveLoginDays;
		public long registrationDate;
		public long pointsLost;
		public int gamesWon;
		public long highestChipsLevel;

		public PlayerStatsPacket() { }

	    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// The wire order matches the declaration order: int, long, long, int, int, long, long,
			// int, long. Both methods must list the same fields in the same sequence, because no
			// value is tagged.
			countDropped = protocol.ReadInt(buffer);
			pointsWon = protocol.ReadLong(buffer);
			highestChipsWon = protocol.ReadLong(buffer);
			gamesPlayed = protocol.ReadInt(buffer);
			consecutiveLoginDays = protocol.ReadInt(buffer);
			// registrationDate travels as a raw long, and this packet does no conversion either
			// way.
			registrationDate = protocol.ReadLong(buffer);
			pointsLost = protocol.ReadLong(buffer);
			gamesWon = protocol.ReadInt(buffer);
			highestChipsLevel = protocol.ReadLong(buffer);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteInt(buffer, countDropped);
			protocol.WriteLong(buffer, pointsWon);
			protocol.WriteLong(buffer, highestChipsWon);
			protocol.WriteInt(buffer, gamesPlayed);
			protocol.WriteInt(buffer, consecutiveLoginDays);
			protocol.WriteLong(buffer, registrationDate);
			protocol.WriteLong(buffer, pointsLost);
			protocol.WriteInt(buffer, gamesWon);
			protocol.WriteLong(buffer, highestChipsLevel);
		}
	}
}
