/*
 * Carries a single string, pushNotificationRegId. The write side puts it into the buffer and the
 * read side takes it back; the packet has no other fields.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class CM_REGISTER_DEVICE_PUSH_NOTIFICATION : Packet
    {
        public string pushNotificationRegId;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            pushNotificationRegId = protocol.ReadString(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteString(buffer, pushNotificationRegId);
        }
    }
}
