/*
 * Carries exp as a long followed by lvl as an int. The read side must take them in the same order
 * and with the same widths, or lvl would be read from the wrong bytes.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class SM_EXP_UPDATED : Packet
    {
        public long exp;
        public int lvl;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            exp = protocol.ReadLong(buffer);
            lvl = protocol.ReadInt(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteLong(buffer, exp);
            protocol.WriteInt(buffer, lvl);
        }
    }
}
