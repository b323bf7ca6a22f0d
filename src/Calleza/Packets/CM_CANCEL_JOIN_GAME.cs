namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;
    using BranoVex.State;

    /// <summary>
    /// A client request with no payload. The packet id alone signals the cancel.
    /// </summary>
    public class CM_CANCEL_JOIN_GAME : Packet
    {
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
        }
    }
}
