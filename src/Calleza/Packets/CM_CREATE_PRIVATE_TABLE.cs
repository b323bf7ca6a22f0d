/*
 * Client request to create a private table. It carries a table configuration template id and a
 * game variant, and each is one byte on the wire, in that order.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
using Rummy.GameTable.Model;

namespace Calleza.Packets
{
	public class CM_CREATE_PRIVATE_TABLE : Packet
	{
        public byte tableConfigTemplateId;
        public GameVariant gameVariant;

        public CM_CREATE_PRIVATE_TABLE() {}

	    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			this.tableConfigTemplateId = protocol.ReadByte(buffer);
            // The variant is written as a single byte and read back through ReadEnum for
            // GameVariant, so variant values must fit in 0 to 255.
            this.gameVariant = (GameVariant) protocol.ReadEnum(buffer, typeof(GameVariant));
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteByte(buffer, this.tableConfigTemplateId);
            protocol.WriteByte(buffer, (byte)this.gameVariant);
		}
	}
}
