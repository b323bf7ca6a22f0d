/*
 * Sends a list of SalePacketData entries in the count-then-length layout: a count, then a length
 * and a body for each sale. The reader builds each sale through the factory, casts it, and jumps
 * to the end its length marks.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class SM_SALES_CONFIGURATION : Packet
    {
        public SalePacketData[] sales;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            sales = new SalePacketData[buffer.getShort()];
            for (int i = 0; i < sales.Length; i++)
            {
                int packetLength = protocol.ReadShort(buffer);
                int packetStart = buffer.Position;
                sales[i] = (SalePacketData)pf.CreatePacket(buffer, null);
                buffer.position(packetStart + packetLength);
            }
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteShort(buffer, sales.Length);
            for (int i = 0; i < sales.Length; i++)
            {
                // The length slot is written as zero first and overwritten once the sale's body
                // size is known. Example: a body running from position 20 to 51 gets a length of
                // 31.
                int lengthPosition = buffer.Position;
                protocol.WriteShort(buffer, 0);
                int bodyStart = buffer.Position;
                sales[i].SetPacketId(pf.GetPacketId(sales[i]));
                sales[i].WritePacketBody(protocol, buffer, pf);
                int bodyEnd = buffer.Position;
                buffer.position(lengthPosition);
                protocol.WriteShort(buffer, bodyEnd - bodyStart);
                buffer.position(bodyEnd);
            }
        }
    }
}
