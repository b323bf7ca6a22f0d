/*
 * Hands out a Socket instance through GetSocket.
 */
namespace BranoVex.Network
{
    public interface SocketProvider
    {
        Socket GetSocket();
    }
}
