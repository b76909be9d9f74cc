/*
 * Reads values one after another from a byte array at a moving offset, using BitConverter's byte
 * order. Each Read first checks that the value fits in the bytes that remain. If it does not, Read
 * returns false and leaves both the buffer and the offset unchanged. Otherwise it fills the buffer
 * and advances offset by the number of bytes consumed.
 */
using System;

namespace Shared.Binary
{
    public class Binary
    {
        byte[] m_stream;

        public int offset
        {
            get;
            set;
        }

        public Binary(byte[] stream, int offset = 0)
        {
            m_stream = stream;
            this.offset = offset;
        }

        public bool Read(ref byte buffer)
        {
            if (offset + sizeof(byte) > m_stream.Length)
                return false;

            buffer = m_stream[offset];
            offset += sizeof(byte);
            return true;
        }

        public bool Read(ref Int32 buffer)
        {
            if (offset + sizeof(Int32) > m_stream.Length)
                return false;

            buffer = BitConverter.ToInt32(m_stream, offset);
            offset += sizeof(Int32);
            return true;
        }

        public bool Read(ref Int16 buffer)
        {
            if (offset + sizeof(Int16) > m_stream.Length)
                return false;

            buffer = BitConverter.ToInt16(m_stream, offset);
            offset += sizeof(Int16);
            return true;
        }

        /// <summary>
        /// Reads exactly buffer.Length bytes, so the caller sizes the array beforehand; a
        /// zero-length array succeeds and leaves offset where it was.
        /// </summary>
        public bool Read(ref byte[] buffer)
        {
            if (offset + buffer.Length > m_stream.Length)
                return false;

            Buffer.BlockCopy(m_stream, offset, buffer, 0, buffer.Length);
            offset += buffer.Length;
            return true;
        }

        public bool Read(ref Int16[] buffer)
        {
            // The size of the whole array is checked up front, so the per-element reads below
            // always fit. Example: offset 10 and 3 elements need 16 bytes or more in the stream.
            if (offset + buffer.Length * sizeof(Int16) > m_stream.Length)
                return false;

            for (int i = 0; i < buffer.Length; i++)
            {
                if (!Read(ref buffer[i]))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
