using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Game.Net.Tcp
{
    /// <summary>
    /// Listens on one address and port from the constructor on; a thread accepts and makes a
    /// SocketHandler with a new sink for each connection. AcceptChannel is raised before the
    /// channel starts receiving. Disposed channels are dropped from the list by
    /// UpdateRemoveChannels.
    /// </summary>
    public class TcpServerChannel
    {
        public event Action<IChannel> AcceptChannel;
        public event EventChannelError ChannelError;
        public event EventChannelDispose ChannelDispose;

        private Socket mListener;
        private Func<IChannelSink> mCreateSink;
        private List<SocketHandler> mChannels = new List<SocketHandler>();
        private List<SocketHandler> mRemoveChannels = new List<SocketHandler>();
        private volatile bool mListening;

        public TcpServerChannel(IPAddress address, int port, Func<IChannelSink> createSink, bool exclusiveAddressUse)
        {
            mCreateSink = createSink;
            mListener = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            if (address.AddressFamily == AddressFamily.InterNetworkV6)
            {
                // beside the IPv4 listener on the same port (Linux makes IPv6 sockets dual-stack)
                mListener.SetSocketOption(SocketOptionLevel.IPv6, SocketOptionName.IPv6Only, true);
            }
            try
            {
                mListener.ExclusiveAddressUse = exclusiveAddressUse;
            }
            catch (Exception e)
            {
                // not supported everywhere (Mono on Linux)
                MyLog.LogWarning("TcpServerChannel {0}:{1} ExclusiveAddressUse not set:{2}", address, port, e.Message);
            }
            mListener.Bind(new IPEndPoint(address, port));
            mListener.Listen(100);
            mListening = true;
            var thread = new Thread(AcceptLoop);
            thread.IsBackground = true;
            thread.Start();
        }

        private void AcceptLoop()
        {
            while (mListening)
            {
                Socket socket;
                try
                {
                    socket = mListener.Accept();
                }
                catch (Exception e)
                {
                    if (mListening && ChannelError != null)
                    {
                        ChannelError(null, e);
                    }
                    continue;
                }
                try
                {
                    var channel = new SocketHandler(socket, mCreateSink());
                    channel.ChannelError += OnChannelError;
                    channel.ChannelDispose += OnChannelDispose;
                    lock (mChannels)
                    {
                        mChannels.Add(channel);
                    }
                    if (AcceptChannel != null)
                    {
                        AcceptChannel(channel);
                    }
                    channel.Start();
                }
                catch (Exception e)
                {
                    socket.Close();
                    if (ChannelError != null)
                    {
                        ChannelError(null, e);
                    }
                }
            }
        }

        private void OnChannelError(IChannel channel, Exception e)
        {
            if (ChannelError != null)
            {
                ChannelError(channel, e);
            }
        }

        private void OnChannelDispose(IChannel channel, bool remotingDispose)
        {
            lock (mRemoveChannels)
            {
                mRemoveChannels.Add((SocketHandler)channel);
            }
            if (ChannelDispose != null)
            {
                ChannelDispose(channel, remotingDispose);
            }
        }

        /// <summary>
        /// Drops the channels closed since the last call.
        /// </summary>
        public void UpdateRemoveChannels()
        {
            lock (mRemoveChannels)
            {
                if (mRemoveChannels.Count == 0)
                {
                    return;
                }
                lock (mChannels)
                {
                    foreach (var channel in mRemoveChannels)
                    {
                        mChannels.Remove(channel);
                    }
                }
                mRemoveChannels.Clear();
            }
        }

        public void StopListening()
        {
            if (!mListening)
            {
                return;
            }
            mListening = false;
            mListener.Close();
        }

        /// <summary>
        /// Stops listening and closes every channel.
        /// </summary>
        public void Stop()
        {
            StopListening();
            SocketHandler[] channels;
            lock (mChannels)
            {
                channels = mChannels.ToArray();
            }
            foreach (var channel in channels)
            {
                channel.Close();
            }
            UpdateRemoveChannels();
        }
    }
}
