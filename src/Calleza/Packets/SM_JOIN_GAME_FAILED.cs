namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;
    using Rummy.Lobby;

    public class SM_JOIN_GAME_FAILED : Packet
    {
        public JoinGameFailReason reason;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.reason = (JoinGameFailReason) protocol.ReadEnum(buffer, typeof(JoinGameFailReason));
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // The reason is cast to a byte, keeping only its low eight bits, and the reader
            // decodes it with ReadEnum.
            protocol.WriteByte(buffer, (byte) this.reason);
        }
    }
}
