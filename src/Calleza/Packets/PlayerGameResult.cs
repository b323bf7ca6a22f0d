namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class PlayerGameResult : Packet
    {
        public byte seatId;
        public Hand playerHand;
        public int points;
        public long winnings;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            int length = protocol.ReadShort(buffer);
            int start = buffer.Position;
            this.playerHand = (Hand) pf.CreatePacket(buffer, null);
            // Jumping to start plus length places the reader on the seat id regardless of how much
            // the hand's own reader consumed.
            buffer.position(start + length);
            this.seatId = protocol.ReadByte(buffer);
            this.points = protocol.ReadInt(buffer);
            this.winnings = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            int lengthPosition = buffer.Position;
            protocol.WriteShort(buffer, 0);
            int bodyStart = buffer.Position;
            this.playerHand.SetPacketId(pf.GetPacketId(this.playerHand));
            this.playerHand.WritePacketBody(protocol, buffer, pf);
            int bodyEnd = buffer.Position;
            buffer.position(lengthPosition);
            // Back-patches the hand size, for example 30 for a body spanning 40 to 70, then
            // resumes at 70 for the trailing fields.
            protocol.WriteShort(buffer, bodyEnd - bodyStart);
            buffer.position(bodyEnd);
            protocol.WriteByte(buffer, this.seatId);
            protocol.WriteInt(buffer, this.points);
            protocol.WriteLong(buffer, this.winnings);
        }
    }
}
