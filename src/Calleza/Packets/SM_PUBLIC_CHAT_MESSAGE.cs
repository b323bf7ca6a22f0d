/*
 * Server chat broadcast that carries a seat id byte followed by the message string. Read and write
 * use that order.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
  public class SM_PUBLIC_CHAT_MESSAGE : Packet
  {
    public byte seatId;
    public string message;

    public SM_PUBLIC_CHAT_MESSAGE() { }

    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
    {
      // The seat id is one byte, so seat ids must lie in 0 to 255. The string is read only after
      // the byte.
      this.seatId = protocol.ReadByte(buffer);
      this.message = protocol.ReadString(buffer);
    }

    protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
    {      
      protocol.WriteByte(buffer, this.seatId);
      protocol.WriteString(buffer, this.message);
    }
  }
}
