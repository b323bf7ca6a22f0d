namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class SM_SEND_GAME_RESULT : Packet
    {
        public SM_GAMER_HAND[] gamersHand;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // The short count sizes the array; zero entries means no loop pass.
            this.gamersHand = new SM_GAMER_HAND[buffer.getShort()];
            for (int i = 0; i < this.gamersHand.Length; i++)
            {
                int length = protocol.ReadShort(buffer);
                int start = buffer.Position;
                this.gamersHand[i] = (SM_GAMER_HAND) pf.CreatePacket(buffer, null);
                // Seeks to the entry end by its stored length so each following entry starts where
                // the writer put it.
                buffer.position(start + length);
            }
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteShort(buffer, this.gamersHand.Length);
            for (int i = 0; i < this.gamersHand.Length; i++)
            {
                int lengthPosition = buffer.Position;
                protocol.WriteShort(buffer, 0);
                int bodyStart = buffer.Position;
                this.gamersHand[i].SetPacketId(pf.GetPacketId(this.gamersHand[i]));
                this.gamersHand[i].WritePacketBody(protocol, buffer, pf);
                int bodyEnd = buffer.Position;
                buffer.position(lengthPosition);
                protocol.WriteShort(buffer, bodyEnd - bodyStart);
                buffer.position(bodyEnd);
            }
        }
    }
}
