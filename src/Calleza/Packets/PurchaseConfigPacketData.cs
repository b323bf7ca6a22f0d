/*
 * Describes one purchasable product: its id, base count, bonus modifier, price, product type,
 * name, display flags, image and display index. The eleven fields are written and read in one
 * fixed order. SM_PURCHASES_CONFIGURATION sends an array of these, each behind a length, so a new
 * field must be added at the same position in both methods.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Purchase;

namespace Calleza.Packets
{
    public class PurchaseConfigPacketData : Packet
    {
        public string productId;
        public int baseCnt;
        public float defaultBonusMod;
        public float usdPrice;
        public ProductType productType;
        public string name;
        public bool bestSeller;
        public byte imageId;
        public bool active;
        public byte displayIndex;
        public bool vipBadge;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            productId = protocol.ReadString(buffer);
            baseCnt = protocol.ReadInt(buffer);
            defaultBonusMod = protocol.ReadFloat(buffer);
            usdPrice = protocol.ReadFloat(buffer);
            productType = (ProductType)protocol.ReadEnum(buffer, typeof(ProductType));
            name = protocol.ReadString(buffer);
            bestSeller = protocol.ReadBool(buffer);
            imageId = protocol.ReadByte(buffer);
            active = protocol.ReadBool(buffer);
            displayIndex = protocol.ReadByte(buffer);
            vipBadge = protocol.ReadBool(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteString(buffer, productId);
            protocol.WriteInt(buffer, baseCnt);
            protocol.WriteFloat(buffer, defaultBonusMod);
            protocol.WriteFloat(buffer, usdPrice);
            // productType goes out as one byte through the cast, and ReadEnum turns it back into
            // the enum on read, so its values must fit in a byte.
            protocol.WriteByte(buffer, (byte)productType);
            protocol.WriteString(buffer, name);
            protocol.WriteBool(buffer, bestSeller);
            protocol.WriteByte(buffer, imageId);
            protocol.WriteBool(buffer, active);
            protocol.WriteByte(buffer, displayIndex);
            protocol.WriteBool(buffer, vipBadge);
        }
    }
}
