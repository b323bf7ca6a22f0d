namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;
    using Rummy.GameTable.Model;
    using Rummy.Lobby;

    /// <summary>
    /// Draw request. The bool tells which pile the card is taken from.
    /// </summary>
    public class CM_CARD_DRAWN : Packet
    {
        public bool isClosedDeck;
        public long gameId;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // The bool comes before the long. Swapping them would misread both.
            this.isClosedDeck = protocol.ReadBool(buffer);
            this.gameId = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteBool(buffer, this.isClosedDeck);
            protocol.WriteLong(buffer, this.gameId);
        }
    }
}
