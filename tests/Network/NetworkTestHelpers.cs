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
