/*
 * Server message for a tossed card. It carries a seat id byte, then the card as a nested packet
 * behind a short length that the writer back-patches.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
using BranoVex.Network;

namespace Calleza.Packets
{
  public class SM_TOSS_CARD : Packet
  {
    public byte seatId;
    public Card tossedCard;

    public SM_TOSS_CARD() { }

    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
    {
			this.seatId = protocol.ReadByte(buffer);
			int tossedCardLength = protocol.ReadShort(buffer);
			int position = buffer.Position;
			this.tossedCard = (Card)pf.CreatePacket(buffer,null);
			// Seeking to the start plus tossedCardLength leaves the cursor at the end of the card
			// block, even if the card parser read a different amount.
			buffer.position(position + tossedCardLength);
    }

    protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
    {
			protocol.WriteByte(buffer, this.seatId);
			// Placeholder length, filled in once the card is written.
			int lengthPosition = buffer.Position;
			protocol.WriteShort(buffer, 0); // to be updated later
			int bodyStart = buffer.Position;
			// tossedCard must be set before writing. It receives the factory's id for its type
			// before its body is written.
			this.tossedCard.SetPacketId(pf.GetPacketId(tossedCard));
			this.tossedCard.WritePacketBody(protocol, buffer, pf);
			int bodyEnd = buffer.Position;
			buffer.position(lengthPosition);
			protocol.WriteShort(buffer, bodyEnd - bodyStart);
			buffer.position(bodyEnd);
    }
  }
}
