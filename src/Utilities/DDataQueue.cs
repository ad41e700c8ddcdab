using System;
using System.Collections.Generic;

namespace Rennonor.Utilities
{
    /// <summary>
    /// First-in first-out queue of bytes.
    /// </summary>
    public class DDataQueue
    {
        private List<byte> _data = new List<byte>();

        public int Length
        {
            get { return _data.Count; }
        }

        public void Enqueue(byte[] buffer, int offset, int size)
        {
            _data.AddRange(new ArraySegment<byte>(buffer, offset, size));
        }

        /// <summary>
        /// Copies at most size bytes into buffer and returns how many were copied, 0 when empty.
        /// </summary>
        public int Dequeue(byte[] buffer, int offset, int size)
        {
            int count = Math.Min(size, _data.Count);
            _data.CopyTo(0, buffer, offset, count);
            _data.RemoveRange(0, count);
            return count;
        }

        public void Clear()
        {
            _data.Clear();
        }
    }
}
