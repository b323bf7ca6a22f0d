/*
 * Carries one int named chips, read and written with the Int calls, unlike the long chips field in
 * SM_CHIPS_UPDATED.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class SM_TREASURE_CHEST_COLLECTION_SUCCESS : Packet
    {
        public int chips;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            chips = protocol.ReadInt(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteInt(buffer, chips);
        }
    }
}
