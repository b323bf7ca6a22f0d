/*
 * Carries two strings in one packet. The write side puts signedData and then reciptData into the
 * buffer, and the read side takes them back in that same order. Reordering one method without the
 * other would swap the two fields.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class CM_GOOGLE_APP_PURCHASE : Packet
    {
        public string signedData;
        public string reciptData;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            signedData = protocol.ReadString(buffer);
            reciptData = protocol.ReadString(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteString(buffer, signedData);
            protocol.WriteString(buffer, reciptData);
        }
    }
}
