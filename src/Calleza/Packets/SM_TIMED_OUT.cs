namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    /// <summary>
    /// A seat timed out. The game id comes first and the seat byte last.
    /// </summary>
    public class SM_TIMED_OUT : Packet
    {
        public long gameId;
        public byte seatId;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.gameId = protocol.ReadLong(buffer);
            // The seat byte follows the 8-byte id, giving a 9-byte body.
            this.seatId = protocol.ReadByte(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteLong(buffer, this.gameId);
            protocol.WriteByte(buffer, this.seatId);
        }
    }
}
