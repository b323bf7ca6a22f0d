namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;
    using Rummy.GameTable.Model;

    public class SM_CARD_DISCARDED : Packet
    {
        public Card discardedCard;
        public byte seatId;
        public bool finishDeck;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            int length = protocol.ReadShort(buffer);
            int start = buffer.Position;
            this.discardedCard = (Card) pf.CreatePacket(buffer, null);
            // Moving to start plus length aligns the seat id read with the writer's output even
            // when the card body is not fully consumed.
            buffer.position(start + length);
            this.seatId = protocol.ReadByte(buffer);
            this.finishDeck = protocol.ReadBool(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // The length slot comes first, filled in after the card body that follows.
            int lengthPosition = buffer.Position;
            protocol.WriteShort(buffer, 0);
            int bodyStart = buffer.Position;
            this.discardedCard.SetPacketId(pf.GetPacketId(this.discardedCard));
            this.discardedCard.WritePacketBody(protocol, buffer, pf);
            int bodyEnd = buffer.Position;
            buffer.position(lengthPosition);
            // Stores the card body size in the slot written first, then moves back to the body end
            // before the trailing fields.
            protocol.WriteShort(buffer, bodyEnd - bodyStart);
            buffer.position(bodyEnd);
            protocol.WriteByte(buffer, this.seatId);
            protocol.WriteBool(buffer, this.finishDeck);
        }
    }
}
