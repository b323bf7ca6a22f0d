/*
 * Carries one SalePacketData framed by a length. The reader takes the length, builds the sale
 * through the factory, casts it, and jumps to the end that length marks, so this packet never
 * needs to know the sale's size itself.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class SM_UNLOCKED_SALE : Packet
    {
        public SalePacketData sale;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            int packetLength = protocol.ReadShort(buffer);
            int packetStart = buffer.Position;
            sale = (SalePacketData)pf.CreatePacket(buffer, null);
            // Example: with packetStart at 5 and a length of 27, the buffer ends at 32 after the
            // jump, whatever CreatePacket consumed.
            buffer.position(packetStart + packetLength);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // A length placeholder is written in front of the nested sale and filled in after it,
            // as in the list packets.
            int lengthPosition = buffer.Position;
            protocol.WriteShort(buffer, 0);
            int bodyStart = buffer.Position;
            sale.SetPacketId(pf.GetPacketId(sale));
            sale.WritePacketBody(protocol, buffer, pf);
            int bodyEnd = buffer.Position;
            buffer.position(lengthPosition);
            protocol.WriteShort(buffer, bodyEnd - bodyStart);
            buffer.position(bodyEnd);
        }
    }
}
