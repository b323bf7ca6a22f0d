using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    /// <summary>
    /// Carries the premium currency balance as a 32-bit int, unlike chips, which are a long.
    /// </summary>
    public class SM_PREMIUM_CURRENCY_UPDATED : Packet
    {
        public int premiumCurrency;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            premiumCurrency = protocol.ReadInt(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteInt(buffer, premiumCurrency);
        }
    }
}
