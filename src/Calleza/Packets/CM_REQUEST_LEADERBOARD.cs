/*
 * Carries two byte values, groupId then rankingId, which are written and read in that order.
 * SM_LEADERBOARD begins with the same two bytes in the same order.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class CM_REQUEST_LEADERBOARD : Packet
    {
        public byte groupId;
        public byte rankingId;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            groupId = protocol.ReadByte(buffer);
            rankingId = protocol.ReadByte(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteByte(buffer, groupId);
            protocol.WriteByte(buffer, rankingId);
        }
    }
}
