namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    /// <summary>
    /// A seat has dropped from a game: the seat byte, then the game id.
    /// </summary>
    public class SM_PLAYER_DROPPED : Packet
    {
        public byte seatId;
        public long gameId;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // A 9-byte body: the seat byte followed by the 8-byte game id.
            this.seatId = protocol.ReadByte(buffer);
            this.gameId = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteByte(buffer, this.seatId);
            protocol.WriteLong(buffer, this.gameId);
        }
    }
}
