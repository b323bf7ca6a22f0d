namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;
    using BranoVex.State;

    public class SM_GAME_STATE : Packet
    {
        public EnumGameState gameState;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.gameState = (EnumGameState) protocol.ReadEnum(buffer, typeof(EnumGameState));
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // Written as one byte, so the cast keeps only the low eight bits of the enum value;
            // the reader restores it through ReadEnum.
            protocol.WriteByte(buffer, (byte) this.gameState);
        }
    }
}
