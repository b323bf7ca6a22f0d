using System;
using System.Collections.Concurrent;
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using Calleza.Packets;
using CmnTools.Suice;

namespace Rummy.Tests.Network
{
    /// <summary>
    /// Writes packets as the server does. The client's writers leave each nested length slot at 0;
    /// GetPacketId is called right after such a slot is written, so here it measures the nested
    /// packet and puts its byte count into the slot that the protocol saw last.
    /// </summary>
    public class ServerPacketWriter : PacketFactory
    {
        readonly SlotRecordingProtocol slots = new SlotRecordingProtocol();

        public ServerPacketWriter()
        {
            Protocol = slots;
            Initialize();
        }

        public override PacketId GetPacketId(Packet packet)
        {
            ByteBuffer buffer = slots.LastShortBuffer;
            int slot = slots.LastShortPosition;
            PacketId id = base.GetPacketId(packet);
            packet.SetPacketId(id);
            ByteBuffer measure = ByteBuffer.allocate(ConnectionSettings.BUFFER_SIZE);
            packet.WritePacketBody(Protocol, measure, this);
            buffer.putShort(slot, (short)measure.Position);
            return id;
        }

        /// <summary>
        /// A frame: the 16-bit length that counts itself, the id, the fields.
        /// </summary>
        public byte[] Frame(Packet packet)
        {
            ByteBuffer buffer = ByteBuffer.allocate(ConnectionSettings.BUFFER_SIZE);
            buffer.position(2);
            packet.SetPacketId(base.GetPacketId(packet));
            packet.WritePacketBody(Protocol, buffer, this);
            int size = buffer.Position;
            buffer.putShort(0, (short)size);
            byte[] frame = new byte[size];
            Array.Copy(buffer.array(), frame, size);
            return frame;
        }

        class SlotRecordingProtocol : Protocol
        {
            public ByteBuffer LastShortBuffer;
            public int LastShortPosition;

            public SlotRecordingProtocol() : base(PacketIdType.SHORT)
            {
            }

            public override void WriteShort(ByteBuffer buf, int value)
            {
                LastShortBuffer = buf;
                LastShortPosition = buf.Position;
                base.WriteShort(buf, value);
            }
        }
    }

    /// <summary>
    /// The client's reading path (APacketReceivedService) with the packets it parses collected
    /// instead of queued for the update loop.
    /// </summary>
    public class CollectingPacketService : APacketReceivedService
    {
        public readonly BlockingCollection<Packet> Received = new BlockingCollection<Packet>();

        [Inject]
        public CollectingPacketService(IPacketFactory packetFactory) : base(packetFactory)
        {
        }

        public Connection Connection
        {
            get { return connection; }
            set { connection = value; }
        }

        protected override void HandleIncomingPacket(Packet packet)
        {
            Received.Add(packet);
        }

        public Packet Next()
        {
            Packet packet;
            if (!Received.TryTake(out packet, 5000))
            {
                throw new TimeoutException("no packet received");
            }
            return packet;
        }

        public override void ExecuteReceivedPacketTask()
        {
        }

        public override void RegisterPacketListeners(object objectInstance)
        {
        }
    }

    /// <summary>
    /// The client's network classes, wired by the container as in the game, with the collecting
    /// packet service in place of the update-loop one.
    /// </summary>
    public class TestNetworkModule : AbstractModule
    {
        public override void Configure()
        {
            Bind<IPacketFactory>().To<PacketFactory>().In(Scope.SINGLETON);
            Bind<PacketReceivedService>().To<CollectingPacketService>().In(Scope.SINGLETON);
            Bind<SocketProvider>().To<UnitySocketProvider>();
        }
    }
}
