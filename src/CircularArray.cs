/*
 * A fixed-size ring buffer queue of references: Add writes at the tail and Pop reads from the
 * head, both wrapping by modulo, and each throws its own exception type when the buffer is full or
 * empty.
 */
using System;

namespace UlsGump
{
    class CircularArray<T> where T : class
    {
        T[] m_array;
        int m_head;
        int m_tail;

        internal CircularArray(int size)
        {
            m_array = new T[size];
        }

        internal bool IsFull
        {
            // One slot always stays empty so that full and empty can be told apart; with size 4,
            // at most 3 items fit.
            get { return (m_tail + 1) % m_array.Length == m_head; }
        }

        internal bool IsEmpty
        {
            get { return m_tail == m_head; }
        }

        internal void Add(T item)
        {
            if (IsFull) {
                throw new CircularArrayFullException();
            }
            m_array[m_tail] = item;
            m_tail = (m_tail + 1) % m_array.Length;
        }

        internal T Pop()
        {
            if (IsEmpty) {
                throw new CircularArrayEmptyException();
            }
            T result = m_array[m_head];
            m_array[m_head] = default(T);
            m_head = (m_head + 1) % m_array.Length;
            return result;
        }
    }

    class CircularArrayFullException : Exception
    {
    }

    class CircularArrayEmptyException : Exception
    {
    }
}
