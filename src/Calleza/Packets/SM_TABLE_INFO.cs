/*
 * Full table state sent by the server: id, name, a seat list, table state, game start time, the
 * game configuration, jokers per deck and currency type. Seats and config are nested packets, each
 * behind a short length. The writer back-patches that length, and the reader uses it to jump to
 * the block's end. The seat list also has a short count in front. Read and write must list the
 * fields in the same order, since nothing on the wire names them.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
using Rummy.GameTable.Model;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class SM_TABLE_INFO : Packet
  {
    public long id;
    public string name;
    public TableSeatPacketData[] seats;
    public TableState tableState;
    public long gameStartTimeMs;
    public RummyGameConfigPD config;
    public byte jokersPerDeck;
		public CurrencyType currencyType;

    public SM_TABLE_INFO() { }

    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
    {
      this.id = protocol.ReadLong(buffer);
      this.name = protocol.ReadString(buffer);

      // The seat count is read directly from the buffer as a short. A zero count yields an empty
      // array, and the loop is skipped.
      this.seats = new TableSeatPacketData[buffer.getShort()];
      for (int i = 0; i < this.seats.Length; i++)
      {
				int seatLength = protocol.ReadShort(buffer);
				int posBefore = buffer.Position;
        this.seats[i] = (TableSeatPacketData)pf.CreatePacket(buffer, null);
        // Seeking to posBefore plus seatLength puts the cursor on the next seat's length, or on
        // the table state after the last seat.
        buffer.position(posBefore + seatLength);
      }

      this.tableState = (TableState)protocol.ReadEnum(buffer, typeof(TableState));
      this.gameStartTimeMs = protocol.ReadLong(buffer);
			int configLength = protocol.ReadShort(buffer);
			// configEnd records where the config body starts, and the seek below adds configLength
			// to it to reach the block's end.
			int configEnd = buffer.Position;
      this.config = (RummyGameConfigPD)pf.CreatePacket(buffer, null);
      buffer.position(configEnd + configLength);
      this.jokersPerDeck = protocol.ReadByte(buffer);
			// currencyType is the final field. It is sent as one byte and read back through
			// ReadEnum.
			this.currencyType = (CurrencyType)protocol.ReadEnum(buffer, typeof(CurrencyType));
    }

    protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
    {
      protocol.WriteLong(buffer, this.id);
      protocol.WriteString(buffer, this.name);
      
      // Seat count first, then one length placeholder per seat ahead of its body.
      protocol.WriteShort(buffer, this.seats.Length);
      for (int i = 0; i < this.seats.Length; i++)
      {
        int seatsLengthPosition = buffer.Position;
        // This is a per-seat placeholder, overwritten after that seat's body is written, so each
        // seat gets its own length.
        protocol.WriteShort(buffer, 0);
        int seatsStart = buffer.Position;
        // seats must be non-null with no null entries, because every entry is stamped and written.
        this.seats[i].SetPacketId(pf.GetPacketId(this.seats[i]));
        this.seats[i].WritePacketBody(protocol, buffer, pf);
        int seatsEnd = buffer.Position;
        buffer.position(seatsLengthPosition);
        protocol.WriteShort(buffer, seatsEnd - seatsStart);
        buffer.position(seatsEnd);
      }
      // tableState goes out as one byte, so its values must fit in 0 to 255 to match the ReadEnum
      // on the other side.
      protocol.WriteByte(buffer, (byte)this.tableState);
      protocol.WriteLong(buffer, this.gameStartTimeMs);
      int configLengthPosition = buffer.Position;
      protocol.WriteShort(buffer, 0);
      int configStart = buffer.Position;
      // config must be set before writing. It is stamped with the factory's id for its type and
      // then written inside its own length block.
      this.config.SetPacketId(pf.GetPacketId(this.config));
      this.config.WritePacketBody(protocol, buffer, pf);
      int configEnd = buffer.Position;
      buffer.position(configLengthPosition);
      protocol.WriteShort(buffer, configEnd - configStart);
      buffer.position(configEnd);
      protocol.WriteByte(buffer, this.jokersPerDeck);
			protocol.WriteByte(buffer, (byte)this.currencyType);
    }
  }
}
