// Stand-in for the game's server: the wire. It reads CM_* and writes SM_* with the client's own
// packet classes, PacketFactory and Protocol.
using System;
using System.Linq;
using System.Reflection;
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using Calleza.Packets;

namespace GameServer
{
    /// <summary>
    /// Frames as the client's Connection does: a 16-bit length counting itself, the packet id,
    /// the fields. The cipher is the client's CryptContext, which leaves the bytes as they are.
    /// </summary>
    class Wire
    {
        readonly PacketFactory factory = new PacketFactory();

        public Wire()
        {
            factory.Initialize();
        }

        public int IdOf(Packet packet)
        {
            return factory.GetPacketId(packet).Id;
        }

        /// <summary>
        /// The member standing at the given member's position in its enum's declaration: the
        /// packets cast enums to a byte, and the client's Protocol reads that byte as the
        /// position (EnumGameState.LOBBY, 1000, has to travel as 1; CurrencyType.CHIPS as 0).
        /// </summary>
        public static T Ordinal<T>(T member) where T : struct, Enum
        {
            var names = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => f.Name).ToList();
            return (T)Enum.ToObject(typeof(T), names.IndexOf(member.ToString()));
        }

        public byte[] Frame(Packet packet)
        {
            ByteBuffer buffer = ByteBuffer.allocate(ConnectionSettings.BUFFER_SIZE);
            buffer.position(2);
            packet.SetPacketId(factory.GetPacketId(packet));
            packet.WritePacketBody(factory.Protocol, buffer, factory);
            int size = buffer.Position;
            buffer.putShort(0, (short)size);
            return buffer.array().Take(size).ToArray();
        }

        /// <summary>
        /// The body of one frame (id and fields).
        /// </summary>
        public Packet Read(byte[] body)
        {
            return factory.CreatePacket(ByteBuffer.wrap(body));
        }
    }
}
