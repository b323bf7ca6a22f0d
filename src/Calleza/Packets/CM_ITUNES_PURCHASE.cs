/*
 * Carries two strings in one packet. The write side puts productId and then receiptData into the
 * buffer, and the read side takes them back in that order. Reordering one method alone would swap
 * the two fields.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class CM_ITUNES_PURCHASE : Packet
    {
        public string productId;
        public string receiptData;
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            productId = protocol.ReadString(buffer);
            receiptData = protocol.ReadString(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteString(buffer, productId);
            protocol.WriteString(buffer, receiptData);
        }
    }
}
