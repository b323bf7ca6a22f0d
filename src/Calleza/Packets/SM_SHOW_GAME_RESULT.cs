namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class SM_SHOW_GAME_RESULT : Packet
    {
        public PlayerGameResult[] declaration;
        public long gameResultDisplayTime;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // The short count sizes the array; with zero results the loop is skipped and the
            // display time is read next.
            this.declaration = new PlayerGameResult[buffer.getShort()];
            for (int i = 0; i < this.declaration.Length; i++)
            {
                int length = protocol.ReadShort(buffer);
                int start = buffer.Position;
                this.declaration[i] = (PlayerGameResult) pf.CreatePacket(buffer, null);
                // Seeking by the stored length, for example start 40 plus length 30 gives 70, puts
                // the next result or the display time where the writer wrote it.
                buffer.position(start + length);
            }
            this.gameResultDisplayTime = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteShort(buffer, this.declaration.Length);
            for (int i = 0; i < this.declaration.Length; i++)
            {
                // Length slot before each result body, in the reader's order.
                int lengthPosition = buffer.Position;
                protocol.WriteShort(buffer, 0);
                int bodyStart = buffer.Position;
                this.declaration[i].SetPacketId(pf.GetPacketId(this.declaration[i]));
                this.declaration[i].WritePacketBody(protocol, buffer, pf);
                int bodyEnd = buffer.Position;
                buffer.position(lengthPosition);
                protocol.WriteShort(buffer, bodyEnd - bodyStart);
                buffer.position(bodyEnd);
            }
            // The display time follows all results, so the reader takes it only after the loop.
            protocol.WriteLong(buffer, this.gameResultDisplayTime);
        }
    }
}
