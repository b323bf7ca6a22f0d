/*
 * Server message that describes a player. It contains a length-prefixed PublicPlayerInfo, then a
 * length-prefixed PlayerStatsPacket, then a premium currency int. Each nested block is written
 * with a zero length that is overwritten once the body's size is known. Each is read by jumping to
 * its start plus that length, so the two blocks and the trailing int line up the same way on both
 * sides.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class SM_PLAYER_INFO : Packet
	{
	    public PublicPlayerInfo playerInfo;
		public PlayerStatsPacket playerStats;
		public int premiumCurrency;
		
		public SM_PLAYER_INFO() { }

	    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
	    {
			
			int playerInfoLength =  (int)protocol.ReadShort(buffer);
			int pBeforePlayerInfo = buffer.Position;
			this.playerInfo =  (PublicPlayerInfo)pf.CreatePacket(buffer,null);
			// If the info parser reads fewer bytes than were written, this seek still puts the
			// cursor on the stats length field.
			buffer.position(pBeforePlayerInfo + playerInfoLength);


			int playerStatsLength =  (int)protocol.ReadShort(buffer);
			int pBeforePlayerStat = buffer.Position;
			this.playerStats =  (PlayerStatsPacket)pf.CreatePacket(buffer,null);
			buffer.position(pBeforePlayerStat + playerStatsLength);
			
		    this.premiumCurrency =  (int)protocol.ReadInt(buffer);
	    }		

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			
			// Placeholder for the length of the nested part, replaced with the real size once
			// the part is written.
			int playerInfoLengthPosition = buffer.Position;
			protocol.WriteShort(buffer, 0);// to be updated later
			int playerInfoStart = buffer.Position;
			// playerInfo must be non-null, because it is stamped with the factory's id and then
			// written.
			this.playerInfo.SetPacketId(pf.GetPacketId(playerInfo));
			this.playerInfo.WritePacketBody(protocol, buffer, pf);
			int playerInfoEnd = buffer.Position;
			buffer.position(playerInfoLengthPosition);
			protocol.WriteShort(buffer, playerInfoEnd - playerInfoStart);
			buffer.position(playerInfoEnd);

			// The stats block starts right after the info block and is measured on its own, so its
			// length does not include the info block.
			int playerStatsLengthPosition = buffer.Position;
			protocol.WriteShort(buffer, 0);// to be updated later
			int playerStatsStart = buffer.Position;
			this.playerStats.SetPacketId(pf.GetPacketId(this.playerStats));
			this.playerStats.WritePacketBody(protocol, buffer, pf);
			int playerStatsEnd = buffer.Position;
			buffer.position(playerStatsLengthPosition);
			protocol.WriteShort(buffer, playerStatsEnd - playerStatsStart);
			// Returning to playerStatsEnd matters, because premiumCurrency must follow the stats
			// body and not overwrite it.
			buffer.position(playerStatsEnd);
			
		    // premiumCurrency sits outside both nested blocks and matches the final ReadInt.
		    protocol.WriteInt(buffer, this.premiumCurrency);
	    }
	}
}
