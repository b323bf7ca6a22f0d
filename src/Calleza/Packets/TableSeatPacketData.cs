/*
 * One seat at a table: the seat index, display name, a length-prefixed PublicPlayerInfo, a
 * length-prefixed PlayerStatsPacket, and a Facebook user id. The seat-list and new-seat packets
 * nest it, so its whole body sits inside an outer length block. Each inner block is written with a
 * placeholder length that is overwritten once the body's size is known. Each is read by jumping to
 * its block end, which keeps facebookUserId aligned.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
using Rummy.GameTable.Model;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class TableSeatPacketData : Packet
	{
		public byte seatIndex;
		public string displayName;
		public PublicPlayerInfo playerInfo;
		public PlayerStatsPacket playerStats;
		public long facebookUserId;

		public TableSeatPacketData()
		{
			
		}
		
	    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// The seat index and display name are read before the nested blocks, in the order the
			// writer emits them.
			this.seatIndex =  protocol.ReadByte(buffer);
			this.displayName =  protocol.ReadString(buffer);
			
			int playerInfoLength =  protocol.ReadShort(buffer);
			int pBeforePlayerInfo = buffer.Position;
			this.playerInfo =  (PublicPlayerInfo)pf.CreatePacket(buffer,null);
			// Jumping to pBeforePlayerInfo plus playerInfoLength lands on the stats length field,
			// regardless of what the info parser consumed.
			buffer.position(pBeforePlayerInfo + playerInfoLength);
			
			int playerStatsLength =  protocol.ReadShort(buffer);
			int pBeforePlayerStat = buffer.Position;
			this.playerStats =  (PlayerStatsPacket)pf.CreatePacket(buffer,null);
			// After this seek the cursor is at the end of the stats block, where facebookUserId
			// begins.
			buffer.position(pBeforePlayerStat + playerStatsLength);
			
			this.facebookUserId =  protocol.ReadLong(buffer);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteByte(buffer, this.seatIndex);
			protocol.WriteString(buffer, this.displayName);
			
			// Length placeholder, filled in after the body is written.
			int playerInfoLengthPosition = buffer.Position;
			protocol.WriteShort(buffer, 0);// to be updated later
			int playerInfoStart = buffer.Position;
			// playerInfo and playerStats must both be set before writing, since each one is
			// dereferenced.
			this.playerInfo.SetPacketId(pf.GetPacketId(playerInfo));
			this.playerInfo.WritePacketBody(protocol, buffer, pf);
			int playerInfoEnd = buffer.Position;
			buffer.position(playerInfoLengthPosition);
			protocol.WriteShort(buffer, playerInfoEnd - playerInfoStart);
			buffer.position(playerInfoEnd);

			// The stats block reserves its own placeholder only after returning to playerInfoEnd,
			// so the two lengths measure separate bodies.
			int playerStatsLengthPosition = buffer.Position;
			protocol.WriteShort(buffer, 0);// to be updated later
			int playerStatsStart = buffer.Position;
			this.playerStats.SetPacketId(pf.GetPacketId(playerStats));
			this.playerStats.WritePacketBody(protocol, buffer, pf);
			int playerStatsEnd = buffer.Position;
			buffer.position(playerStatsLengthPosition);
			protocol.WriteShort(buffer, playerStatsEnd - playerStatsStart);
			buffer.position(playerStatsEnd);
			
			// facebookUserId follows both blocks and matches the final ReadLong.
			protocol.WriteLong(buffer, this.facebookUserId);
		}
	}
}
