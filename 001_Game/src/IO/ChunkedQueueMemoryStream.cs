using System;
using System.Collections.Generic;
using System.IO;

namespace Game.IO
{
    /// <summary>
    /// A write stream kept in arrays lent by a pool, to be sent chunk by chunk: PopFirstChunk takes
    /// the written chunks out in order, PushFreeChunk keeps one array for the next writes, and
    /// UpdateSize then takes the popped bytes off Length.
    /// </summary>
    public class ChunkedQueueMemoryStream : Stream
    {
        private IArrayPool<byte> mPool;
        private List<byte[]> mChunks = new List<byte[]>();
        private byte[] mFreeChunk;
        private long mLength;
        private long mPosition;
        // bytes taken by PopFirstChunk that UpdateSize has not taken off Length yet
        private long mPopSize;
        // chunk that holds the last written position, and the stream position where it starts
        private int mIndex;
        private long mIndexStart;

        public ChunkedQueueMemoryStream(IArrayPool<byte> pool)
        {
            mPool = pool;
        }

        public IArrayPool<byte> pool { get { return mPool; } }

        public bool hasChunk { get { return mChunks.Count > 0; } }

        public bool hasFreeChunk { get { return mFreeChunk != null; } }

        public BuffChunk PopFirstChunk()
        {
            BuffChunk chunk;
            chunk.data = mChunks[0];
            chunk.offset = 0;
            chunk.size = (int)Math.Min(chunk.data.Length, mLength - mPopSize);
            mChunks.RemoveAt(0);
            mPopSize += chunk.size;
            mIndex = 0;
            mIndexStart = 0;
            return chunk;
        }

        public void PushFreeChunk(BuffChunk chunk)
        {
            mFreeChunk = chunk.data;
        }

        public void UpdateSize()
        {
            mLength -= mPopSize;
            mPosition = Math.Max(0, mPosition - mPopSize);
            mPopSize = 0;
        }

        /// <summary>
        /// Drops what was written. Without releaseChunks one array stays as the free chunk;
        /// the others go back to the pool.
        /// </summary>
        public void Clear(bool releaseChunks)
        {
            if (releaseChunks && mFreeChunk != null)
            {
                mPool.Push(mFreeChunk);
                mFreeChunk = null;
            }
            foreach (var chunk in mChunks)
            {
                if (!releaseChunks && mFreeChunk == null)
                {
                    mFreeChunk = chunk;
                }
                else
                {
                    mPool.Push(chunk);
                }
            }
            mChunks.Clear();
            mLength = 0;
            mPosition = 0;
            mPopSize = 0;
            mIndex = 0;
            mIndexStart = 0;
        }

        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return true; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { return mLength; } }

        public override long Position
        {
            get { return mPosition; }
            set { mPosition = value; }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                if (mPosition < mIndexStart)
                {
                    mIndex = 0;
                    mIndexStart = 0;
                }
                if (mIndex == mChunks.Count)
                {
                    if (mFreeChunk != null)
                    {
                        mChunks.Add(mFreeChunk);
                        mFreeChunk = null;
                    }
                    else
                    {
                        mChunks.Add(mPool.Pop());
                    }
                }
                byte[] chunk = mChunks[mIndex];
                long end = mIndexStart + chunk.Length;
                if (mPosition >= end)
                {
                    mIndexStart = end;
                    mIndex++;
                    continue;
                }
                int chunkOffset = (int)(mPosition - mIndexStart);
                int n = Math.Min(count, chunk.Length - chunkOffset);
                Buffer.BlockCopy(buffer, offset, chunk, chunkOffset, n);
                offset += n;
                count -= n;
                mPosition += n;
            }
            if (mPosition > mLength)
            {
                mLength = mPosition;
            }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    mPosition = offset;
                    break;
                case SeekOrigin.Current:
                    mPosition += offset;
                    break;
                default:
                    mPosition = mLength + offset;
                    break;
            }
            return mPosition;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Flush()
        {
        }
    }
}
