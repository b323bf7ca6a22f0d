/*
 * Server update of a table's state and game start time. The state goes first as one byte through
 * ReadEnum, and the start time follows as a long.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
using BranoVex.Network;
using Rummy.GameTable.Model;

namespace Calleza.Packets
{
	public class SM_TABLE_UPDATE_INFO : Packet
  {
    public TableState tableState;
    public long startGameTimeMs;

    public SM_TABLE_UPDATE_INFO() { }

    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
    {
      this.tableState = (TableState)protocol.ReadEnum(buffer, typeof(TableState));
      this.startGameTimeMs = protocol.ReadLong(buffer);
    }

    protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
    {
      // The state byte must come before the long, because the reader takes them in that order.
      protocol.WriteByte(buffer, (byte)this.tableState);
      protocol.WriteLong(buffer, this.startGameTimeMs);
    }
  }
}
