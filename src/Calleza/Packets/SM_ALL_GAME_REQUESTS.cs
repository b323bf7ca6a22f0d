/*
 * Server message that lists game requests. It uses the same framing as the client invite request:
 * a short count, then each request behind a short length that is back-patched once its body is
 * written.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class SM_ALL_GAME_REQUESTS : Packet
	{
		public GameRequest[] gameRequests;

		public SM_ALL_GAME_REQUESTS() {}

	    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// An empty list is sent as a zero count with nothing after it, and reading a zero
			// count yields an empty array.
			gameRequests = new GameRequest[buffer.getShort()];
			for (int i = 0; i < gameRequests.Length; ++i)
			{
				int dataLength = protocol.ReadShort(buffer);
				int pBeforeFriend = buffer.Position;
				this.gameRequests[i] =  (GameRequest)pf.CreatePacket(buffer,null);
				// The seek to the start plus dataLength aligns the next entry's length field, even
				// if a request body was read short.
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
				// Every entry must be non-null, because each one is stamped with the factory's id
				// and then written.
				gameRequests[i].SetPacketId(pf.GetPacketId(gameRequests[i]));
				gameRequests[i].WritePacketBody(protocol, buffer, pf);
				int bodyEnd = buffer.Position;
				buffer.position(lengthPosition);
				protocol.WriteShort(buffer, bodyEnd - bodyStart);
				buffer.position(bodyEnd);
			}
		}

	}
}
