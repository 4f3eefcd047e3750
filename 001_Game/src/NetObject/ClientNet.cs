using Game.Messages;
using Game.Net;

namespace Game.NetObject
{
    /// <summary>
    /// The client end of a connection: Connect opens a SocketHandler to the server, and messages
    /// it receives go to ReciveMessage for Update to process. OnConnected runs in the first Update
    /// after the link is up. When the link is down, Update connects again each reconnect interval
    /// (0 turns that off) and UpdateReConnect connects again at once. Each new connection starts
    /// the Net queue from 0, like the server's new sink; queues set as Next keep their messages.
    /// </summary>
    public class ClientNet : NetChannelSink
    {
        public string name;

        private SocketHandler mChannel;
        private string mIP;
        private int mPort;
        private int mReConnectInterval;
        private int mLastConnectTime;
        private bool mHasNotifyConnected;

        public ClientNet(IArrayPool<byte> send_pool, string _name)
            : base(send_pool)
        {
            name = _name;
        }

        public override IChannel channel { get { return mChannel; } }

        public void SetReConnectInterval(int interval)
        {
            mReConnectInterval = interval;
        }

        public void Connect(string ip, int port)
        {
            mIP = ip;
            mPort = port;
            ReConnect();
        }

        /// <summary>
        /// Connects again at once if the link is down and Connect has been called before.
        /// </summary>
        public void UpdateReConnect()
        {
            if (mIP != null && (mChannel == null || mChannel.IsClosed))
            {
                ReConnect();
            }
        }

        private void ReConnect()
        {
            if (mChannel != null)
            {
                Close();
            }
            hasClosed = false;
            hasShutdownReciv = false;
            waiteTimeToClose = -1;
            mHasNotifyConnected = false;
            mLastReciveMessageTime = TimeMgr.singleton.second;
            mLastConnectTime = TimeMgr.singleton.second;
            MyLog.Log("{0} connect {1}:{2}", name, mIP, mPort);
            SocketHandler sock = null;
            sock = new SocketHandler(new ChannelSink(delegate(IChannel ch, IMessage msg)
            {
                if (ch == mChannel)
                {
                    ReciveMessage(msg);
                }
                else
                {
                    MessageAlloc.DestroyMessage(msg);
                }
            }));
            mChannel = sock;
            sock.Connect(mIP, mPort);
        }

        protected virtual void OnConnected()
        {
            MyLog.Log("{0} connected {1}:{2}", name, mIP, mPort);
        }

        public override void Update(TimeInfo t)
        {
            if (mChannel != null && mChannel.IsConnected && !mHasNotifyConnected)
            {
                mHasNotifyConnected = true;
                OnConnected();
            }
            base.Update(t);
            if (mReConnectInterval > 0 && t.second >= mLastConnectTime + mReConnectInterval)
            {
                UpdateReConnect();
            }
        }
    }
}
