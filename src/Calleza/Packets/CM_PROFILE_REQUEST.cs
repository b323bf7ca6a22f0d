/*
 * Client request for a player's profile. The player is identified by one long unique id, which is
 * the packet's only field in both directions.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class CM_PROFILE_REQUEST : Packet
	{
		public long uniqueId;

		public CM_PROFILE_REQUEST() {}

	    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			uniqueId = protocol.ReadLong(buffer);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteLong(buffer, uniqueId);
		}

	}
}
