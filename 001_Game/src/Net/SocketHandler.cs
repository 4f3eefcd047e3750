using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Game.IO;

namespace Game.Net
{
    /// <summary>
    /// An IChannel over one TCP socket. A thread of its own receives: each read is handed to the
    /// channel sink's OnRecive, which takes the bytes out through the reader, ReadInCatch or the
    /// fixed-length safe reader. Send runs the handle at once into a send buffer, and Flush writes
    /// that buffer to the socket. A socket error or the peer's close raises ChannelError and closes
    /// the channel; closing raises ChannelDispose once.
    /// </summary>
    public class SocketHandler : IChannel
    {
        public static IArrayPool<byte> BufferPool = Game.IO.BufferPool.BufferPool_4096;

        private const int ReciveBufferSize = 8192;

        public event EventChannelError ChannelError;
        public event EventChannelDispose ChannelDispose;

        private Socket mSocket;
        private IChannelSink mChannelSink;
        private volatile bool mConnected;
        private volatile bool mClosed;
        private volatile bool mShutdownReciv;
        private object mCloseLock = new object();

        private byte[] mReciveBuffer = new byte[ReciveBufferSize];
        private int mReadPos;
        private int mDataEnd;
        private FixedLengthSafeReadStream mReadStream;
        private BinaryReader mReader;
        public FixedLengthSafeReadStream mFixedLengthSafeReadStream;
        public BinaryReader mSafeReader;

        private object mSendLock = new object();
        private MemoryStream mSendStream = new MemoryStream();
        private BinaryWriter mSendWriter;

        private string mRemoteIP = string.Empty;
        private int mRemotePort;
        private string mLocalIP = string.Empty;
        private int mLocalPort;

        public object data { get; set; }

        /// <summary>
        /// A channel that Connect will open.
        /// </summary>
        public SocketHandler(IChannelSink sink)
        {
            mChannelSink = sink;
            mReadStream = new FixedLengthSafeReadStream(this);
            mReader = new BinaryReader(mReadStream);
            mFixedLengthSafeReadStream = new FixedLengthSafeReadStream(this);
            mSafeReader = new BinaryReader(mFixedLengthSafeReadStream);
            mSendWriter = new BinaryWriter(mSendStream);
        }

        /// <summary>
        /// A channel over an accepted socket; Start begins receiving.
        /// </summary>
        public SocketHandler(Socket socket, IChannelSink sink)
            : this(sink)
        {
            mSocket = socket;
            mSocket.NoDelay = true;
            SetEndPoints();
            mConnected = true;
        }

        public IChannelSink channelSink { get { return mChannelSink; } }

        public bool hasSendData
        {
            get
            {
                lock (mSendLock)
                {
                    return mSendStream.Length > 0;
                }
            }
        }

        public bool IsConnected { get { return mConnected && !mClosed; } }
        public bool IsClosed { get { return mClosed; } }

        public string remoteIP { get { return mRemoteIP; } }
        public int remotePort { get { return mRemotePort; } }
        public string localIP { get { return mLocalIP; } }
        public int localPort { get { return mLocalPort; } }

        /// <summary>
        /// Bytes of the last read that nobody has taken yet.
        /// </summary>
        public int dataCount { get { return mDataEnd - mReadPos; } }

        public static explicit operator BinaryReader(SocketHandler sock)
        {
            return sock.mReader;
        }

        /// <summary>
        /// Limits mSafeReader to the next length bytes.
        /// </summary>
        public void FixedSafeReaderLength(int length)
        {
            mFixedLengthSafeReadStream.SetFixedLength(length);
        }

        /// <summary>
        /// Moves at most max of the received bytes into dst and returns how many.
        /// </summary>
        public int ReadInCatch(Stream dst, int max)
        {
            int n = Math.Min(dataCount, max);
            dst.Write(mReciveBuffer, mReadPos, n);
            mReadPos += n;
            return n;
        }

        internal int ReadBuffer(byte[] buffer, int offset, int count)
        {
            int n = Math.Min(dataCount, count);
            Buffer.BlockCopy(mReciveBuffer, mReadPos, buffer, offset, n);
            mReadPos += n;
            return n;
        }

