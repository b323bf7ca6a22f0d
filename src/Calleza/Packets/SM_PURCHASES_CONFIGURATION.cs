/*
 * Sends the full list of purchase offers as PurchaseConfigPacketData elements. The writer puts a
 * count, then a length and a body for each offer. The reader builds each offer through the
 * factory, casts it, and moves to the end its length marks before it reads the next one.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class SM_PURCHASES_CONFIGURATION : Packet
    {
        public PurchaseConfigPacketData[] purchaseConfiguration;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            purchaseConfiguration = new PurchaseConfigPacketData[buffer.getShort()];
            for (int i = 0; i < purchaseConfiguration.Length; i++)
            {
                int packetLength = protocol.ReadShort(buffer);
                int packetStart = buffer.Position;
                // The cast throws InvalidCastException if the nested bytes produce another packet
                // type.
                purchaseConfiguration[i] = (PurchaseConfigPacketData)pf.CreatePacket(buffer, null);
                // Jumping by the stored length keeps the reader in line with the writer's layout.
                // Example: packetStart 10 with a length of 57 gives 67.
                buffer.position(packetStart + packetLength);
            }
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // A null array throws when .Length is read. An empty array writes a zero count.
            protocol.WriteShort(buffer, purchaseConfiguration.Length);
            for (int i = 0; i < purchaseConfiguration.Length; i++)
            {
                // Each offer gets a placeholder length, filled in after its body, and its own
                // packet id before the body is written.
                int lengthPosition = buffer.Position;
                protocol.WriteShort(buffer, 0);
                int bodyStart = buffer.Position;
                purchaseConfiguration[i].SetPacketId(pf.GetPacketId(purchaseConfiguration[i]));
                purchaseConfiguration[i].WritePacketBody(protocol, buffer, pf);
                int bodyEnd = buffer.Position;
                buffer.position(lengthPosition);
                protocol.WriteShort(buffer, bodyEnd - bodyStart);
                buffer.position(bodyEnd);
            }
        }
    }
}
