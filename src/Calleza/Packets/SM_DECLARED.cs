namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;
    using Rummy.Lobby;

    /// <summary>
    /// Notifies that the given seat has declared.
    /// </summary>
    public class SM_DECLARED : Packet
    {
        public byte seatId;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // One byte, the only field.
            this.seatId = protocol.ReadByte(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteByte(buffer, this.seatId);
        }
    }
}
