/*
 * Describes one sale: a product id, a bonus modifier, the seconds until it ends, a popup flag, a
 * sale type and a sale id, written and read in that order. SM_SALES_CONFIGURATION and
 * SM_UNLOCKED_SALE both nest it behind a length, so changing these fields changes both of those
 * payloads.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Sales;

namespace Calleza.Packets
{
    public class SalePacketData : Packet
    {
        public string productId;
        public float bonusMod;
        public long timeToEndInSeconds;
        public bool showPopup;
        public SaleType saleType;
        public long saleId;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            productId = protocol.ReadString(buffer);
            bonusMod = protocol.ReadFloat(buffer);
            timeToEndInSeconds = protocol.ReadLong(buffer);
            showPopup = protocol.ReadBool(buffer);
            saleType = (SaleType)protocol.ReadEnum(buffer, typeof(SaleType));
            saleId = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteString(buffer, productId);
            protocol.WriteFloat(buffer, bonusMod);
            protocol.WriteLong(buffer, timeToEndInSeconds);
            protocol.WriteBool(buffer, showPopup);
            // saleType goes out as one byte through the cast and comes back through ReadEnum, so
            // its values must fit in a byte.
            protocol.WriteByte(buffer, (byte)saleType);
            protocol.WriteLong(buffer, saleId);
        }
    }
}
