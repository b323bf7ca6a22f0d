/*
 * Server result of an invitation attempt. Its only field is a TableInvitationStatus, sent as one
 * byte and read back through ReadEnum.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
using Rummy.GameTable.Model;

namespace Calleza.Packets
{
	public class SM_INVITE_TO_TABLE_RESULT : Packet
  {
    public TableInvitationStatus status;

    public SM_INVITE_TO_TABLE_RESULT() {}

    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
    {
      this.status = (TableInvitationStatus) protocol.ReadEnum(buffer, typeof(TableInvitationStatus));
    }		

    protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
    {
      // The cast to byte means status values must fit in 0 to 255.
      protocol.WriteByte(buffer, (byte) status);
    }
  }
}
