/*
 * Client message to leave the table. It has no fields, so both body methods are empty and the
 * packet type alone carries the meaning.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class CM_LEAVE_TABLE : Packet
	{
		public CM_LEAVE_TABLE() { }

	    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			
		}
	}
}
