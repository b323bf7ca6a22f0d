namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;
    using Rummy.Lobby;

    /// <summary>
    /// Server refusal of a draw, naming the game only.
    /// </summary>
    public class SM_CARD_DRAW_NOT_ALLOWED : Packet
    {
        public long gameId;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // The game id is the entire body.
            this.gameId = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteLong(buffer, this.gameId);
        }
    }
}
