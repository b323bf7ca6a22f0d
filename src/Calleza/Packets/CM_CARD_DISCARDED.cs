namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;
    using Rummy.GameTable.Model;

    public class CM_CARD_DISCARDED : Packet
    {
        public Card card;
        public long gameId;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            int length = protocol.ReadShort(buffer);
            int start = buffer.Position;
            this.card = (Card) pf.CreatePacket(buffer, null);
            // Jumps to start plus length whatever the factory consumed; with length 7 and start 12
            // the game id is read from 19.
            buffer.position(start + length);
            this.gameId = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            int lengthPos = buffer.Position;
            protocol.WriteShort(buffer, 0);
            int start = buffer.Position;
            this.card.SetPacketId(pf.GetPacketId(this.card));
            this.card.WritePacketBody(protocol, buffer, pf);
            int end = buffer.Position;
            // Back-patches the placeholder with the body size, then returns to the body end so the
            // game id follows the card.
            buffer.position(lengthPos);
            protocol.WriteShort(buffer, end - start);
            buffer.position(end);
            protocol.WriteLong(buffer, this.gameId);
        }
    }
}
