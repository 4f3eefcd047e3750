/*
 * Gathers the messages that channels receive into one queue and handles them on the logic side.
 * ChannelRecive queues each message together with its sink. Update runs queued threadLogic
 * actions, drains that queue through ProcessReciveMessages, and then updates every sink in nets.
 * Each IChannel carries its ServerNetChannelSink in socket.data, and the channel callbacks cast it
 * back from there. Sinks that handled messages in a pass are gathered in mHasMessageSink, so each
 * one gets a single OnEndProcessRecive and FastUpdate at the end of that pass.
 */
using System;
using System.Collections.Generic;
using Game.Net;
using Game.Messages;

namespace Game.NetObject
{
    public class BaseServerObject
    {
        /// <summary>
        /// One received message paired with the sink it arrived on, as held in mRicivedMessages.
        /// </summary>
        protected struct MessageInfo
        {
            public ServerNetChannelSink netSink;
            public IMessage msg;

            public static MessageInfo make(ServerNetChannelSink _netSink, IMessage _msg)
            {
                MessageInfo info;
                info.netSink = _netSink;
                info.msg = _msg;
                return info;
            }
        }

        protected ThreadSafeBlockQuere<MessageInfo> mRicivedMessages = new ThreadSafeBlockQuere<MessageInfo>(1024);
        /// <summary>
        /// Sinks that had at least one message handled in the current pass. Each sink's
        /// HasAddToServerProcessList flag keeps it from being listed twice.
        /// </summary>
        List<ServerNetChannelSink> mHasMessageSink = new List<ServerNetChannelSink>();

        protected HashSet<NetChannelSink> nets = new HashSet<NetChannelSink>();
        public ThreadLogic threadLogic { get; protected set; }
        public IArrayPool<byte> send_pool { get; protected set; }

        public int netCount
        {
            get
            {
                return nets.Count;
            }
        }
        /// <summary>
        /// A null logic is replaced by a new ThreadLogic, so threadLogic is never null after
        /// construction.
        /// </summary>
        public BaseServerObject(IArrayPool<byte> _send_pool, ThreadLogic _logic)
        {
            send_pool = _send_pool;
            threadLogic = _logic;
            if (threadLogic == null)
                threadLogic = new ThreadLogic();
        }

        /// <summary>
        /// The close and the removal from nets are queued on the sink's server threadLogic instead
        /// of being done inside the callback.
        /// </summary>
        protected virtual void ChannelDispose(IChannel socket, bool RemotingDispose)
        {
            var net = socket.data as ServerNetChannelSink;
            net.server.threadLogic.AddRun(() =>
            {
                net.Close();
                net.server.nets.Remove(net);
            });
        }

        protected virtual void ChannelRecive(IChannel socket, IMessage msg)
        {
            var net = socket.data as ServerNetChannelSink;
            net.server.mRicivedMessages.Add(MessageInfo.make(net, msg));
        }

        /// <summary>
        /// A sink that receives five messages in one pass is listed once. The flag is cleared again
        /// at the end of the pass.
        /// </summary>
        public void AddToServerProcessList(ServerNetChannelSink net)
        {
            if (!net.HasAddToServerProcessList)
            {
                net.HasAddToServerProcessList = true;
                mHasMessageSink.Add(net);
            }
        }

        protected virtual void OnEndProcessRecive(NetChannelSink netSink)
        {
            
        }
        /// <summary>
        /// A message is handled only while its sink still has a channel and hasn't shut down
        /// receiving. ProcessReciveMessageUnSafe returns whether the sink keeps the message; when
        /// it returns false, or the sink was skipped, finally destroys the message. An exception
        /// leaves the flag at its initial true, so that message goes to OnMessageError and is not
        /// destroyed here.
        /// </summary>
        public virtual void ProcessReciveMessages()
        {
            mRicivedMessages.ProcessDatas(delegate(MessageInfo info)
            {
                var hasReturnMessageBuff = true;
                try
                {
                    if (info.netSink.channel != null && !info.netSink.hasShutdownReciv)
                    {
                        AddToServerProcessList(info.netSink);

                        hasReturnMessageBuff = info.netSink.ProcessReciveMessageUnSafe(info.msg);
                    }
                    else
                    {
                        hasReturnMessageBuff = false;
                    }
                }
                catch (System.Exception e)
                {
                    info.netSink.OnMessageError(true, info.msg,e);
                }
                finally
                {
                    if (hasReturnMessageBuff == false)
                        MessageAlloc.DestroyMessage(info.msg);
                }
            });

            var time = TimeMgr.singleton.curTime;
            for (int i=0; i<mHasMessageSink.Count; ++i)
            {
                var item = mHasMessageSink[i];
                if(item.channel != null)
                {
                    item.HasAddToServerProcessList = false;
                    this.OnEndProcessRecive(item);
                    item.FastUpdate(time);
                }
            }
            mHasMessageSink.Clear();
        }



        public void Foreach(Action<NetChannelSink> transformNetObj)
        {
            foreach(var item in nets)
            {
                transformNetObj(item);
            }
        }

        public void Foreach<T>(Action<T> transformNetObj)
            where T : NetChannelSink
        {
            foreach (var item in nets)
            {
                T target = item as T;
                if(target != null)
                {
                    transformNetObj(target);
                }
            }
        }


        /// <summary>
        /// One MessageCall shared by both Brodcast overloads. It is initialised, handed to PostSend
        /// of every sink, then released, so every sink gets the same object.
        /// </summary>
        MessageCall tempMsg = new MessageCall();
        public void Brodcast(MethodCallInfo _method, params object[] args)
        {
            tempMsg.Init(null, _method, args);
            foreach (var item in this.nets)
            {
                item.PostSend(tempMsg);
            }
            tempMsg.Release();
        }

        public void Brodcast(RemotingTypeCatch remotingType, string funName, params object[] args)
        {
            tempMsg.Init(null, remotingType, funName, args);
            foreach (var item in this.nets)
            {
                item.PostSend(tempMsg);
            }
            tempMsg.Release();
        }
        public void ProcessSendMessage()
        {
            foreach (var item in this.nets)
            {
                item.ProcessSendMessage(item.channel);
            }
        }


        /// <summary>
        /// Queued actions run first, then received messages, then per-sink updates. Removal of a
        /// dead sink is queued because removing from the HashSet inside this foreach would break
        /// the enumeration; the sink still gets Update(t) on this pass.
        /// </summary>
        public virtual void Update(TimeInfo t)
        {
            this.threadLogic.UpdateRun();
            ProcessReciveMessages();

            foreach (var item in this.nets)
            {
                if (item.channel == null || item.channel.IsClosed)
                {
                    item.Close();
                    this.threadLogic.AddRun(delegate()
                    {
                        nets.Remove(item);
                    });
                }
                item.Update(t);
            }
        }
        /// <summary>
        /// Pending threadLogic actions are cleared first, so queued additions or removals of sinks
        /// don't run after nets is emptied.
        /// </summary>
        public virtual void Stop()
        {
            this.threadLogic.Clear();
            foreach (var item in this.nets)
            {
                item.Close();
            }
            this.nets.Clear();
            this.mHasMessageSink.Clear();
        }
    }
}
