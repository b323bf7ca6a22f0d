/*
 * Client request to post a chat message to a table. The table id goes first as a long, followed by
 * the message text as a string.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;


namespace Calleza.Packets
{
	public class CM_SEND_PUBLIC_CHAT_MESSAGE : Packet
	{
        public long tableId;
	    public string message;

        public CM_SEND_PUBLIC_CHAT_MESSAGE() { }

	    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
            this.tableId = protocol.ReadLong(buffer);
	        this.message = protocol.ReadString(buffer);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
            protocol.WriteLong(buffer, tableId);
			// The field order is tableId then message. Read and write must keep that order,
			// because nothing on the wire tags the values.
			protocol.WriteString(buffer, message);
		}
	}
}
