/*
 * A single game request that names a table id and a friend id, both longs, written and read in
 * that order. Several invitation packets nest it behind a short length prefix.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class GameRequest : Packet
	{
		public long tableId;
		public long friendId;

		public GameRequest() {}

	    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			this.tableId =  protocol.ReadLong(buffer);
			this.friendId = protocol.ReadLong(buffer);
		}		

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteLong(buffer, this.tableId);
			protocol.WriteLong(buffer, this.friendId);
		}

	}
}
