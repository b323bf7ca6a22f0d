namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class SM_GAMER_HAND : Packet
    {
        public Hand hand;
        public byte seatId;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            int length = protocol.ReadShort(buffer);
            int start = buffer.Position;
            this.hand = (Hand) pf.CreatePacket(buffer, null);
            // Skipping to start plus length ensures the seat id is read where the writer put it,
            // after the whole hand body.
            buffer.position(start + length);
            this.seatId = protocol.ReadByte(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            int lengthPosition = buffer.Position;
            protocol.WriteShort(buffer, 0);
            int bodyStart = buffer.Position;
            this.hand.SetPacketId(pf.GetPacketId(this.hand));
            this.hand.WritePacketBody(protocol, buffer, pf);
            int bodyEnd = buffer.Position;
            buffer.position(lengthPosition);
            // Fills the slot with the hand's size and returns to its end for the seat id.
            protocol.WriteShort(buffer, bodyEnd - bodyStart);
            buffer.position(bodyEnd);
            protocol.WriteByte(buffer, this.seatId);
        }
    }
}
