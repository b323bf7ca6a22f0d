/*
 * Abstracts a socket with connect, shutdown, disconnect, close and send calls; each connect
 * variant reports its outcome through an Action<bool>, and each send takes an array with a start
 * and an end index.
 */
using System;
using System.Net;

namespace BranoVex.Network
{
    public interface Socket
    {
        bool Connected { get; }

        void BeginConnect(IPEndPoint ipEndPoint, Action<bool> OnConnectedResult);
        void Connect(IPEndPoint ipEndPoint, Action<bool> OnConnectedResult);

        void Shutdown();
        void Disconnect(bool reuse = false);
        void Close();

        void BeginSend(byte[] byteArray, int startIndex, int endIndex);
        void Send(byte[] byteArray, int startIndex, int endIndex);
    }
}
