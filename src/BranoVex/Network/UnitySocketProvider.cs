/*
 * Creates a new IPv4 TCP socket on each call, with Nagle's algorithm turned off through NoDelay,
 * wrapped in DotNetSocketWrapperUnity together with the packet received service.
 */
using System.Net.Sockets;
using BranoVex.Network.Packets;
using AddressFamily = System.Net.Sockets.AddressFamily;
using ProtocolType = System.Net.Sockets.ProtocolType;
using CmnTools.Suice;

namespace BranoVex.Network
{
    public class UnitySocketProvider : SocketProvider
    {
        readonly PacketReceivedService packetReceivedService;

        [Inject]
        public UnitySocketProvider(PacketReceivedService packetReceivedService)
        {
            this.packetReceivedService = packetReceivedService;
        }

        public Socket GetSocket()
        {
            return new DotNetSocketWrapperUnity(new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)
            {
                NoDelay = true
            }, packetReceivedService);
        }
    }
}
