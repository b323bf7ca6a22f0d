/*
 * Encodes and decodes packet fields on a ByteBuffer, with every member virtual so a subclass can
 * change a single encoding. Numeric fields map straight onto the buffer's getters and putters, so
 * they share its byte order and its underflow and overflow exceptions. Strings and byte arrays go
 * through ReadBytes and WriteBytes as a length-prefixed run. APacketFactory builds one for the
 * whole connection, so reading and writing agree.
 */
using System;
using System.Reflection;
using System.Text;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace BranoVex.Network
{
    /// <summary>
    /// The wire encoding of packet fields, in the buffer's byte order (big-endian): bool and byte
    /// take one byte, strings and byte arrays a 16-bit byte count and then the bytes (UTF-8 for
    /// strings), enums one byte holding the member's ordinal. The packet id takes 1, 2 or 4 bytes
    /// after the PacketIdType.
    /// </summary>
    public class Protocol : IProtocol
    {
        /// <summary>
        /// Fixed at construction; it sets the width that ReadPacketId, WritePacketId and
        /// GetPacketIdLenght use.
        /// </summary>
        readonly PacketIdType packetIdType;

        public Protocol(PacketIdType packetIdType)
        {
            this.packetIdType = packetIdType;
        }

        public virtual int ReadPacketId(ByteBuffer buf)
        {
            switch (packetIdType)
            {
                case PacketIdType.BYTE:
                    // The unsigned byte gives ids 0 to 255.
                    return buf.get();
                case PacketIdType.SHORT:
                    // Read as a signed 16-bit value, so ids from 32768 come back negative.
                    return buf.getShort();
                default:
                    // Any PacketIdType other than BYTE or SHORT uses four bytes.
                    return buf.getInt();
            }
        }

        public virtual void WritePacketId(ByteBuffer buf, int value)
        {
            switch (packetIdType)
            {
                case PacketIdType.BYTE:
                    buf.put((byte)value);
                    break;
                case PacketIdType.SHORT:
                    // Keeps the low 16 bits; an id of 1068 fits and reads back unchanged.
                    buf.putShort((short)value);
                    break;
                default:
                    buf.putInt(value);
                    break;
            }
        }

        /// <summary>
        /// Must match the bytes that ReadPacketId and WritePacketId consume for the same
        /// PacketIdType.
        /// </summary>
        public virtual int GetPacketIdLenght()
        {
            switch (packetIdType)
            {
                case PacketIdType.BYTE:
                    return 1;
                case PacketIdType.SHORT:
                    return 2;
                default:
                    return 4;
            }
        }

        public virtual bool ReadBool(ByteBuffer buf)
        {
            // Any non-zero byte reads as true; WriteBool writes only 0 or 1.
            return buf.get() != 0;
        }

        public virtual void WriteBool(ByteBuffer buf, bool value)
        {
            buf.put((byte)(value ? 1 : 0));
        }

        public virtual byte ReadByte(ByteBuffer buf)
        {
            return buf.get();
        }

        public virtual void WriteByte(ByteBuffer buf, int value)
        {
            // Keeps only the low 8 bits of value.
            buf.put((byte)value);
        }

        public virtual short ReadShort(ByteBuffer buf)
        {
            return buf.getShort();
        }

        public virtual void WriteShort(ByteBuffer buf, int value)
        {
            buf.putShort((short)value);
        }

        public virtual int ReadInt(ByteBuffer buf)
        {
            return buf.getInt();
        }

        public virtual void WriteInt(ByteBuffer buf, int value)
        {
            buf.putInt(value);
        }

        public virtual long ReadLong(ByteBuffer buf)
        {
            return buf.getLong();
        }

        public virtual void WriteLong(ByteBuffer buf, long value)
        {
            buf.putLong(value);
        }

        public virtual float ReadFloat(ByteBuffer buf)
        {
            return buf.getFloat();
        }

        public virtual void WriteFloat(ByteBuffer buf, float value)
        {
            buf.putFloat(value);
        }

        public virtual double ReadDouble(ByteBuffer buf)
        {
            return buf.getDouble();
        }

        public virtual void WriteDouble(ByteBuffer buf, double value)
        {
            buf.putDouble(value);
        }

        public virtual string ReadString(ByteBuffer buf)
        {
            return Encoding.UTF8.GetString(ReadBytes(buf));
        }

        /// <summary>
        /// A null string goes out as an empty one.
        /// </summary>
        public virtual void WriteString(ByteBuffer buf, string value)
        {
            // Example: "hi" is written as 00 02 68 69, the count first and then the UTF-8 bytes.
            WriteBytes(buf, Encoding.UTF8.GetBytes(value ?? string.Empty));
        }

        public virtual byte[] ReadBytes(ByteBuffer buf)
        {
            // The count is read as signed, so a prefix of 0x8000 or above comes back negative and
            // allocating the array throws.
            byte[] bytes = new byte[buf.getShort()];
            // If fewer bytes than the count remain, this throws BufferUnderflowException; the two
            // count bytes have already been consumed.
            buf.get(bytes);
            return bytes;
        }

        public virtual void WriteBytes(ByteBuffer buf, byte[] value)
        {
            // Only the low 16 bits of the length are written, ahead of the bytes themselves.
            buf.putShort((short)value.Length);
            buf.put(value);
        }

        /// <summary>
        /// The byte is the member's position in the declaration, not its value: EnumGameState's
        /// OFFLINE, LOBBY and TABLE (100, 1000, 10000) travel as 0, 1 and 2.
        /// </summary>
        public virtual Enum ReadEnum(ByteBuffer buf, Type enumType)
        {
            FieldInfo[] members = enumType.GetFields(BindingFlags.Public | BindingFlags.Static);
            // The byte is read unsigned (0 to 255); a value at or past the member count throws
            // IndexOutOfRangeException.
            return (Enum)members[buf.get()].GetValue(null);
        }
    }
}
