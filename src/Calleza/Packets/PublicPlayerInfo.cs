/*
 * Public profile of a player. It holds the id, avatar, display name, experience, level, a Facebook
 * id, chip count and VIP flag, in that wire order. Seat, player-info and profile packets embed it
 * as a length-prefixed block.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
using BranoVex.Network;

namespace Calleza.Packets
{

	public class PublicPlayerInfo : Packet
	{
		public long uniqueId;
		public int avatarId;
		public string displayName;
		public long exp;
		public int level;
		public long facebookId;
		public long chips;
		public bool isVip;

		public PublicPlayerInfo()
		{
			
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			this.uniqueId =  (long)protocol.ReadLong(buffer);
			this.avatarId =  (int)protocol.ReadInt(buffer);
			// Every field after displayName can only be found by reading the string first, so the
			// reads cannot be reordered or skipped.
			this.displayName =  protocol.ReadString(buffer);
			this.exp =  (long)protocol.ReadLong(buffer);
			this.level =  (int)protocol.ReadInt(buffer);
			this.facebookId =  (long) protocol.ReadLong(buffer);
			this.chips =  protocol.ReadLong(buffer);
			this.isVip =  protocol.ReadBool(buffer);
			
		}		

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteLong(buffer, this.uniqueId);
			protocol.WriteInt(buffer, this.avatarId);
			protocol.WriteString(buffer, this.displayName);
			protocol.WriteLong(buffer, this.exp);
			protocol.WriteInt(buffer, this.level);
			protocol.WriteLong(buffer, this.facebookId);
			protocol.WriteLong(buffer, this.chips);
			// isVip is the last field, so a reader that stops early only loses this flag; the
			// outer length seek still realigns the buffer.
			protocol.WriteBool(buffer, this.isVip);
		}

	}
}
