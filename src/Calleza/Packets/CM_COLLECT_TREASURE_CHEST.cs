/*
 * A packet type with no fields. Both the read and the write method are empty, so the packet's type
 * alone carries its meaning.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class CM_COLLECT_TREASURE_CHEST : Packet
    {
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
        }
    }
}
