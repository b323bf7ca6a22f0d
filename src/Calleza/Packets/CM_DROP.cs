namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;
    using Rummy.Lobby;

    /// <summary>
    /// Drop request for the given game. The payload is only the game id.
    /// </summary>
    public class CM_DROP : Packet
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
