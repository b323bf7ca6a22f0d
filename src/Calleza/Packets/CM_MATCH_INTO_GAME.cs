namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;
    using Rummy.GameTable.Model;

    public class CM_MATCH_INTO_GAME : Packet
    {
        public GameType gameType;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.gameType = (GameType) protocol.ReadEnum(buffer, typeof(GameType));
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // The cast keeps only the low eight bits, so game type values above 255 do not survive
            // the round trip.
            protocol.WriteByte(buffer, (byte) this.gameType);
        }
    }
}
