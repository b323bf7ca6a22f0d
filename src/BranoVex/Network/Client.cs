/*
 * Groups shared network definitions: enums for a client's store, its device, why a connection
 * closed and how far a read has got, fixed buffer and timeout numbers, and IProtocol, which reads
 * and writes packet ids and typed values on a ByteBuffer.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using System;

namespace BranoVex.Network
{
    /// <summary>
    /// Values follow declaration order, so APPLE_STORE is 0, FLASH is 5 and RESERVED_3 is 6;
    /// reordering shifts every later number, up to RESERVED_20 at 23.
    /// </summary>
    public enum ClientSource
    {
        APPLE_STORE,
        GOOGLE_PLAY,
        SAMSUNG_STORE,
        AMAZON,
        MICROMAX,
        FLASH,
        RESERVED_3,
        RESERVED_4,
        RESERVED_5,
        RESERVED_6,
        RESERVED_7,
        RESERVED_8,
        RESERVED_9,
        RESERVED_10,
        RESERVED_11,
        RESERVED_12,
        RESERVED_13,
        RESERVED_14,
        RESERVED_15,
        RESERVED_16,
        RESERVED_17,
        RESERVED_18,
        RESERVED_19,
        RESERVED_20,
    }

    /// <summary>
    /// NOT_AUTHED is 0 and BAN, the last, is 8.
    /// </summary>
    public enum ConnectionCloseReason
    {
        NOT_AUTHED,
        END_OF_HANDLING,
        ERROR,
        ENCRIPTION_ERROR,
        SOMEBODY_LOGGED_IN_ON_ACC,
        SERVER_RESTART,
        INCOMPATIBLE,
        KICK,
        BAN
    }

    public static class ConnectionSettings
    {
        /// <summary>
        /// 32768 equals 32 * 1024.
        /// </summary>
        public const int BUFFER_SIZE = 32768;
        public const int CONNECTION_TIMEOUT = 5000;
    }

    /// <summary>
    /// STANDALONE is 2, and RESERVED_1 through RESERVED_10 take values 3 to 12.
    /// </summary>
    public enum DeviceType
    {
        ANDROID,
        IOS,
        STANDALONE,
        RESERVED_1,
        RESERVED_2,
        RESERVED_3,
        RESERVED_4,
        RESERVED_5,
        RESERVED_6,
        RESERVED_7,
        RESERVED_8,
        RESERVED_9,
        RESERVED_10,
    }

    /// <summary>
    /// Each Read method has a matching Write method except ReadEnum, which turns the value read
    /// into an enum of the given Type; WriteByte and WriteShort take an int.
    /// </summary>
    public interface IProtocol
    {
        int ReadPacketId(ByteBuffer buf);
        void WritePacketId(ByteBuffer buf, int value);

        int GetPacketIdLenght();

        bool ReadBool(ByteBuffer buf);
        void WriteBool(ByteBuffer buf, bool value);

        byte ReadByte(ByteBuffer buf);
        void WriteByte(ByteBuffer buf, int value);

        short ReadShort(ByteBuffer buf);
        void WriteShort(ByteBuffer buf, int value);

        int ReadInt(ByteBuffer buf);
        void WriteInt(ByteBuffer buf, int value);

        long ReadLong(ByteBuffer buf);
        void WriteLong(ByteBuffer buf, long value);

        float ReadFloat(ByteBuffer buf);
        void WriteFloat(ByteBuffer buf, float value);

        double ReadDouble(ByteBuffer buf);
        void WriteDouble(ByteBuffer buf, double value);

        string ReadString(ByteBuffer buf);
        void WriteString(ByteBuffer buf, string value);

        byte[] ReadBytes(ByteBuffer buf);
        void WriteBytes(ByteBuffer buf, byte[] value);

        Enum ReadEnum(ByteBuffer buf, Type enumType);
    }

    public enum ReadState
    {
        Start,
        Continue
    }
}
