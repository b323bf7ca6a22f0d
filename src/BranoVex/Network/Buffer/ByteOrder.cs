/*
 * Names the two byte orders, BIG_ENDIAN first with value 0.
 */
namespace BranoVex.Network.Buffer
{
    public enum ByteOrder
    {
        BIG_ENDIAN,
        LITTLE_ENDIAN
    }
}
