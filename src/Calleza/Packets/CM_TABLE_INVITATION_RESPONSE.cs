/*
 * Client reply to a table invitation. It carries the original game request as a
 * short-length-prefixed nested packet, followed by a bool for acceptance.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class CM_TABLE_INVITATION_RESPONSE : Packet
	{
		public GameRequest gameRequest;
		public bool accepted;		

		public CM_TABLE_INVITATION_RESPONSE() {}

	    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
		  int gameRequestLength = protocol.ReadShort(buffer);
			int pBeforeFriend = buffer.Position;
			this.gameRequest =  (GameRequest)pf.CreatePacket(buffer,null);
			// Seeking to the start plus the stored length before reading accepted keeps the bool
			// aligned, whatever the nested parser consumed.
			buffer.position(pBeforeFriend + gameRequestLength);
			this.accepted = protocol.ReadBool(buffer);
		}	

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			int lengthPosition = buffer.Position;
			protocol.WriteShort(buffer, 0);//to be updated later
			int bodyStart = buffer.Position;
			// gameRequest must be set before writing. It gets the factory's id for its type before
			// its body goes out.
			gameRequest.SetPacketId(pf.GetPacketId(gameRequest));
			gameRequest.WritePacketBody(protocol, buffer, pf);
			int bodyEnd = buffer.Position;
			buffer.position(lengthPosition);
			protocol.WriteShort(buffer, bodyEnd - bodyStart);
			buffer.position(bodyEnd);
			// accepted is written after the back-patch has returned the cursor to bodyEnd, so it
			// lands outside the length block.
			protocol.WriteBool(buffer, accepted);
		}

	}

}
