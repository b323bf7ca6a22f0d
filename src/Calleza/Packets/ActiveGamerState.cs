/*
 * Carries one seat's rummy gamer state and points, serialized as a byte seat index, the enum and
 * an int in that fixed order. Reading and writing must keep the same order or every later field is
 * misread.
 */
namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;
    using Rummy.GameState.Model;

    public class ActiveGamerState : Packet
    {
        public byte seatIndex;
        public RummyGamerState rummyGamerState;
        public int points;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.seatIndex = protocol.ReadByte(buffer);
            this.rummyGamerState = (RummyGamerState) protocol.ReadEnum(buffer, typeof(RummyGamerState));
            this.points = protocol.ReadInt(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteByte(buffer, this.seatIndex);
            // The enum goes out as a single byte, so the cast keeps only its low eight bits.
            protocol.WriteByte(buffer, (byte) this.rummyGamerState);
            protocol.WriteInt(buffer, this.points);
        }
    }
}
