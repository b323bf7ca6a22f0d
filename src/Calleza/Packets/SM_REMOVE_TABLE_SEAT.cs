/*
 * Server message that names a seat by a single byte index. Seat indexes must therefore lie in 0 to
 * 255.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class SM_REMOVE_TABLE_SEAT : Packet
  {
    public byte seatIndex;

    public SM_REMOVE_TABLE_SEAT() { }

    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
    {
			this.seatIndex = protocol.ReadByte(buffer);
    }

    protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
    {
			protocol.WriteByte(buffer, this.seatIndex);
    }
  }
}
