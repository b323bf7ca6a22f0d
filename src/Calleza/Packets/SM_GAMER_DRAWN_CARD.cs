namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;
    using Rummy.GameState.Model;

    /// <summary>
    /// Another seat drew a card. closedDeck tells which pile, and the card itself is not included.
    /// </summary>
    public class SM_GAMER_DRAWN_CARD : Packet
    {
        public byte seatId;
        public bool closedDeck;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.seatId = protocol.ReadByte(buffer);
            // Seat first, then the pile flag, mirroring the write order.
            this.closedDeck = protocol.ReadBool(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteByte(buffer, this.seatId);
            protocol.WriteBool(buffer, this.closedDeck);
        }
    }
}
