using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
using BranoVex.Network;

namespace Calleza.Packets
{
	/// <summary>
	/// Own-player info sent by the server: public profile, statistics and premium currency.
	/// </summary>
	public class SM_PLAYER_INFO : Packet
	{
	    public PublicPlayerInfo playerInfo;
		public PlayerStatsPacket playerStats;
		public int premiumCurrency;
		
		public SM_PLAYER_INFO() { }

	    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
	    {
			
			// Each nested packet is preceded by a short length, and after parsing the position is
			// set to start plus length, so extra or unread bytes in the part are skipped.
			int playerInfoLength =  (int)protocol.ReadShort(buffer);
			int pBeforePlayerInfo = buffer.Position;
			this.playerInfo =  (PublicPlayerInfo)pf.CreatePacket(buffer,null);
			buffer.position(pBeforePlayerInfo + playerInfoLength);


			int playerStatsLength =  (int)protocol.ReadShort(buffer);
			int pBeforePlayerStat = buffer.Position;
			this.playerStats =  (PlayerStatsPacket)pf.CreatePacket(buffer,null);
			buffer.position(pBeforePlayerStat + playerStatsLength);
			
		    // Premium currency follows both nested parts and is read only after the second jump.
		    this.premiumCurrency =  (int)protocol.ReadInt(buffer);
	    }		

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			
			// Zero placeholder for the length of the nested part; it must be replaced with the
			// real size before sending.
			protocol.WriteShort(buffer, 0);// to be updated later
			this.playerInfo.SetPacketId(pf.GetPacketId(playerInfo));
			this.playerInfo.WritePacketBody(protocol, buffer, pf);

			protocol.WriteShort(buffer, 0);// to be updated later
			this.playerStats.SetPacketId(pf.GetPacketId(this.playerStats));
			this.playerStats.WritePacketBody(protocol, buffer, pf);
			
		    protocol.WriteInt(buffer, this.premiumCurrency);
	    }
	}
}
