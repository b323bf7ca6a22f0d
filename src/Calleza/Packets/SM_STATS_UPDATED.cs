/*
 * Server stats update that carries six of the PlayerStatsPacket values in the same relative order:
 * countDropped, pointsWon, highestChipsWon, gamesPlayed, pointsLost and gamesWon. It has no login
 * days, registration date or highest chips level.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class SM_STATS_UPDATED : Packet
	{
		public int countDropped;
		public long pointsWon;
		public long highestChipsWon;
		public int gamesPlayed;
		public long pointsLost;
		public int gamesWon;

		public SM_STATS_UPDATED() { }

	    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// The read order must match WritePacketData exactly, because ints and longs are mixed
			// and untagged.
			countDropped = protocol.ReadInt(buffer); 
			pointsWon = protocol.ReadLong(buffer);
			highestChipsWon = protocol.ReadLong(buffer);
			gamesPlayed = protocol.ReadInt(buffer);
			pointsLost = protocol.ReadLong(buffer);
			gamesWon = protocol.ReadInt(buffer);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteInt(buffer, countDropped);
			protocol.WriteLong(buffer, pointsWon);
			protocol.WriteLong(buffer, highestChipsWon);
			protocol.WriteInt(buffer, gamesPlayed);
			protocol.WriteLong(buffer, pointsLost);
			protocol.WriteInt(buffer, gamesWon);
		}
	}
}
