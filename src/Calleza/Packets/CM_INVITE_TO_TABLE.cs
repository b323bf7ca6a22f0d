/*
 * Client request that sends a batch of game requests. Writing puts a short request count first.
 * Each request then gets a zero length placeholder, its body, and a back-patch of the real length.
 * Reading mirrors this and uses each stored length to jump past that request's body.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class CM_INVITE_TO_TABLE : Packet
	{
		public GameRequest[] gameRequests;

		public CM_INVITE_TO_TABLE() {}

	    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// A zero count gives an empty array and no entries are read.
			gameRequests = new GameRequest[buffer.getShort()];
			for (int i = 0; i < gameRequests.Length; ++i)
			{
				int dataLength = protocol.ReadShort(buffer);
				int pBeforeFriend = buffer.Position;
				gameRequests[i] =  (GameRequest)pf.CreatePacket(buffer,null);
				// Seeking to the start plus the stored length keeps the next entry aligned, even
				// if the factory consumed a different number of bytes than were written.
				buffer.position(pBeforeFriend + dataLength);
			}
		}	

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, (short)gameRequests.Length);
			for (int i = 0; i < gameRequests.Length; ++i)
			{
				int lengthPosition = buffer.Position;
				protocol.WriteShort(buffer, 0);//to be updated later
				int bodyStart = buffer.Position;
				// Each request is stamped with the factory's id for its type before its body is
				// written; entries must not be null.
				gameRequests[i].SetPacketId(pf.GetPacketId(gameRequests[i]));
				gameRequests[i].WritePacketBody(protocol, buffer, pf); ;
				int bodyEnd = buffer.Position;
				buffer.position(lengthPosition);
				protocol.WriteShort(buffer, bodyEnd - bodyStart);
				buffer.position(bodyEnd);
			}
		}

	}
}
