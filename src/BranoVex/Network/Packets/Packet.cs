/*
 * Base for every packet type: ReadPacket and WritePacket only delegate to the subclass's data
 * methods, while WritePacketBody writes the packet id through the protocol before the data.
 */
using BranoVex.Network.Buffer;
namespace BranoVex.Network.Packets
{
    // Responsible for encoding/decoding one BranoVex.Network.Packets.Packet.
    public abstract class Packet
    {
        internal PacketId PacketId;

        public void SetPacketId(PacketId packetId)
        {
            this.PacketId = packetId;
        }

        internal void ReadPacket(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            ReadPacketData(protocol, buffer, pf);
        }

        protected abstract void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf);

        internal void WritePacket(IProtocol protocol, ByteBuffer byteBuffer, IPacketFactory pf)
        {
            WritePacketData(protocol, byteBuffer, pf);
        }

        /// <summary>
        /// PacketId must be set with SetPacketId first, as its Id is read here; WritePacket writes
        /// no id at all.
        /// </summary>
        public void WritePacketBody(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WritePacketId(buffer, PacketId.Id);

            WritePacketData(protocol, buffer, pf);
        }

        protected abstract void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf);
    }
}
