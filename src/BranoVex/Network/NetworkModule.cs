using CmnTools.Suice;
using BranoVex.Network.Packets;

namespace BranoVex.Network
{
    /// <summary>
    /// Binds the network stack around the game's packet factory T, and hands every object the
    /// injector creates to the packet service, so their [PacketListener] methods receive packets.
    /// </summary>
    public class NetworkModule<T> : AbstractModule where T : APacketFactory
    {
        readonly CmnTools.Suice.Injector injector;

        protected NetworkModule(CmnTools.Suice.Injector injector)
        {
            this.injector = injector;
        }

        public override void Configure()
        {
            Bind<IPacketFactory>().To<T>().In(Scope.SINGLETON);
            Bind<PacketReceivedService>().To<DefaultPacketReceivedService>().In(Scope.SINGLETON);
            // Not a singleton: it is built only for the Connection singleton, which its own
            // dependencies lead back to.
            Bind<SocketProvider>().To<UnitySocketProvider>();
            Bind<PingPongService>().To<PingPongService>().In(Scope.SINGLETON);

            // Objects created before the packet service are replayed when it is added.
            injector.AddInstanceListener(instance =>
            {
                PacketReceivedService packetReceivedService = instance as PacketReceivedService;
                if (packetReceivedService != null)
                {
                    injector.AddInstanceListener(packetReceivedService.RegisterPacketListeners);
                }
            });
        }
    }
}
