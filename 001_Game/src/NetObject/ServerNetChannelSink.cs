/*
 * Server-side sink over an accepted channel. Each message sent on its queue asks the owning
 * BaseServerObject to add the sink to the server's process list, and FastUpdate sends pending data
 * at once instead of waiting for Update. Channel errors are subscribed to but do nothing unless
 * OnChannelError is overridden.
 */
using System;
using Game.Net;
using Game.Messages;

namespace Game.NetObject
{
    public class ServerNetChannelSink : NetChannelSink
    {
        private IChannel mChannel;
        public override IChannel channel { get { return mChannel; } }

        private BaseServerObject mServer;
        public BaseServerObject server { get { return mServer; } }

        public ServerNetChannelSink(BaseServerObject _server, IChannel _channel)
            : base(_server.send_pool)
        {
            mChannel = _channel;
            mChannel.ChannelError += OnChannelError;
            mServer = _server;
            messageQueue.onSendMessage += (msg, isPost) => { TryAddToServerProcessList(); };
        }


        public virtual void FastUpdate(TimeInfo t)
        {
            //立即发送消息，不需要等待应用层update完成后再发送数据。
            ProcessSendMessages();
        }

        public void TryAddToServerProcessList()
        {
            if (!HasAddToServerProcessList)
            {
                server.AddToServerProcessList(this);
            }
        }

        public virtual void OnChannelError(IChannel socket, Exception e)
        {
        }
    }
}
