/*
 * Server message that announces a seat. It wraps one TableSeatPacketData behind a short length, so
 * the reader can move to the block's end regardless of how much the seat parser consumed.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class SM_NEW_TABLE_SEAT : Packet
  {
    public TableSeatPacketData tableSeat;

    public SM_NEW_TABLE_SEAT() { }

    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
    {
			int tableSeatLength = protocol.ReadShort(buffer);
			// endPos holds the position where the seat body begins, and the block ends at endPos
			// plus tableSeatLength.
			int endPos = buffer.Position;
      this.tableSeat = (TableSeatPacketData)pf.CreatePacket(buffer, null);
      buffer.position(endPos + tableSeatLength);
    }

    protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
    {
      // Length placeholder ahead of the seat body, filled in after it.
      int lengthPosition = buffer.Position;
      protocol.WriteShort(buffer, 0);
      int bodyStart = buffer.Position;
      // tableSeat must be set before writing. It receives the factory's id for its type before its
      // body is written.
      this.tableSeat.SetPacketId(pf.GetPacketId(this.tableSeat));
      this.tableSeat.WritePacketBody(protocol, buffer, pf);
      int bodyEnd = buffer.Position;
      buffer.position(lengthPosition);
      protocol.WriteShort(buffer, bodyEnd - bodyStart);
      buffer.position(bodyEnd);
    }
  }
}
