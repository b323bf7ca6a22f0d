/*
 * Reads and writes fixed-size values over a backing array that starts at an offset. Each relative
 * get or put first claims its bytes through NextIndex or NextPutIndex, which check the limit and
 * advance the position. GetValue or PutValue then build or split the value one byte at a time in
 * the buffer's byte order. All indexes are relative to offset, so a slice addresses its part of
 * the shared array from 0. Floats and doubles travel as the raw bits of an int or a long.
 */
using System;

namespace BranoVex.Network.Buffer
{
    /// <summary>
    /// A byte array with a position and a limit, modelled on java.nio's ByteBuffer. Multi-byte
    /// values use the buffer's ByteOrder, big-endian unless changed. A slice shares the bytes of
    /// its parent.
    /// </summary>
    public class ByteBuffer : Buffer
    {
        /// <summary>
        /// The backing array. Slices share it, and array() hands it out whole, without regard to
        /// offset or position.
        /// </summary>
        readonly byte[] hb;
        /// <summary>
        /// Index in hb of this buffer's index 0; it is 0 for allocate and wrap, and non-zero only
        /// for slices.
        /// </summary>
        readonly int offset;
        /// <summary>
        /// Copied into each slice so that values read the same way through it.
        /// </summary>
        ByteOrder byteOrder = ByteOrder.BIG_ENDIAN;

        ByteBuffer(byte[] hb, int offset, int position, int limit, int capacity) : base(position, limit, capacity)
        {
            this.hb = hb;
            this.offset = offset;
        }

        /// <summary>
        /// Starts at position 0 with limit equal to capacity, so the whole array is ready to be
        /// written.
        /// </summary>
        public static ByteBuffer allocate(int capacity)
        {
            return new ByteBuffer(new byte[capacity], 0, 0, capacity, capacity);
        }

        /// <summary>
        /// Nothing is copied, so writes go into the caller's array; the whole array starts out
        /// readable.
        /// </summary>
        public static ByteBuffer wrap(byte[] array)
        {
            return new ByteBuffer(array, 0, 0, array.Length, array.Length);
        }

        /// <summary>
        /// A new buffer over the remaining bytes of this one: its position 0 is this position.
        /// </summary>
        public ByteBuffer slice()
        {
            // Worked example: position 2, limit 10 gives a slice at offset+2 with capacity and
            // limit 8, so its index 0 is this buffer's index 2.
            ByteBuffer sliced = new ByteBuffer(hb, offset + pos, 0, remaining(), remaining());
            sliced.byteOrder = byteOrder;
            return sliced;
        }

        /// <summary>
        /// Moves the unread bytes to the front and leaves them readable (compact, then flip).
        /// </summary>
        public void compactForReading()
        {
            int count = remaining();
            // Worked example: position 6, limit 10 moves the 4 unread bytes to indexes 0 to 3 and
            // leaves position 0, limit 4. Capacity is unchanged, so new bytes can be appended from
            // the limit.
            Array.Copy(hb, offset + pos, hb, offset, count);
            pos = 0;
            lim = count;
        }

        public byte[] array()
        {
            return hb;
        }

        public byte get()
        {
            // Advances the position by one; throws BufferUnderflowException if none remain.
            return hb[offset + NextIndex(1)];
        }

        public ByteBuffer get(byte[] dst)
        {
            // Fills dst completely or throws, and the position moves only when the copy goes
            // ahead.
            Array.Copy(hb, offset + NextIndex(dst.Length), dst, 0, dst.Length);
            return this;
        }

        public ByteBuffer put(byte value)
        {
            hb[offset + NextPutIndex(1)] = value;
            return this;
        }

        public ByteBuffer put(byte[] src)
        {
            Array.Copy(src, 0, hb, offset + NextPutIndex(src.Length), src.Length);
            return this;
        }

        public short getShort()
        {
            // The cast keeps the low 16 bits, so the bytes FF FF read as -1.
            return (short)GetValue(NextIndex(2), 2);
        }

        public short getShort(int index)
        {
            // Absolute read: the index is relative to offset, it is not checked against the limit,
            // and the position does not move.
            return (short)GetValue(index, 2);
        }

        public ByteBuffer putShort(short value)
        {
            PutValue(NextPutIndex(2), 2, value);
            return this;
        }

        public ByteBuffer putShort(int index, short value)
        {
            // Absolute write: the position stays put, which allows a field that was reserved
            // earlier to be filled in later.
            PutValue(index, 2, value);
            return this;
        }

        public int getInt()
        {
            return (int)GetValue(NextIndex(4), 4);
        }

        public ByteBuffer putInt(int value)
        {
            PutValue(NextPutIndex(4), 4, value);
            return this;
        }

        public long getLong()
        {
            return GetValue(NextIndex(8), 8);
        }

        public ByteBuffer putLong(long value)
        {
            PutValue(NextPutIndex(8), 8, value);
            return this;
        }

        public float getFloat()
        {
            // Reinterprets the four bytes as an IEEE single without any numeric conversion;
            // getDouble does the same with eight bytes.
            return BitConverter.Int32BitsToSingle(getInt());
        }

        public ByteBuffer putFloat(float value)
        {
            return putInt(BitConverter.SingleToInt32Bits(value));
        }

        public double getDouble()
        {
            return BitConverter.Int64BitsToDouble(getLong());
        }

        public ByteBuffer putDouble(double value)
        {
            return putLong(BitConverter.DoubleToInt64Bits(value));
        }

        public override string ToString()
        {
            return GetType().Name + "[pos=" + pos + " lim=" + lim + " cap=" + cap + "]";
        }

        int NextIndex(int count)
        {
            // The check comes before the position moves, so a failed read leaves the buffer as it
            // was.
            if (lim - pos < count)
            {
                throw new BufferUnderflowException();
            }
            int index = pos;
            pos += count;
            return index;
        }

        int NextPutIndex(int count)
        {
            // Same rule as NextIndex, with the overflow exception for writes.
            if (lim - pos < count)
            {
                throw new BufferOverflowException();
            }
            int index = pos;
            pos += count;
            return index;
        }

        long GetValue(int index, int size)
        {
            long value = 0;
            for (int i = 0; i < size; i++)
            {
                // Big-endian example, size 2, bytes 01 02: i=0 shifts by 8 and i=1 by 0, giving
                // 0x0102 = 258. Little-endian would give 0x0201.
                int shift = byteOrder == ByteOrder.BIG_ENDIAN ? (size - 1 - i) * 8 : i * 8;
                // The (long) cast of a byte is unsigned, so no sign is spread here; the sign
                // appears only when the caller narrows the result to short or int.
                value |= (long)hb[offset + index + i] << shift;
            }
            return value;
        }

        void PutValue(int index, int size, long value)
        {
            for (int i = 0; i < size; i++)
            {
                int shift = byteOrder == ByteOrder.BIG_ENDIAN ? (size - 1 - i) * 8 : i * 8;
                // The byte cast keeps the low 8 bits of each shifted value; putShort(258)
                // big-endian writes 01 and then 02.
                hb[offset + index + i] = (byte)(value >> shift);
            }
        }
    }

    /// <summary>
    /// A relative get asked for more bytes than remain before the limit.
    /// </summary>
    public class BufferUnderflowException : Exception
    {
    }

    /// <summary>
    /// A relative put had no room left before the limit.
    /// </summary>
    public class BufferOverflowException : Exception
    {
    }
}
