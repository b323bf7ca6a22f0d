namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;
    using Rummy.GameState.Model;

    public class GroupedCard : Packet
    {
        public byte groupId;
        public Card card;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.groupId = protocol.ReadByte(buffer);
            // The length is read after the group id, matching the writer, which puts the group id
            // byte before the slot.
            int length = protocol.ReadShort(buffer);
            int start = buffer.Position;
            this.card = (Card) pf.CreatePacket(buffer, null);
            // Positions past the card by its stored length; with start 12 and length 7 the reader
            // lands on 19.
            buffer.position(start + length);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteByte(buffer, this.groupId);
            // The length slot that the reader expects before the card body is filled in after it.
            int lengthPosition = buffer.Position;
            protocol.WriteShort(buffer, 0);
            int bodyStart = buffer.Position;
            this.card.SetPacketId(pf.GetPacketId(this.card));
            this.card.WritePacketBody(protocol, buffer, pf);
            int bodyEnd = buffer.Position;
            buffer.position(lengthPosition);
            protocol.WriteShort(buffer, bodyEnd - bodyStart);
            buffer.position(bodyEnd);
        }
    }

    public class Hand : Packet
    {
        public CardGroup[] cardGroups;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // The count prefix sizes the array; zero groups gives an empty hand and no loop
            // passes.
            this.cardGroups = new CardGroup[buffer.getShort()];
            for (int i = 0; i < this.cardGroups.Length; i++)
            {
                int length = protocol.ReadShort(buffer);
                int start = buffer.Position;
                this.cardGroups[i] = (CardGroup) pf.CreatePacket(buffer, null);
                buffer.position(start + length);
            }
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteShort(buffer, this.cardGroups.Length);
            for (int i = 0; i < this.cardGroups.Length; i++)
            {
                int lengthPosition = buffer.Position;
                protocol.WriteShort(buffer, 0);
                int bodyStart = buffer.Position;
                this.cardGroups[i].SetPacketId(pf.GetPacketId(this.cardGroups[i]));
                this.cardGroups[i].WritePacketBody(protocol, buffer, pf);
                int bodyEnd = buffer.Position;
                // Rewinds to the slot to write this group's size, then returns to the body end so
                // the next group follows.
                buffer.position(lengthPosition);
                protocol.WriteShort(buffer, bodyEnd - bodyStart);
                buffer.position(bodyEnd);
            }
        }
    }
}
