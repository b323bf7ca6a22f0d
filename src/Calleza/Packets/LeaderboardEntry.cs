/*
 * Holds one leaderboard row: playerId, facebookId, displayName and points, written and read in
 * that order. SM_LEADERBOARD nests an array of these rows, puts a length before each one, and
 * reads them back through the packet factory, so this layout and that list must change together.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class LeaderboardEntry : Packet
    {
        public long playerId;
        public long facebookId;
        public string displayName;
        public long points;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            playerId = protocol.ReadLong(buffer);
            facebookId = protocol.ReadLong(buffer);
            displayName = protocol.ReadString(buffer);
            points = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteLong(buffer, playerId);
            protocol.WriteLong(buffer, facebookId);
            protocol.WriteString(buffer, displayName);
            protocol.WriteLong(buffer, points);
        }
    }
}
