/*
 * Declares encrypt and decrypt operations that each take a ByteBuffer and return nothing.
 */
using BranoVex.Network.Buffer;

namespace BranoVex.Network.Crypto
{
    public interface StreamCryptor
    {
        void decrypt(ByteBuffer buf);
        void encrypt(ByteBuffer buf);
    }
}
