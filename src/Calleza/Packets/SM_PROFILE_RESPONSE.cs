/*
 * Server reply to a profile request. It holds a length-prefixed PublicPlayerInfo, a
 * length-prefixed PlayerStatsPacket, and a trailing online flag. Both nested blocks follow the
 * placeholder-then-back-patch pattern on write and the seek-to-end pattern on read. Because of
 * that, online is always found right after the stats block, whatever the nested parsers consume.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class SM_PROFILE_RESPONSE : Packet
	{
	    public PublicPlayerInfo playerInfo;
	    public PlayerStatsPacket stats;
		public bool online;

	    public SM_PROFILE_RESPONSE()
		{
			
		}

	    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
	    {
			int playerInfoLength =  (int)protocol.ReadShort(buffer);
			int pBeforePlayerInfo = buffer.Position;
			this.playerInfo =  (PublicPlayerInfo)pf.CreatePacket(buffer,null);
			// Example: the info length is 30 and the body starts at 12, so the cursor moves to 42,
			// where the stats length is read.
			buffer.position(pBeforePlayerInfo + playerInfoLength);


			int playerStatsLength =  (int)protocol.ReadShort(buffer);
			int pBeforePlayerStat = buffer.Position;
			this.stats =  (PlayerStatsPacket)pf.CreatePacket(buffer,null);
			buffer.position(pBeforePlayerStat + playerStatsLength);
			
		    this.online = protocol.ReadBool(buffer);
	    }		

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			
			// Length placeholder, filled in after the body is written.
			int playerInfoLengthPosition = buffer.Position;
			protocol.WriteShort(buffer, 0);// to be updated later
			int playerInfoStart = buffer.Position;
			// playerInfo and stats must both be set before writing, since each is dereferenced to
			// stamp its id and write its body.
			this.playerInfo.SetPacketId(pf.GetPacketId(playerInfo));
			this.playerInfo.WritePacketBody(protocol, buffer, pf);
			int playerInfoEnd = buffer.Position;
			buffer.position(playerInfoLengthPosition);
			protocol.WriteShort(buffer, playerInfoEnd - playerInfoStart);
			buffer.position(playerInfoEnd);

			// The stats placeholder is reserved only after the cursor is back at playerInfoEnd, so
			// the two blocks cannot overlap.
			int statsLengthPosition = buffer.Position;
			protocol.WriteShort(buffer, 0);// to be updated later
			int statsStart = buffer.Position;
			this.stats.SetPacketId(pf.GetPacketId(this.stats));
			this.stats.WritePacketBody(protocol, buffer, pf);
			int statsEnd = buffer.Position;
			buffer.position(statsLengthPosition);
			protocol.WriteShort(buffer, statsEnd - statsStart);
			buffer.position(statsEnd);
			
		    // online is written last as a bool and matches the final ReadBool.
		    protocol.WriteBool(buffer, this.online);
	    }
	}

}
