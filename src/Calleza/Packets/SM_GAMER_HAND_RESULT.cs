namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;
    using Rummy.GameTable.Model;

    public class SM_GAMER_HAND_RESULT : Packet
    {
        public bool isHandValid;
        public ResultMessageType message;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.isHandValid = protocol.ReadBool(buffer);
            this.message = (ResultMessageType) protocol.ReadEnum(buffer, typeof(ResultMessageType));
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteBool(buffer, this.isHandValid);
            // The message enum is sent as one byte; the cast keeps only its low eight bits, while
            // the reader decodes it through ReadEnum.
            protocol.WriteByte(buffer, (byte) this.message);
        }
    }
}
