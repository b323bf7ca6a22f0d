/*
 * A loopback TCP listener plays the server while the client's Connection, built by the injector
 * with TestNetworkModule, connects to it; the test then reads raw bytes off the accepted socket.
 * The match packet is sent first and the auth packet second, yet the auth frame must arrive first,
 * and the match frame only after OnClientFullyLoaded releases it. ReadExactly collects a frame's
 * bytes across as many Receive calls as it takes.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using Calleza.Packets;
using CmnTools.Suice;
using Rummy.GameTable.Model;
using Xunit;

namespace Rummy.Tests.Network
{
    /// <summary>
    /// Rule: SendPacket writes [16-bit length counting itself][packet id][fields]; before the
    /// client is fully loaded only the auth packets go out, the rest follow once it is.
    /// </summary>
    public class SendPacketTests
    {
        /// <summary>
        /// Receive may return fewer bytes than asked for, so the loop advances the offset until
        /// count bytes are in. A return of zero means the peer closed, which fails the test instead
        /// of looping forever.
        /// </summary>
        static byte[] ReadExactly(System.Net.Sockets.Socket socket, int count)
        {
            byte[] bytes = new byte[count];
            for (int read = 0; read < count;)
            {
                int received = socket.Receive(bytes, read, count - read, SocketFlags.None);
                Assert.NotEqual(0, received);
                read += received;
            }
            return bytes;
        }

        [Fact]
        public void PacketsAreFramedWithLengthAndIdAndHeldUntilTheClientIsFullyLoaded()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint when
            // connecting.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Injector injector = new Injector();
            injector.RegisterModule(new TestNetworkModule());
            Connection connection = injector.GetInstance<Connection>();
            IPacketFactory factory = injector.GetInstance<IPacketFactory>();
            ManualResetEventSlim connected = new ManualResetEventSlim();
            // The event is set only on a successful connect, so a failed connect shows up as the
            // wait below timing out.
            connection.OnConnectedEvent += result => { if (result) connected.Set(); };

            connection.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            using (System.Net.Sockets.Socket server = listener.AcceptSocket())
            {
                // A stalled read throws after 5 s instead of hanging the test run.
                server.ReceiveTimeout = 5000;
                Assert.True(connected.Wait(5000));

                // The client is not yet fully loaded, so this packet must be held back and the
                // first frame on the wire must be the auth packet.
                connection.SendPacket(new CM_MATCH_INTO_GAME { gameType = GameType.POOL_201 });
                connection.SendPacket(new CM_DEVICE_AUTH { deviceId = "device-1", clientVersion = 7, countryCode = 356, source = ClientSource.GOOGLE_PLAY });

                byte[] length = ReadExactly(server, 2);
                // The length counts its own two bytes, so the body is size - 2; the match frame
                // below has length 5 and a 3-byte body.
                int size = ByteBuffer.wrap(length).getShort();
                byte[] body = ReadExactly(server, size - 2);
                Assert.Equal(55, ByteBuffer.wrap(body).getShort());
                // The whole body, id included, goes to the factory, so it decodes the same bytes
                // whose id was just checked.
                CM_DEVICE_AUTH auth = (CM_DEVICE_AUTH)factory.CreatePacket(ByteBuffer.wrap(body));
                Assert.Equal("device-1", auth.deviceId);
                Assert.Equal(7, auth.clientVersion);
                Assert.Equal(ClientSource.GOOGLE_PLAY, auth.source);

                connection.OnClientFullyLoaded();

                // length 5 = 2 (length) + 2 (id 1009) + 1 (game type)
                Assert.Equal(new byte[] { 0, 5, 1009 >> 8, 1009 & 0xFF, (byte)GameType.POOL_201 }, ReadExactly(server, 5));
            }
            connection.Disconnect();
            listener.Stop();
        }
    }
}
