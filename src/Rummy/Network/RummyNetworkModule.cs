/*
 * Binds the network module to the packet factory type and supplies a factory whose packet
 * registration hook only writes a log line.
 */
using BranoVex.Network;
using Calleza.Packets;
using Toolbox.Util;
using CmnTools.Suice;
using Rummy.Config;

namespace Rummy.Network
{
    public class RummyNetworkModule : NetworkModule<PacketFactory>
    {
        public RummyNetworkModule(Injector injector) : base(injector)
        {
        }
    }

    public class RummyPacketFactory : BranoVex.Network.Packets.PacketFactoryImpl
    {
        protected override void RegisterPackets()
        {
            Debug.Log("Rummy, Register Packets called!", Debug.Tag.NONE);
        }
    }
}
