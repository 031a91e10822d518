/*
 * Wraps an array with a used length, Size, and a position, Index, each checked against the other
 * or against the array when it is set.
 */
using System;

namespace UlsGump
{
    class PartialBuffer<T>
    {
        private T[] m_buffer;
        private int m_size;
        private int m_index;

        public PartialBuffer(T[] buffer)
        {
            m_buffer = buffer;
        }

        public int Index
        {
            get
            {
                return m_index;
            }
            set
            {
                // Index must not be negative and must stay below Size once Size is positive: with
                // Size 4, setting Index to 4 throws, while with Size 0 any non-negative Index is
                // accepted.
                if( (value < 0) || ((Size > 0) && (value >= Size)) )
                    throw new ArgumentException();

                m_index = value;
            }
        }
        public int Size
        {
            get
            {
                return m_size;
            }
            set
            {
                // Size is checked against the array's length only at the moment it is set.
                if( (value < 0) || (value > m_buffer.Length) )
                    throw new ArgumentException();
                m_size = value;
            }
        }


        public T[] BaseBuffer
        {
            get
            {
                return m_buffer;
            }
            set
            {
                m_buffer = value;
            }
        }
    }
}
