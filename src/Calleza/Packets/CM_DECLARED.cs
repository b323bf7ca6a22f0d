namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;
    using Rummy.Lobby;

    /// <summary>
    /// Declaration request, identified only by the game id.
    /// </summary>
    public class CM_DECLARED : Packet
    {
        public long gameId;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // Eight bytes, the whole payload.
            this.gameId = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteLong(buffer, this.gameId);
        }
    }
}
