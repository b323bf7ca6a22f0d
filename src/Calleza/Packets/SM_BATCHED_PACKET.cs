/*
 * Bundles several packets of any type into one. The writer puts a count, then a length and a body
 * for each packet. The reader builds each packet through the factory and then jumps ahead by the
 * stored length, so every entry starts where the writer put it.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class SM_BATCHED_PACKET : Packet
    {
        public Packet[] packets;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            packets = new Packet[buffer.getShort()];
            for (int i = 0; i < packets.Length; i++)
            {
                int packetLength = protocol.ReadShort(buffer);
                int packetStart = buffer.Position;
                packets[i] = pf.CreatePacket(buffer, null);
                // Example: if packetStart is 40 and the stored length is 12, the next entry's
                // length is read at 52, however many bytes CreatePacket consumed.
                buffer.position(packetStart + packetLength);
            }
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteShort(buffer, packets.Length);
            for (int i = 0; i < packets.Length; i++)
            {
                // The length placeholder is filled in once the packet is written, as in the other
                // nested lists.
                int lengthPosition = buffer.Position;
                protocol.WriteShort(buffer, 0);
                int bodyStart = buffer.Position;
                // The id is looked up for each element's own type, so the array can hold different
                // packet types.
                packets[i].SetPacketId(pf.GetPacketId(packets[i]));
                packets[i].WritePacketBody(protocol, buffer, pf);
                int bodyEnd = buffer.Position;
                buffer.position(lengthPosition);
                protocol.WriteShort(buffer, bodyEnd - bodyStart);
                buffer.position(bodyEnd);
            }
        }
    }
}
