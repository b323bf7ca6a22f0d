namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;
    using Rummy.GameState.Model;

    public class CM_FIRST_DECLARE : Packet
    {
        public Card discardedCard;
        public long gameId;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            int length = protocol.ReadShort(buffer);
            int start = buffer.Position;
            this.discardedCard = (Card) pf.CreatePacket(buffer, null);
            // Skipping to start plus length keeps the game id aligned even if the card reads fewer
            // bytes than the writer wrote.
            buffer.position(start + length);
            this.gameId = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // The length slot precedes the card body, in the same layout as the reader.
            int lengthPosition = buffer.Position;
            protocol.WriteShort(buffer, 0);
            int bodyStart = buffer.Position;
            this.discardedCard.SetPacketId(pf.GetPacketId(this.discardedCard));
            this.discardedCard.WritePacketBody(protocol, buffer, pf);
            int bodyEnd = buffer.Position;
            buffer.position(lengthPosition);
            // The slot gets the body size; with a body from 12 to 19 it holds 7, and writing
            // resumes at 19 for the game id.
            protocol.WriteShort(buffer, bodyEnd - bodyStart);
            buffer.position(bodyEnd);
            protocol.WriteLong(buffer, this.gameId);
        }
    }
}
