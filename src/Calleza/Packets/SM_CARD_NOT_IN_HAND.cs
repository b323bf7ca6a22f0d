namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    /// <summary>
    /// Server reply that a referenced card was not in hand. The body holds just the game id.
    /// </summary>
    public class SM_CARD_NOT_IN_HAND : Packet
    {
        public long gameId;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.gameId = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteLong(buffer, this.gameId);
        }
    }
}
