/*
 * Server message that carries a single table id as a long. Reading and writing each handle just
 * that field.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class SM_REMOVED_FROM_TABLE_TIMEDOUT : Packet
  {
    public long tableId;

    public SM_REMOVED_FROM_TABLE_TIMEDOUT()
    {
      
    }

    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
    {
			this.tableId = protocol.ReadLong(buffer);
    }

    protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
    {
			protocol.WriteLong(buffer, this.tableId);
    }
  }
}
