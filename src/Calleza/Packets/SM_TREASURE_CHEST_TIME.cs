/*
 * Carries a single int, nextCollectionInSeconds, and nothing else. The read and write methods
 * handle it with matching Int calls, so the width agrees on both sides.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class SM_TREASURE_CHEST_TIME : Packet
    {
        public int nextCollectionInSeconds;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            nextCollectionInSeconds = protocol.ReadInt(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteInt(buffer, nextCollectionInSeconds);
        }
    }
}
