/*
 * Server message that carries one game request as a nested packet. The request sits behind a short
 * length that is back-patched after the body is written.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
  public class SM_INVITED_TO_TABLE : Packet
  {
    public GameRequest gameRequest;

    public SM_INVITED_TO_TABLE() {}

    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
    {
			int gameRequestLength = protocol.ReadShort(buffer);
			int pBeforeFriend = buffer.Position;
      this.gameRequest =  (GameRequest)pf.CreatePacket(buffer,null);   
      // Jumping to the start plus the stored length leaves the cursor exactly at the block's end,
      // independent of how much the request parser read.
      buffer.position(pBeforeFriend + gameRequestLength);
    }		

    protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
    {
			// Length placeholder written ahead of the request body, filled in after it.
			int lengthPosition = buffer.Position;
			protocol.WriteShort(buffer, 0);//to be updated later
			int bodyStart = buffer.Position;
			this.gameRequest.SetPacketId(pf.GetPacketId(gameRequest));
			this.gameRequest.WritePacketBody(protocol, buffer, pf);
			int bodyEnd = buffer.Position;
			// Example: bodyStart 40 and bodyEnd 56 give a length of 16. That value is written back
			// at lengthPosition, and the cursor returns to 56.
			buffer.position(lengthPosition);
			protocol.WriteShort(buffer, bodyEnd - bodyStart);
			buffer.position(bodyEnd);
    }
  }
}
