using System;
using System.Collections.Generic;
using System.Net;
using CmnTools.Suice;
using BranoVex.Network.Buffer;
using BranoVex.Network.Crypto;
using BranoVex.Network.Packets;
using UnityEngine;

namespace BranoVex.Network
{
    /// <summary>
    /// The TCP session with the server. Until OnClientFullyLoaded only PreloadingPacket packets
    /// (the auth packets) go out; others wait in order and go out when it is called. A
    /// disconnect closes that gate again and drops the waiting packets, as the next session has
    /// to authenticate first.
    /// The connect result and a drop are reported from socket threads.
    /// </summary>
    [Singleton]
    public class Connection
    {
        public event Action<bool> OnConnectedEvent;
        public event Action OnDisconnectedEvent;

        // Set after construction: the socket provider needs the packet service, which needs this.
        [Inject]
        SocketProvider socketProvider;

        readonly IPacketFactory packetFactory;
        readonly IProtocol protocol;
        readonly Queue<Packet> packetsWaitingForLoad = new Queue<Packet>();

        Socket socket;
        IPEndPoint lastEndPoint;
        bool clientFullyLoaded;

        [Inject]
        public Connection(IPacketFactory packetFactory)
        {
            this.packetFactory = packetFactory;
            protocol = ((APacketFactory)packetFactory).Protocol;
            CryptContext = new CryptContext();
        }

        public CryptContext CryptContext { get; private set; }

        public bool Connected
        {
            get
            {
                Socket current = socket;
                return current != null && current.Connected;
            }
        }

        public bool Connecting { get; private set; }

        public bool HasInternetReachability
        {
            get
            {
                return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork
                    || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
            }
        }

        public void Connect(IPAddress address, int port)
        {
            lastEndPoint = new IPEndPoint(address, port);
            ConnectToLastEndPoint();
        }

        public void ConnectToLastEndPoint()
        {
            clientFullyLoaded = false;
            Connecting = true;
            Socket connectingSocket = socket = socketProvider.GetSocket();
            Debug.Log("Connecting to " + lastEndPoint);
            connectingSocket.BeginConnect(lastEndPoint, connected =>
            {
                // An attempt that Disconnect has already dropped reports nothing.
                if (connectingSocket != socket)
                {
                    return;
                }
                Connecting = false;
                if (!connected)
                {
                    socket = null;
                    connectingSocket.Close();
                }
                Debug.Log("Connection to " + lastEndPoint + (connected ? " established" : " failed"));
                if (OnConnectedEvent != null)
                {
                    OnConnectedEvent(connected);
                }
            });
        }

        public void Disconnect()
        {
            clientFullyLoaded = false;
            packetsWaitingForLoad.Clear();
            Socket closingSocket = socket;
            if (closingSocket == null)
            {
                return;
            }
            socket = null;
            Connecting = false;
            closingSocket.Shutdown();
            closingSocket.Close();
            Debug.Log("Disconnected from server");
            if (OnDisconnectedEvent != null)
            {
                OnDisconnectedEvent();
            }
        }

        public void OnClientFullyLoaded()
        {
            clientFullyLoaded = true;
            while (packetsWaitingForLoad.Count > 0)
            {
                WritePacket(packetsWaitingForLoad.Dequeue());
            }
        }

        public void SendPacket(Packet packet)
        {
            if (clientFullyLoaded || packet is PreloadingPacket)
            {
                WritePacket(packet);
            }
            else
            {
                packetsWaitingForLoad.Enqueue(packet);
            }
        }

        /// <summary>
        /// Frame: a 16-bit length that counts itself, then the packet id and fields, which are
        /// encrypted in place.
        /// </summary>
        void WritePacket(Packet packet)
        {
            Socket current = socket;
            if (current == null || !current.Connected)
            {
                Debug.LogWarning("Not connected, dropped " + packet.GetType().Name);
                return;
            }

            ByteBuffer buffer = ByteBuffer.allocate(ConnectionSettings.BUFFER_SIZE);
            buffer.position(2);
            packet.SetPacketId(packetFactory.GetPacketId(packet));
            packet.WritePacketBody(protocol, buffer, packetFactory);
            int packetSize = buffer.Position;
            buffer.flip();
            buffer.putShort((short)packetSize);
            CryptContext.encrypt(buffer.slice());
            current.Send(buffer.array(), 0, packetSize);
        }
    }
}
