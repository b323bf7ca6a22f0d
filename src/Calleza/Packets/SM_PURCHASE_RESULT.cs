/*
 * Carries a product id, a transaction id and a success flag, written and read in that order. The
 * reader takes bytes purely by position, so both sides must keep the two strings ahead of the
 * bool.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class SM_PURCHASE_RESULT : Packet
    {
        public string productId;
        public string transactionId;
        public bool success;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            productId = protocol.ReadString(buffer);
            transactionId = protocol.ReadString(buffer);
            success = protocol.ReadBool(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteString(buffer, productId);
            protocol.WriteString(buffer, transactionId);
            protocol.WriteBool(buffer, success);
        }
    }
}
