namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;
    using Rummy.GameState.Model;

    public class SM_SEND_MY_DRAWN_CARD : Packet
    {
        public long gameId;
        public GroupedCard card;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.gameId = protocol.ReadLong(buffer);
            int length = protocol.ReadShort(buffer);
            int start = buffer.Position;
            this.card = (GroupedCard) pf.CreatePacket(buffer, null);
            // Moving to start plus length leaves the position at the end of the card entry even if
            // the GroupedCard reader stopped earlier.
            buffer.position(start + length);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteLong(buffer, this.gameId);
            int lengthPosition = buffer.Position;
            protocol.WriteShort(buffer, 0);
            int bodyStart = buffer.Position;
            this.card.SetPacketId(pf.GetPacketId(this.card));
            this.card.WritePacketBody(protocol, buffer, pf);
            int bodyEnd = buffer.Position;
            buffer.position(lengthPosition);
            // Back-patches the card size into the slot that follows the game id.
            protocol.WriteShort(buffer, bodyEnd - bodyStart);
            buffer.position(bodyEnd);
        }
    }
}
