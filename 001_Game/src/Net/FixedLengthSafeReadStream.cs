using System;
using System.IO;

namespace Game.Net
{
    /// <summary>
    /// Reads the received bytes of a SocketHandler, at most a fixed number of them, so a message
    /// can never read into the next one.
    /// </summary>
    public class FixedLengthSafeReadStream : Stream
    {
        private SocketHandler mSocket;
        private int mLength;
        private int mRemain;

        public FixedLengthSafeReadStream(SocketHandler socket)
        {
            mSocket = socket;
        }

        public void SetFixedLength(int length)
        {
            mLength = length;
            mRemain = length;
        }

        /// <summary>
        /// True once all the fixed length has been read.
        /// </summary>
        public bool FoundEnd { get { return mRemain <= 0; } }

        /// <summary>
        /// Skips what is left of the fixed length.
        /// </summary>
        public void ReadToEnd()
        {
            mRemain -= mSocket.Skip(mRemain);
        }

        public override bool CanRead { get { return true; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return false; } }
        public override long Length { get { return mLength; } }

        public override long Position
        {
            get { return mLength - mRemain; }
            set { throw new NotSupportedException(); }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            int n = mSocket.ReadBuffer(buffer, offset, Math.Min(count, mRemain));
            mRemain -= n;
            return n;
        }

        public override int ReadByte()
        {
            if (mRemain <= 0)
            {
                return -1;
            }
            int b = mSocket.ReadByteFromBuffer();
            if (b >= 0)
            {
                mRemain--;
            }
            return b;
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }
    }
}
