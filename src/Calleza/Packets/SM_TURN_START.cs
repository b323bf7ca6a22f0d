/*
 * Server notice that a turn begins. It carries the game id, the current seat, whether the open
 * deck may be picked from, and the server time the turn ends. These four fixed-width fields are
 * read and written in the same order.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class SM_TURN_START : Packet
	{
    public long gameId;
    public byte currentPlayerSeat;
    public bool canPickFromOpenDeck;
    public long endTurnServerTime;

    public SM_TURN_START() { }

    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
    {
      this.gameId = protocol.ReadLong(buffer);
			this.currentPlayerSeat = protocol.ReadByte(buffer);
			this.canPickFromOpenDeck = protocol.ReadBool(buffer);
			// endTurnServerTime is a raw long, and this packet does no conversion.
			this.endTurnServerTime = protocol.ReadLong(buffer);
    }

    protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
    {
			protocol.WriteLong(buffer, this.gameId);
			protocol.WriteByte(buffer, this.currentPlayerSeat);
			protocol.WriteBool(buffer, this.canPickFromOpenDeck);
			protocol.WriteLong(buffer, this.endTurnServerTime);
		}
  }
}
