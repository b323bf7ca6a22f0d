/*
 * Rummy table configuration: an id, the seat limit, a point value, a rake percentage, three
 * timings, and the game type and variant. The wire order differs from the field declaration order.
 * The three ints and the float come first, then the three longs, then the two enums as one byte
 * each. SM_TABLE_INFO nests this config behind a short length.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
using Rummy.GameTable.Model;

namespace Calleza.Packets
{
  public class RummyGameConfigPD : Packet
  {
    public int id;
    public long turnTime;
    public long declarationPhaseTime;
    public long gameStartTime;
    public GameType gameType;
    public GameVariant gameVariant;
    public int maxUser;
    public int pointRummyValue;
    public float rakePercentage;

    public RummyGameConfigPD()
    {
    }

    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
    {
      // The wire order is id, maxUser, pointRummyValue, rakePercentage, turnTime,
      // declarationPhaseTime, gameStartTime, gameType, gameVariant. Any new field must go in the
      // same place in both methods.
      this.id = protocol.ReadInt(buffer);
      this.maxUser = protocol.ReadInt(buffer);
      this.pointRummyValue = protocol.ReadInt(buffer);
      this.rakePercentage = protocol.ReadFloat(buffer);
      this.turnTime = protocol.ReadLong(buffer);
      this.declarationPhaseTime = protocol.ReadLong(buffer);
      this.gameStartTime = protocol.ReadLong(buffer);
      this.gameType = (GameType) protocol.ReadEnum(buffer, typeof(GameType));
      this.gameVariant = (GameVariant) protocol.ReadEnum(buffer, typeof(GameVariant));
    }

    protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
    {
      protocol.WriteInt(buffer, this.id);
      protocol.WriteInt(buffer, this.maxUser);
      protocol.WriteInt(buffer, this.pointRummyValue);
      protocol.WriteFloat(buffer, this.rakePercentage);
      protocol.WriteLong(buffer, this.turnTime);
      protocol.WriteLong(buffer, this.declarationPhaseTime);
      protocol.WriteLong(buffer, this.gameStartTime);
      // Both enums are cast to one byte each, so their values must stay within 0 to 255 to
      // round-trip.
      protocol.WriteByte(buffer, (byte) this.gameType);
      protocol.WriteByte(buffer, (byte) this.gameVariant);
    }
  }
}
