/*
 * Sends one leaderboard page: the group and ranking bytes, two long times, a list of
 * LeaderboardEntry rows, and the current player's position and points. The list uses the same
 * count-then-length layout as the other list packets. The two trailing fields come after the list,
 * so they are read correctly only if every entry's length is honored.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class SM_LEADERBOARD : Packet
    {
        public byte groupId;
        public byte rankingId;
        public long refreshTime;
        public long resetTime;
        public LeaderboardEntry[] topPlayers;
        public int currentPlayerPosition;
        public long currentPlayerPoints;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            groupId = protocol.ReadByte(buffer);
            rankingId = protocol.ReadByte(buffer);
            refreshTime = protocol.ReadLong(buffer);
            resetTime = protocol.ReadLong(buffer);

            topPlayers = new LeaderboardEntry[buffer.getShort()];
            for (int i = 0; i < topPlayers.Length; i++)
            {
                int packetLength = protocol.ReadShort(buffer);
                int packetStart = buffer.Position;
                // The cast throws InvalidCastException if the factory builds another packet type
                // from these bytes.
                topPlayers[i] = (LeaderboardEntry)pf.CreatePacket(buffer, null);
                // Example: with packetStart at 60 and a stored length of 45, the position moves to
                // 105, where the next entry's length or currentPlayerPosition begins.
                buffer.position(packetStart + packetLength);
            }

            currentPlayerPosition = protocol.ReadInt(buffer);
            currentPlayerPoints = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteByte(buffer, groupId);
            protocol.WriteByte(buffer, rankingId);
            protocol.WriteLong(buffer, refreshTime);
            protocol.WriteLong(buffer, resetTime);

            // A null topPlayers throws here when .Length is read. An empty array writes a count of
            // zero and skips the loop.
            protocol.WriteShort(buffer, topPlayers.Length);
            for (int i = 0; i < topPlayers.Length; i++)
            {
                // A length placeholder is written before each entry and filled in once the entry
                // is written, so the reader's jump lands on the next entry.
                int lengthPosition = buffer.Position;
                protocol.WriteShort(buffer, 0);
                int bodyStart = buffer.Position;
                topPlayers[i].SetPacketId(pf.GetPacketId(topPlayers[i]));
                topPlayers[i].WritePacketBody(protocol, buffer, pf);
                int bodyEnd = buffer.Position;
                buffer.position(lengthPosition);
                protocol.WriteShort(buffer, bodyEnd - bodyStart);
                buffer.position(bodyEnd);
            }

            protocol.WriteInt(buffer, currentPlayerPosition);
            protocol.WriteLong(buffer, currentPlayerPoints);
        }
    }
}
