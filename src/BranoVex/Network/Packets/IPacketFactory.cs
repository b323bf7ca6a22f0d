/*
 * Builds a Packet from a read buffer, with an optional CryptContext that defaults to null, and
 * maps a Packet back to its PacketId.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Crypto;

namespace BranoVex.Network.Packets
{
    public interface IPacketFactory
    {
        Packet CreatePacket(ByteBuffer readBuffer, CryptContext cryptContext = null);

        PacketId GetPacketId(Packet packet);
    }
}
