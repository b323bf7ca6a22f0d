/*
 * Adapts a .NET socket for Connection. Both connect paths end in OnConnected, which starts the
 * receive loop before it reports the result. Each receive appends after the read buffer's limit
 * and then grows the limit by the byte count. It passes the ReadStateObject to
 * PacketReceivedService when a frame can be started or one is being continued, then issues the
 * next receive. Any send or receive failure, a zero-byte read, or an exception while handling a
 * packet goes to OnConnectionLost, which closes the socket. The asynchronous connect also has a
 * timeout watcher on the thread pool.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using UnityEngine;

namespace BranoVex.Network
{
    /// <summary>
    /// A Socket over System.Net.Sockets. Received bytes are appended to one ReadStateObject and
    /// handed to the packet service on the socket's own threads; a closed or failed read closes
    /// the socket, so Connected turns false and the reconnection service sees the loss.
    /// </summary>
    public class DotNetSocketWrapperUnity : Socket
    {
        readonly System.Net.Sockets.Socket socket;
        readonly PacketReceivedService packetReceivedService;
        /// <summary>
        /// One per wrapper and kept across receives, so a partly received packet stays in its
        /// buffer until the rest arrives.
        /// </summary>
        readonly ReadStateObject readStateObject = new ReadStateObject();

        public DotNetSocketWrapperUnity(System.Net.Sockets.Socket socket, PacketReceivedService packetReceivedService)
        {
            this.socket = socket;
            this.packetReceivedService = packetReceivedService;
        }

        public bool Connected
        {
            get { return socket.Connected; }
        }

        /// <summary>
        /// Gives up after ConnectionSettings.CONNECTION_TIMEOUT ms.
        /// </summary>
        public void BeginConnect(IPEndPoint ipEndPoint, Action<bool> OnConnectedResult)
        {
            // The callback runs on a pool thread. EndConnect throws if the attempt failed or the
            // socket was closed, and that is reported as false.
            IAsyncResult result = socket.BeginConnect(ipEndPoint, asyncResult =>
            {
                bool connected;
                try
                {
                    socket.EndConnect(asyncResult);
                    connected = true;
                }
                catch (Exception e)
                {
                    Debug.Log("Connect failed: " + e.Message);
                    connected = false;
                }
                OnConnected(connected, OnConnectedResult);
            }, null);
            // Fires once, when the connect completes or after CONNECTION_TIMEOUT ms. On timeout it
            // closes the socket, which makes the pending connect end in the callback above with
            // false.
            ThreadPool.RegisterWaitForSingleObject(result.AsyncWaitHandle, (state, timedOut) =>
            {
                if (timedOut)
                {
                    socket.Close();
                }
            }, null, ConnectionSettings.CONNECTION_TIMEOUT, true);
        }

        /// <summary>
        /// Blocks the caller; only SocketException becomes a false result, and any other exception
        /// propagates.
        /// </summary>
        public void Connect(IPEndPoint ipEndPoint, Action<bool> OnConnectedResult)
        {
            bool connected;
            try
            {
                socket.Connect(ipEndPoint);
                connected = true;
            }
            catch (SocketException e)
            {
                Debug.Log("Connect failed: " + e.Message);
                connected = false;
            }
            OnConnected(connected, OnConnectedResult);
        }

        void OnConnected(bool connected, Action<bool> OnConnectedResult)
        {
            if (connected)
            {
                // Reading starts before the result is reported, so listeners told of the
                // connection find the receive loop already running.
                BeginReceive();
            }
            OnConnectedResult(connected);
        }

        public void Shutdown()
        {
            try
            {
                // Errors are swallowed so that shutting down an unconnected or closed socket is
                // harmless; Disconnect follows the same rule.
                socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
                // not connected, or already closed
            }
        }

        public void Disconnect(bool reuse = false)
        {
            try
            {
                socket.Disconnect(reuse);
            }
            catch (Exception)
            {
                // not connected, or already closed
            }
        }

        public void Close()
        {
            socket.Close();
        }

        public void BeginSend(byte[] byteArray, int startIndex, int endIndex)
        {
            try
            {
                // The length is endIndex - startIndex, so endIndex is exclusive; Connection's (0,
                // packetSize) sends packetSize bytes.
                socket.BeginSend(byteArray, startIndex, endIndex - startIndex, SocketFlags.None, asyncResult =>
                {
                    try
                    {
                        socket.EndSend(asyncResult);
                    }
                    catch (Exception e)
                    {
                        OnConnectionLost(e);
                    }
                }, null);
            }
            catch (Exception e)
            {
                OnConnectionLost(e);
            }
        }

        public void Send(byte[] byteArray, int startIndex, int endIndex)
        {
            try
            {
                // Blocks until the data is handed to the socket; a failure closes the connection
                // rather than reaching the caller.
                socket.Send(byteArray, startIndex, endIndex - startIndex, SocketFlags.None);
            }
            catch (Exception e)
            {
                OnConnectionLost(e);
            }
        }

        /// <summary>
        /// Reads after the bytes still waiting in the buffer, up to its capacity.
        /// </summary>
        void BeginReceive()
        {
            ByteBuffer readBuffer = readStateObject.ReadBuffer;
            try
            {
                // Worked example: capacity 4096 and limit 100 ask for at most 3996 bytes, written
                // into the array from index 100, after the bytes still waiting.
                socket.BeginReceive(readBuffer.array(), readBuffer.limit(), readBuffer.capacity() - readBuffer.limit(), SocketFlags.None, OnReceived, null);
            }
            catch (Exception e)
            {
                OnConnectionLost(e);
            }
        }

        void OnReceived(IAsyncResult asyncResult)
        {
            int received;
            try
            {
                received = socket.EndReceive(asyncResult);
            }
            catch (Exception e)
            {
                OnConnectionLost(e);
                return;
            }
            // Zero bytes means the peer closed its side, so this counts as a lost connection.
            if (received == 0)
            {
                OnConnectionLost(null);
                return;
            }

            ByteBuffer readBuffer = readStateObject.ReadBuffer;
            // The position stays where the handler last stopped, so unread bytes and new bytes
            // form one readable run.
            readBuffer.limit(readBuffer.limit() + received);
            try
            {
                // A new packet needs its whole 16-bit length before it is handled.
                if (readStateObject.ReadState == ReadState.Continue || readBuffer.remaining() >= 2)
                {
                    packetReceivedService.HandleReceivedPacket(readStateObject);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Could not read packet, closing the connection: " + e);
                OnConnectionLost(e);
                return;
            }
            // The next receive is issued only after handling returns, so at most one read is
            // outstanding and packets are handled in arrival order.
            BeginReceive();
        }

        void OnConnectionLost(Exception e)
        {
            Debug.Log("Connection lost" + (e == null ? "" : ": " + e.Message));
            // Closing makes Connected false, which is how the loss becomes visible to Connection.
            socket.Close();
        }
    }
}