        internal int ReadByteFromBuffer()
        {
            if (mReadPos >= mDataEnd)
            {
                return -1;
            }
            return mReciveBuffer[mReadPos++];
        }

        internal int Skip(int count)
        {
            int n = Math.Min(dataCount, count);
            mReadPos += n;
            return n;
        }

        /// <summary>
        /// Connects on a thread of its own, which then goes on receiving.
        /// </summary>
        public void Connect(string host, int port)
        {
            mRemoteIP = host;
            mRemotePort = port;
            var thread = new Thread(() =>
            {
                try
                {
                    IPAddress address;
                    if (!IPAddress.TryParse(host, out address))
                    {
                        address = Dns.GetHostAddresses(host)[0];
                    }
                    var socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                    socket.NoDelay = true;
                    lock (mCloseLock)
                    {
                        if (mClosed)
                        {
                            socket.Close();
                            return;
                        }
                        mSocket = socket;
                    }
                    socket.Connect(address, port);
                    SetEndPoints();
                    mConnected = true;
                }
                catch (Exception e)
                {
                    OnError(e);
                    return;
                }
                ReciveLoop();
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public void Start()
        {
            var thread = new Thread(ReciveLoop);
            thread.IsBackground = true;
            thread.Start();
        }

        private void SetEndPoints()
        {
            var remote = mSocket.RemoteEndPoint as IPEndPoint;
            mRemoteIP = remote.Address.ToString();
            mRemotePort = remote.Port;
            var local = mSocket.LocalEndPoint as IPEndPoint;
            mLocalIP = local.Address.ToString();
            mLocalPort = local.Port;
        }

        private void ReciveLoop()
        {
            try
            {
                while (!mClosed)
                {
                    int n = mSocket.Receive(mReciveBuffer, 0, mReciveBuffer.Length, SocketFlags.None);
                    if (n <= 0)
                    {
                        break;
                    }
                    if (mShutdownReciv)
                    {
                        continue;
                    }
                    mReadPos = 0;
                    mDataEnd = n;
                    mReadStream.SetFixedLength(n);
                    mChannelSink.OnRecive(this);
                }
            }
            catch (Exception e)
            {
                OnError(e);
                return;
            }
            Close(true);
        }

        private void OnError(Exception e)
        {
            if (mClosed)
            {
                return;
            }
            if (ChannelError != null)
            {
                ChannelError(this, e);
            }
            Close(true);
        }

        public void Send(SendHandle _SendHandle)
        {
            lock (mSendLock)
            {
                _SendHandle(mClosed ? null : mSendWriter);
            }
        }

        public void Flush()
        {
            lock (mSendLock)
            {
                if (mSendStream.Length == 0)
                {
                    return;
                }
                try
                {
                    if (!mClosed)
                    {
                        int sent = 0;
                        int length = (int)mSendStream.Length;
                        byte[] buffer = mSendStream.GetBuffer();
                        while (sent < length)
                        {
                            sent += mSocket.Send(buffer, sent, length - sent, SocketFlags.None);
                        }
                    }
                }
                catch (Exception e)
                {
                    OnError(e);
                }
                finally
                {
                    mSendStream.SetLength(0);
                }
            }
        }

        public void Close()
        {
            Close(false);
        }

        private void Close(bool remotingDispose)
        {
            lock (mCloseLock)
            {
                if (mClosed)
                {
                    return;
                }
                mClosed = true;
            }
            if (mSocket != null)
            {
                try
                {
                    if (mConnected)
                    {
                        mSocket.Shutdown(SocketShutdown.Both);
                    }
                }
                catch (Exception)
                {
                }
                try
                {
                    mSocket.Close();
                }
                catch (Exception)
                {
                }
            }
            mConnected = false;
            if (ChannelDispose != null)
            {
                ChannelDispose(this, remotingDispose);
            }
        }

        /// <summary>
        /// Received bytes are dropped from now on; sending goes on.
        /// </summary>
        public void ShutdownReciv()
        {
            mShutdownReciv = true;
        }
    }
}
