/*
 * Carries a single bool, success, which is written and read through the protocol. The packet holds
 * nothing that ties it to a specific request.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class SM_REQUEST_RESPONSE : Packet
    {
        public bool success;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            success = protocol.ReadBool(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteBool(buffer, success);
        }
    }
}
