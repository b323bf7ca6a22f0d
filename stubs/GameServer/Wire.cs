// Stand-in for the game's server: the wire. It reads CM_* and writes SM_* with the client's own
// packet classes, PacketFactory and Protocol; what it adds is the nested length slots the
// client's writers leave at zero (see ServerPacketFactory) and sequential reading of the client
// packets that carry those zero slots.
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
    /// The client's Protocol, remembering where the last 16-bit value went: the writers put a
    /// nested packet's length slot right before asking the factory for that packet's id.
    /// </summary>
    class SlotProtocol : Protocol
    {
        public ByteBuffer SlotBuffer;
        public int SlotPosition;

        public SlotProtocol() : base(PacketIdType.SHORT)
        {
        }

        public override void WriteShort(ByteBuffer buf, int value)
        {
            SlotBuffer = buf;
            SlotPosition = buf.Position;
            base.WriteShort(buf, value);
        }
    }

    /// <summary>
    /// The client's PacketFactory. When a writer asks for a nested packet's id right after its
    /// zero length slot, the nested packet is written to a scratch buffer and the slot gets its
    /// real length, so the client's readers, which jump by that length, land right.
    /// </summary>
    class ServerPacketFactory : PacketFactory
    {
        readonly SlotProtocol slots = new SlotProtocol();

        public ServerPacketFactory()
        {
            Protocol = slots;
            Initialize();
        }

        public override PacketId GetPacketId(Packet packet)
        {
            PacketId id = base.GetPacketId(packet);
            ByteBuffer buffer = slots.SlotBuffer;
            int slot = slots.SlotPosition;
            if (buffer != null && buffer.Position == slot + 2)
            {
                slots.SlotBuffer = null;
                packet.SetPacketId(id);
                ByteBuffer scratch = ByteBuffer.allocate(ConnectionSettings.BUFFER_SIZE);
                packet.WritePacketBody(Protocol, scratch, this);
                buffer.putShort(slot, (short)scratch.Position);
            }
            return id;
        }

        /// <summary>
        /// The id of a packet written at the top of a frame, where no slot precedes it.
        /// </summary>
        public PacketId TopLevelId(Packet packet)
        {
            slots.SlotBuffer = null;
            return base.GetPacketId(packet);
        }
    }

    /// <summary>
    /// Frames as the client's Connection does: a 16-bit length counting itself, the packet id,
    /// the fields. The cipher is the client's CryptContext, which leaves the bytes as they are.
    /// </summary>
    class Wire
    {
        readonly ServerPacketFactory factory = new ServerPacketFactory();

        IProtocol P
        {
            get { return factory.Protocol; }
        }

        public int IdOf(Packet packet)
        {
            return factory.TopLevelId(packet).Id;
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
            packet.SetPacketId(factory.TopLevelId(packet));
            packet.WritePacketBody(P, buffer, factory);
            int size = buffer.Position;
            buffer.putShort(0, (short)size);
            return buffer.array().Take(size).ToArray();
        }

        /// <summary>
        /// The body of one frame (id and fields). Client packets with nested data are read in
        /// order, since their length slots arrive as zero.
        /// </summary>
        public Packet Read(byte[] body)
        {
            ByteBuffer buf = ByteBuffer.wrap(body);
            int id = buf.getShort(0);
            if (id == IdOf(new CM_CARD_DISCARDED()))
            {
                buf.position(2);
                return new CM_CARD_DISCARDED { card = ReadCard(buf), gameId = P.ReadLong(buf) };
            }
            if (id == IdOf(new CM_FIRST_DECLARE()))
            {
                buf.position(2);
                return new CM_FIRST_DECLARE { discardedCard = ReadCard(buf), gameId = P.ReadLong(buf) };
            }
            if (id == IdOf(new CM_CHANGED_GROUP()))
            {
                buf.position(2);
                var groups = new CardGroup[P.ReadShort(buf)];
                for (int i = 0; i < groups.Length; i++)
                {
                    groups[i] = ReadCardGroup(buf);
                }
                return new CM_CHANGED_GROUP { cardGroups = groups };
            }
            if (id == IdOf(new CM_INVITE_TO_TABLE()))
            {
                buf.position(2);
                var requests = new GameRequest[P.ReadShort(buf)];
                for (int i = 0; i < requests.Length; i++)
                {
                    requests[i] = (GameRequest)ReadNested(buf);
                }
                return new CM_INVITE_TO_TABLE { gameRequests = requests };
            }
            if (id == IdOf(new CM_TABLE_INVITATION_RESPONSE()))
            {
                buf.position(2);
                return new CM_TABLE_INVITATION_RESPONSE { gameRequest = (GameRequest)ReadNested(buf), accepted = P.ReadBool(buf) };
            }
            return factory.CreatePacket(buf);
        }

        /// <summary>
        /// A nested packet without nested packets of its own: skip the slot, read id and fields.
        /// </summary>
        Packet ReadNested(ByteBuffer buf)
        {
            P.ReadShort(buf);
            return factory.CreatePacket(buf);
        }

        Card ReadCard(ByteBuffer buf)
        {
            return (Card)ReadNested(buf);
        }

        CardGroup ReadCardGroup(ByteBuffer buf)
        {
            P.ReadShort(buf);
            P.ReadPacketId(buf);
            var group = new CardGroup { groupId = P.ReadByte(buf) };
            group.cards = new Card[P.ReadShort(buf)];
            for (int i = 0; i < group.cards.Length; i++)
            {
                group.cards[i] = ReadCard(buf);
            }
            group.createdTimeMS = P.ReadLong(buf);
            return group;
        }
    }
}
