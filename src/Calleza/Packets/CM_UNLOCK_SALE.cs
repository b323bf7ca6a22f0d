/*
 * Carries one string, unlockCode, which is written to and read from the buffer through the
 * protocol. It is the packet's only field.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class CM_UNLOCK_SALE : Packet
    {
        public string unlockCode;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            unlockCode = protocol.ReadString(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteString(buffer, unlockCode);
        }
    }
}
