namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;
    using Rummy.Lobby;

    /// <summary>
    /// Opens the declaration phase for a seat, with the phase end given as a server time value.
    /// </summary>
    public class SM_DECLARATION_PHASE : Packet
    {
        public byte seatId;
        public long endDeclarationPhaseServerTime;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.seatId = protocol.ReadByte(buffer);
            // The end time is taken as is. Comparing it with local time needs a server clock
            // reference.
            this.endDeclarationPhaseServerTime = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteByte(buffer, this.seatId);
            protocol.WriteLong(buffer, this.endDeclarationPhaseServerTime);
        }
    }
}
