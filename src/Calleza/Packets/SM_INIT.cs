/*
 * Sends two ints, a server time and a list of ClientVersionHolder records. The list is a count
 * followed by a length and a body for each record. The reader builds each record through the
 * factory, casts it, and jumps past it by the stored length. removed_min_version and
 * removed_latest_version fill the first two places in both methods, so removing them from one side
 * alone would shift every later field.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class SM_INIT : Packet
    {
        public int removed_min_version;
        public int removed_latest_version;
        public long serverTime;
        public ClientVersionHolder[] versions;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            removed_min_version = protocol.ReadInt(buffer);
            removed_latest_version = protocol.ReadInt(buffer);
            serverTime = protocol.ReadLong(buffer);
            versions = new ClientVersionHolder[buffer.getShort()];
            for (int i = 0; i < versions.Length; i++)
            {
                int packetLength = protocol.ReadShort(buffer);
                int packetStart = buffer.Position;
                // The cast throws InvalidCastException if the factory builds another packet type
                // from these bytes, so every nested entry must be a ClientVersionHolder.
                versions[i] = (ClientVersionHolder)pf.CreatePacket(buffer, null);
                buffer.position(packetStart + packetLength);
            }
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteInt(buffer, removed_min_version);
            protocol.WriteInt(buffer, removed_latest_version);
            protocol.WriteLong(buffer, serverTime);
            protocol.WriteShort(buffer, versions.Length);
            for (int i = 0; i < versions.Length; i++)
            {
                int lengthPosition = buffer.Position;
                // A zero is written as a placeholder and overwritten once the body's size is
                // known. Example: a body running from position 30 to 39 gets a length of 9.
                protocol.WriteShort(buffer, 0);
                int bodyStart = buffer.Position;
                versions[i].SetPacketId(pf.GetPacketId(versions[i]));
                versions[i].WritePacketBody(protocol, buffer, pf);
                int bodyEnd = buffer.Position;
                buffer.position(lengthPosition);
                protocol.WriteShort(buffer, bodyEnd - bodyStart);
                buffer.position(bodyEnd);
            }
        }
    }
}
