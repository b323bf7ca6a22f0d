/*
 * Carries one close reason, sent as a single byte through the cast and read back with ReadEnum.
 * The class also declares PacketForceHandledAfterDC but adds no members for it.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
	public class SM_CONNECTION_CLOSED : Packet, PacketForceHandledAfterDC
	{
		public ConnectionCloseReason reason;

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			reason = (ConnectionCloseReason)protocol.ReadEnum(buffer, typeof(ConnectionCloseReason));
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteByte(buffer, (byte)reason);
		}
	}
}
