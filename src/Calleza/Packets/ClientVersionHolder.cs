/*
 * Holds one version record: a client source and two int versions. It has no count or length of its
 * own. SM_INIT nests these records in a list and puts a length before each one, so its reader can
 * jump to the next record.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class ClientVersionHolder : Packet
    {
        public ClientSource clientSource;
        public int minVersion;
        public int latestVersion;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            clientSource = (ClientSource)protocol.ReadEnum(buffer, typeof(ClientSource));
            minVersion = protocol.ReadInt(buffer);
            latestVersion = protocol.ReadInt(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteByte(buffer, (byte)clientSource);
            protocol.WriteInt(buffer, minVersion);
            protocol.WriteInt(buffer, latestVersion);
        }
    }
}
