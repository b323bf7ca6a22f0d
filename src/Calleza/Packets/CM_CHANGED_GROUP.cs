namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;
    using Rummy.GameState.Model;

    public class CM_CHANGED_GROUP : Packet
    {
        public CardGroup[] cardGroups;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // The count sets the array size; a count of zero yields an empty array and no loop
            // passes.
            this.cardGroups = new CardGroup[buffer.getShort()];
            for (int i = 0; i < this.cardGroups.Length; i++)
            {
                int length = protocol.ReadShort(buffer);
                int start = buffer.Position;
                this.cardGroups[i] = (CardGroup) pf.CreatePacket(buffer, null);
                // Moves to the entry's end by the stored length, so a group body that reads fewer
                // bytes does not shift the next entry.
                buffer.position(start + length);
            }
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteShort(buffer, this.cardGroups.Length);
            for (int i = 0; i < this.cardGroups.Length; i++)
            {
                int lengthPos = buffer.Position;
                protocol.WriteShort(buffer, 0);
                int start = buffer.Position;
                this.cardGroups[i].SetPacketId(pf.GetPacketId(this.cardGroups[i]));
                this.cardGroups[i].WritePacketBody(protocol, buffer, pf);
                int end = buffer.Position;
                buffer.position(lengthPos);
                protocol.WriteShort(buffer, end - start);
                buffer.position(end);
            }
        }
    }
}
