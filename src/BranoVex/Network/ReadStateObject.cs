/*
 * Holds one connection's 32768-byte read buffer, empty at start through limit 0, plus the framing
 * state and the body length awaited.
 */
using BranoVex.Network.Buffer;

namespace BranoVex.Network
{
    public class ReadStateObject
    {
        public readonly ByteBuffer ReadBuffer;

        public ReadState ReadState;
        public int ReadingPacketSize;

        private const int DEFAULT_LIMIT = 0;

        public ReadStateObject()
        {
            ReadState = ReadState.Start;
            ReadBuffer = ByteBuffer.allocate(32768);
            ReadBuffer.limit(0);
        }
    }
}
