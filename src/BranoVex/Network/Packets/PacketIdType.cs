/*
 * Lists BYTE, SHORT and INT as packet id kinds, valued 0 to 2.
 */
namespace BranoVex.Network.Packets
{
    public enum PacketIdType
    {
        BYTE,
        SHORT,
        INT
    }
}
