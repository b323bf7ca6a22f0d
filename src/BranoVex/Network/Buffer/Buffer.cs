namespace BranoVex.Network.Buffer
{
    /// <summary>
    /// Position, limit and capacity of a buffer, as in java.nio: the readable or writable bytes
    /// run from position up to limit.
    /// </summary>
    public abstract class Buffer
    {
        protected int pos;
        protected int lim;
        protected readonly int cap;

        protected Buffer(int position, int limit, int capacity)
        {
            cap = capacity;
            lim = limit;
            pos = position;
        }

        public int Position
        {
            get { return pos; }
        }

        public Buffer position(int newPosition)
        {
            pos = newPosition;
            return this;
        }

        public int limit()
        {
            return lim;
        }

        public Buffer limit(int newLimit)
        {
            lim = newLimit;
            if (pos > lim)
            {
                pos = lim;
            }
            return this;
        }

        public int capacity()
        {
            return cap;
        }

        public int remaining()
        {
            return lim - pos;
        }

        public bool hasRemaining()
        {
            return pos < lim;
        }

        public Buffer clear()
        {
            pos = 0;
            lim = cap;
            return this;
        }

        /// <summary>
        /// Makes what was written readable: the limit goes to the position, the position to 0.
        /// </summary>
        public Buffer flip()
        {
            lim = pos;
            pos = 0;
            return this;
        }
    }
}
