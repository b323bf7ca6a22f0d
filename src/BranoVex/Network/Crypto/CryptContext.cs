using BranoVex.Network.Buffer;

namespace BranoVex.Network.Crypto
{
    /// <summary>
    /// The connection's cipher. The cipher and its key exchange are not part of this code, so
    /// the bytes pass through unchanged.
    /// </summary>
    public class CryptContext : StreamCryptor
    {
        public void decrypt(ByteBuffer buf)
        {
        }

        public void encrypt(ByteBuffer buf)
        {
        }
    }
}
