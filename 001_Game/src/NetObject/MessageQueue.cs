/*
 * Sequences remote calls for one net queue. AddSend stamps each outgoing message with the running
 * send ID, serializes it into a pooled chunked stream and keeps it in mAllMsgs until an
 * acknowledgement covers it. AddPostSend writes messages tagged 255 that are never numbered or
 * kept. Incoming messages pass from NetChannelSink through
 * NetQueueBaseObject.CallReciveMessageUnSafe into ProcessReciveMessageUnSafe, which checks the
 * expected receive ID, invokes the target, queues any result and trims kept messages.
 * ProcessSendMessage adds a serial-number acknowledgement when calls were received, then ships and
 * clears the stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game.Messages;
using Game.Net;

namespace Game.NetObject
{
    /// <summary>
    /// Each NetQueueBaseObject creates one of these in its constructor and subscribes to its
    /// onMessageError.
    /// </summary>
    public class MessageQueue
    {
        public delegate void ReciveMessage(MessageCall msg);
        public delegate void MessageErrorFun(bool isRecive, Game.Messages.IMessage msg, Exception e);
        public delegate void SendMessageFun(MessageCallBase msg, bool isPost);

        public event ReciveMessage onReciveMessage;

        public event MessageErrorFun onMessageError;

        public event SendMessageFun onSendMessage;

        /// <summary>
        /// Created by the writer property on first write; while null, hasWillSendMessage and
        /// ProcessSendMessage treat the queue as having nothing to send.
        /// </summary>
        Game.IO.ChunkedQueueMemoryStream sendStream;
        BinaryWriter _writer;
        IArrayPool<byte> buffPool;

        private System.Collections.Generic.Dictionary<int, Delegate> _delegates;


        /// <summary>
        /// ID stamped on the next AddSend message; it moves forward through MessageCallBase.NexID
        /// after each stamp.
        /// </summary>
        private uint mNextSendID;
        /// <summary>
        /// ID the next incoming numbered call must carry; ProcessReciveMessageUnSafe throws on any
        /// other, and _ProcessCallReciveMessage moves it past each accepted call.
        /// </summary>
        private uint mNextCheckReciveID;

        //确认消息使用
        private uint mProcessedReciveID;



        /// <summary>
        /// Written into every serial-number acknowledgement and passed to invoke;
        /// NetChannelSink._FindMsgNet compares this flag to route results and acknowledgements to
        /// the matching queue.
        /// </summary>
        private bool mIsEnsure;

        //先调用后返回的数据缓存
        Queue<MessageCallBase> mAllMsgs = new Queue<MessageCallBase>();

        System.Collections.Generic.Dictionary<int, Delegate> delegates
        {
            get { return _delegates = _delegates ?? (new Dictionary<int, Delegate>()); }
        }

        /// <summary>
        /// The starting send and receive IDs let a queue begin numbering anywhere;
        /// NetQueueBaseObject passes 0 for both unless told otherwise.
        /// </summary>
        public MessageQueue(IArrayPool<byte> _buffPool, eNetQueueType _netQueueType, uint _nextSendID, uint _reciveID)
        {
            mNextSendID = _nextSendID;
            mNextCheckReciveID = _reciveID;
            mIsEnsure = _netQueueType == eNetQueueType.Ensure;
            buffPool = _buffPool;
        }

        /// <summary>
        /// The stream comes from the pool on first use, so a queue that never sends holds no
        /// buffer; it is never replaced afterwards, only emptied by Clear(false).
        /// </summary>
        BinaryWriter writer
        {
            get
            {
                if (sendStream == null)
                {
                    sendStream = new Game.IO.ChunkedQueueMemoryStream(buffPool);
                    _writer = new BinaryWriter(sendStream);
                }

                return _writer;
            }
        }

        public uint nexSendID { get { return mNextSendID; } }
        public uint nextReciveID { get { return mNextCheckReciveID; } }

        public int allMessageCount { get { return mAllMsgs.Count; } }

        public bool hasMessage { get { return mAllMsgs.Count > 0; } }

        public bool isEnsure { get { return mIsEnsure; } }

        //当前剩余发送数量
        public bool hasWillSendMessage { get { return sendStream == null ? false : sendStream.Length > 0; } }

        //[等待发送][等待返回]数量
        public IEnumerable<MessageCallBase> allMsgs { get { return mAllMsgs; } }

        /// <summary>
        /// Reused for every acknowledgement, which works because FlushSendID serializes it
        /// immediately.
        /// </summary>
        MessageSerialNumber serialNumberTemp = new MessageSerialNumber();

        /// <summary>
        /// Discards unsent bytes and rewrites kept messages starting at the one the peer expects
        /// next. Example: kept IDs 5, 6, 7 and RemotingNextReciveID 6 rewrites 6 and 7 and returns
        /// true; message 5 stays kept. With nothing kept, it succeeds only when the peer already
        /// expects mNextSendID.
        /// </summary>
        public bool ReSendAll(uint RemotingNextReciveID)
        {
            if (sendStream != null)
                sendStream.Clear(false);
            if (mAllMsgs.Count == 0)
            {
                return RemotingNextReciveID == mNextSendID;
            }
            uint firstMsgID = mAllMsgs.Peek().id;
            uint newFirstMsgID = RemotingNextReciveID;
            // An ID outside the cycle of the first kept message cannot be matched, so all kept
            // messages are dropped and false is returned.
            if (!MessageCallBase.InSameCycle(newFirstMsgID, firstMsgID))
            {
                mAllMsgs.Clear();
                return false;
            }
            bool isFind = false;
            foreach (var msg in mAllMsgs)
            {
                if (!isFind)
                {
                    if (msg.id == newFirstMsgID)
                    {
                        isFind = true;
                        WriteMsg(msg);
                    }
                }
                else
                {
                    WriteMsg(msg);
                }
            }
            // Not found but in the same cycle: success only if the peer has already received
            // everything up to mNextSendID.
            if (isFind)
            {
                return true;
            }
            return RemotingNextReciveID == mNextSendID;
        }

        void WriteMsg(IMessage msg)
        {
            ChannelSink.WriteMessage(writer, msg);
        }

        /// <summary>
        /// Resets all numbering to 0; kept messages are dropped without SetResult or
        /// DestroyMessage.
        /// </summary>
        public void Clear()
        {
            mNextSendID = 0;
            mNextCheckReciveID = 0;
            mProcessedReciveID = 0;
            if (sendStream != null)
                sendStream.Clear(false);
            mAllMsgs.Clear();
        }

        /// <summary>
        /// Numbered send: the message takes the current ID, is serialized at once and stays in
        /// mAllMsgs until _ProcessReciveResult reaches it. An invalid message is logged before
        /// SetID, so it consumes no ID.
        /// </summary>
        public void AddSend(MessageCallBase msg)
        {
            try
            {
                if (!msg.iaValidata)
                {
                    MyLog.LogError("AddSend msg invalidate:{0}", Environment.StackTrace);
                    return;
                }
                msg.SetID(mNextSendID);
                mNextSendID = MessageCallBase.NexID(mNextSendID);

                // Serialization happens before the enqueue, so if it throws, the message is not
                // kept, onSendMessage is not raised and the exception goes to OnMessageError.
                WriteMsg(msg);

                mAllMsgs.Enqueue(msg);

                // ServerNetChannelSink subscribes here to put itself on the server's process list.
                if (onSendMessage != null)
                    onSendMessage(msg, false);
            }
            catch (Exception e)
            {
                OnMessageError(false, msg, e);
            }
        }

        /// <summary>
        /// ID 255 puts the message outside the numbering: the receiver skips the ID check and does
        /// not advance its receive ID, Invoke sends no result for it, and nothing is kept for
        /// ReSendAll.
        /// </summary>
        public void AddPostSend(MessageCallBase msg)
        {
            try
            {
                if (!msg.iaValidata)
                {
                    MyLog.LogError("AddSend msg invalidate:{0}", Environment.StackTrace);
                    return;
                }
                msg.SetID(255u);
                WriteMsg(msg);
                if (onSendMessage != null)
                    onSendMessage(msg, true);
            }
            catch (Exception e)
            {
                OnMessageError(false, msg, e);
            }
        }

        /// <summary>
        /// Logs the direction and the message context, then raises onMessageError;
        /// NetQueueBaseObject forwards it to its own handlers, and NetChannelSink's override may
        /// close the net.
        /// </summary>
        public void OnMessageError(bool isRecive, IMessage msg, Exception e)
        {
            MyLog.LogError("net {0} message {1}.error:{2}", isRecive ? "recive" : "send", msg.contexInfo, e);

            if (onMessageError != null)
                onMessageError(isRecive, msg, e);
        }

        /// <summary>
        /// Throws MessageSerializeIDExeption on an out-of-order call; when called from
        /// NetChannelSink.ProcessReciveMessages the exception is caught there and OnError closes
        /// the net.
        /// </summary>
        public void ProcessReciveMessageUnSafe(TransformContext context, NetQueueBaseObject netQueue, IMessage msg)
        {
            if (msg is MessageCallBase)
            {
                MessageCallBase call = msg as MessageCallBase;
                // Example: while expecting 7, a call with ID 7 passes, a post with 255 passes, and
                // 8 throws.
                if (call.id != 255u && call.id != nextReciveID)
                {
                    throw new MessageSerializeIDExeption(call.id, nextReciveID);
                }
                _ProcessCallReciveMessage(context, netQueue, call);
            }
            else if (msg is MessageSerialNumber)
            {
                // A bare acknowledgement: the peer's next serial number goes through ProID to give
                // the ID _ProcessReciveResult trims up to, and calls released this way get a null
                // result.
                _ProcessReciveResult(MessageCallBase.ProID((msg as MessageSerialNumber).nextSerialNumber), null);
            }
            else
            {
                SafeLog.LogError("ProcessReciveMessages type error!type:{0}", msg.GetMsgType());
            }

        }

        /// <summary>
        /// The receive ID moves forward before any dispatch check, so a call that returns false
        /// here still counts as received and is acknowledged.
        /// </summary>
        private bool _ProcessCallReciveMessage(TransformContext context, NetQueueBaseObject netQueue,
            MessageCallBase baseCall)
        {
            if (baseCall.id != 255u)
            {
                mNextCheckReciveID = MessageCallBase.NexID(baseCall.id);
            }
            if (baseCall is MessageCall)
            {
                var call = baseCall as MessageCall;
                if (call.method == null)
                {
                    return false;
                }
                // The receiver is looked up in this queue's owner; NetChannelSink has already
                // routed the message to a queue that has one, unless it was removed in between.
                object target = netQueue.FindTarget(call.method.remotingType);

                if (target == null)
                {
                    MyLog.LogError("Invoke target null {0}", baseCall.contexInfo);
                    return false;
                }

                // Invoke queues any result as a numbered send, which also serves as the
                // acknowledgement for this call.
                Invoke(context, target, call);

                if (onReciveMessage != null)
                    onReciveMessage(call);
            }
            else if (baseCall is MessageCallResult)
            {
                var resultCall = baseCall as MessageCallResult;
                if (resultCall == null)
                    return false;
                // A result completes its call and releases every kept message in front of it.
                _ProcessReciveResult(resultCall.resultMsgID, resultCall);
            }
            else
            {
                MessageEventResult reCall = baseCall as MessageEventResult;
                if (reCall == null)
                    return false;
                // The event is found by its ID in the context's productEvent and completed as OK
                // with the returned args; an unknown ID is ignored.
                EventMgrBase.Event _event = context.productEvent.Find(reCall.event_id);
                if (_event != null)
                {
                    _event.SetResult(eEventResultType.OK, reCall.args);
                }
            }
            //保证对方发送的所有消息一定会返回一次确认消息，便于对方做冗余计算
            //当接收方多次收到同样的确认消息后，发送者会立即发送新的确认消息
            if (!MessageCallBase.InSameCycle(MessageCallBase.NexID(nextReciveID), mProcessedReciveID))
            {
                // Writes the acknowledgement now, instead of waiting for ProcessSendMessage, once
                // mProcessedReciveID falls out of the cycle of the ID after nextReciveID.
                FlushSendID();
            }
            return true;
        }

        /// <summary>
        /// Writes a serial-number message carrying nextReciveID only when calls arrived since the
        /// last acknowledgement or result. Returns whether it wrote, which makes
        /// ProcessSendMessage, and through it the sink, flush the channel.
        /// </summary>
        public bool FlushSendID()
        {
            if (mProcessedReciveID != nextReciveID)
            {
                serialNumberTemp.Init(mIsEnsure, nextReciveID);
                ChannelSink.WriteMessage(writer, serialNumberTemp);
                mProcessedReciveID = nextReciveID;
                return true;
            }
            return false;
        }

        /// <summary>
        /// If the handler throws, the error is reported and result stays null, so no reply goes out
        /// for that call.
        /// </summary>
        private MessageCallResult Invoke(TransformContext context, object target, MessageCall callMsg)
        {
            MessageCallResult result = null;
            try
            {
                result = callMsg.invoke(context, mIsEnsure, target);
            }
            catch (Exception e)
            {
                OnMessageError(true, callMsg, e);
            }
            if (result != null && callMsg.id != 255u)
            {
                AddSend(result);
                // The queued result acknowledges everything received so far, so FlushSendID has no
                // separate serial-number message to add.
                mProcessedReciveID = nextReciveID;
            }
            return result;
        }

        /// <summary>
        /// Pops kept messages from the front up to and including nextReciveMsgID and destroys each
        /// one. The matching call gets result and earlier calls get null; kept results and event
        /// results are destroyed without callbacks. Example: kept call 3, result 4 and call 5, with
        /// ID 5 and result R: call 3 gets null, result 4 is destroyed and call 5 gets R. If the ID
        /// is not found, the queue ends empty.
        /// </summary>
        private void _ProcessReciveResult(uint nextReciveMsgID, MessageCallResult result)
        {
            while (mAllMsgs.Count > 0)
            {
                var msg = mAllMsgs.Peek();
                if (msg is MessageCall)
                {
                    var call = msg as MessageCall;
                    if (call.id == nextReciveMsgID)
                    {
                        mAllMsgs.Dequeue();
                        try
                        {
                            // A throwing result handler is reported but does not stop the message
                            // from being destroyed or the trimming loop.
                            call.SetResult(result);
                        }
                        catch (Exception e)
                        {
                            OnMessageError(true, msg, e);
                        }
                        MessageAlloc.DestroyMessage(msg);
                        break;
                    }
                    else
                    {
                        mAllMsgs.Dequeue();
                        try
                        {
                            call.SetResult(null);
                        }
                        catch (Exception e)
                        {
                            OnMessageError(true, msg, e);
                        }
                        MessageAlloc.DestroyMessage(msg);
                    }
                }
                else
                {
                    mAllMsgs.Dequeue();
                    bool isLast = msg.id == nextReciveMsgID;
                    MessageAlloc.DestroyMessage(msg);
                    if (isLast)
                        break;
                }
            }
        }

        /// <summary>
        /// The acknowledgement is written first so it goes out in the same batch. The stream is
        /// cleared even when Send throws, so that batch is not sent again next time. Returns true
        /// if anything was written or sent.
        /// </summary>
        public bool ProcessSendMessage(IChannel channel)
        {
            bool ret = FlushSendID();
            if (sendStream != null && sendStream.hasChunk)
            {
                try
                {
                    ChannelSink.Send(channel, sendStream);
                }
                finally
                {
                    sendStream.Clear(false);
                }

                ret = true;
            }
            return ret;
        }
    }

    /// <summary>
    /// Owns a channel and runs a Net-type queue (Ensure is false), with an optional chained Next
    /// queue sharing the channel. It routes incoming messages to whichever queue owns them, parks
    /// calls whose receiver is not registered yet, sends keep-alive Active calls and closes in two
    /// steps.
    /// </summary>
    public abstract class NetChannelSink : NetQueueBaseObject, INet
    {
        internal bool HasAddToServerProcessList;
        /// <summary>
        /// Seconds of TimeMgr time with no received message before NotifyClose("time out"); 0 or
        /// less turns the check off.
        /// </summary>
        private int mReciveActiveTimeOut;
        //针对接收数据使用
        protected int mLastReciveMessageTime;

        /// <summary>
        /// INet's remoting type and its Active method, resolved once in the constructor for
        /// SendActive and NotifyClose.
        /// </summary>
        RemotingTypeCatch netType;
        MethodCallInfo activeMethod;

        protected bool hasClosed;

        /// <summary>
        /// Seconds from SendActive until its OnResult runs, measured with DateTime.Now.
        /// </summary>
        public float pingSpeed;

        /// <summary>
        /// Registering itself as the INet receiver makes the peer's Active and RequestCloseNet
        /// calls land on the explicit interface methods below. The handler refreshes
        /// mLastReciveMessageTime for every message dispatched to this sink's queue.
        /// </summary>
        public NetChannelSink(IArrayPool<byte> send_pool)
            : base(send_pool, eNetQueueType.Net)
        {
            mLastReciveMessageTime = TimeMgr.singleton.second;
            onCallReciveMessage += (IMessage msg) => { mLastReciveMessageTime = TimeMgr.singleton.second; };

            var reciver = AddReciver(typeof(INet), this);
            netType = reciver.localType;
            activeMethod = netType.Find("Active");
        }

        public void SetReciveActiveTimeOut(int iLiveTime)
        {
            mReciveActiveTimeOut = iLiveTime;
        }

        private int ActiveCycleTime;

        /// <summary>
        /// A positive interval starts the ping clock now, so the first Active goes out one interval
        /// later; 0 or less turns pings off.
        /// </summary>
        public void SetActiveCycleTime(int _ActiveCycleTime)
        {
            ActiveCycleTime = _ActiveCycleTime;
            if (ActiveCycleTime > 0)
            {
                lastSendActiveTime = TimeMgr.singleton.second;
            }
            else
                lastSendActiveTime = 0;
        }



        //是否已经主动释放资源关闭
        public bool hasShutdownReciv { get; protected set; }


        //接收数据队列
        protected ThreadSafeQueue<IMessage> mReciveMsgs = new ThreadSafeQueue<IMessage>();

        /// <summary>
        /// -1 while no close is pending; after NotifyClose, the TimeMgr second by which
        /// UpdateActive forces Close.
        /// </summary>
        protected int waiteTimeToClose = -1;

        /// <summary>
        /// When true, any message error on this sink closes the net through NotifyClose.
        /// </summary>
        public bool inMessageErrorCloseNet = true;

        public abstract IChannel channel { get; }

        public event Action<NetChannelSink> OnCloseEvent;

        public bool IsConnected
        {
            get
            {
                if (channel != null)
                    return channel.IsConnected;
                return false;
            }
        }

        public bool hasSendData { get { return channel.hasSendData; } }

        public int ReciveCount { get { return mReciveMsgs.dataCount; } }

        /// <summary>
        /// Only enqueues the message into the thread-safe queue; dispatch happens later in
        /// ProcessMessages.
        /// </summary>
        public int ReciveMessage(IMessage msg)
        {
            return mReciveMsgs.AddData(msg);
        }

        /// <summary>
        /// Post sends always use this sink's own queue, not Next, and are not numbered.
        /// </summary>
        public void PostSend(MessageCall call)
        {
            mMessageQueue.AddPostSend(call);
        }

        public void PostSend(IEnumerable<MessageCall> calls)
        {
            foreach (var call in calls)
            {
                mMessageQueue.AddPostSend(call);
            }
        }

        /// <summary>
        /// A second queue sharing this channel: its batch is written after this sink's batch, and
        /// messages this sink does not own are routed to it.
        /// </summary>
        private NetQueueBaseObject mNext;
        public NetQueueBaseObject Next { get { return mNext; } set { mNext = value; } }

        private bool mFoceFlush;

        public void NotifyFlush()
        {
            mFoceFlush = true;
        }

        /// <summary>
        /// Both batches go to the same channel, which is flushed once if either wrote anything or
        /// NotifyFlush asked for it; the request is consumed by that flush.
        /// </summary>
        public virtual bool ProcessSendMessageUnSafe(IChannel channel)
        {
            bool ret = false;
            ret = mMessageQueue.ProcessSendMessage(channel);
            if (Next != null)
            {
                ret |= Next.messageQueue.ProcessSendMessage(channel);
            }
            if (ret || mFoceFlush)
            {
                mFoceFlush = false;
                channel.Flush();
            }
            return ret;
        }

        /// <summary>
        /// Any exception becomes OnError, which closes the net.
        /// </summary>
        public bool ProcessSendMessage(IChannel channel)
        {
            try
            {
                return ProcessSendMessageUnSafe(channel);
            }
            catch (Exception e)
            {
                OnError("ProcessSendMessage error!", e);
                return false;
            }
        }

        /// <summary>
        /// A call goes to this sink or Next, whichever has a receiver for its remoting type. A
        /// result, event result or acknowledgement goes to the queue whose Ensure flag matches its
        /// own. Null means no owner, which is also the result when Next is needed but not set.
        /// </summary>
        NetQueueBaseObject _FindMsgNet(IMessage call)
        {
            if (call is MessageCall)
            {
                object target = FindTarget(call.method.remotingType);
                if (target != null)
                {
                    return this;
                }
                else
                {
                    if (Next != null)
                    {
                        target = Next.FindTarget(call.method.remotingType);
                        if (target != null)
                        {
                            return Next;
                        }
                    }
                }
            }
            else if (call is MessageCallResult)
            {
                if (messageQueue.isEnsure == (call as MessageCallResult).isEnsure)
                {
                    return this;
                }
                else
                {
                    return Next;
                }
            }
            else if (call is MessageEventResult)
            {
                if (messageQueue.isEnsure == (call as MessageEventResult).isEnsure)
                {
                    return this;
                }
                else
                {
                    return Next;
                }
            }
            else if (call is MessageSerialNumber)
            {
                if (messageQueue.isEnsure == (call as MessageSerialNumber).isEnsure)
                {
                    return this;
                }
                else
                {
                    return Next;
                }
            }
            return null;
        }

        //延迟检测是否已经注册接收器，检查是否可以执行接收的前面call
        public void UpdateNoActiveMsg()
        {
            // Releases parked messages in arrival order while an owner can be found and stops at
            // the first without one, so later calls never overtake it. The queue is set to null
            // once empty, which reopens the direct path in ProcessReciveMessageUnSafe.
            if (mNoActiveMsgCatch != null)
            {
                if (hasShutdownReciv)
                    return;
                while (mNoActiveMsgCatch.Count > 0)
                {
                    IMessage call = mNoActiveMsgCatch.Peek();
                    NetQueueBaseObject net = _FindMsgNet(call);
                    if (net == null)
                    {
                        break;
                    }
                    mNoActiveMsgCatch.Dequeue();
                    net.CallReciveMessageUnSafe(call);
                }
                if (mNoActiveMsgCatch.Count == 0)
                {
                    mNoActiveMsgCatch = null;
                }
            }
        }

        /// <summary>
        /// Received calls whose receiver was not registered yet, in arrival order; null when none
        /// are waiting.
        /// </summary>
        Queue<IMessage> mNoActiveMsgCatch;
        /// <summary>
        /// Returns whether the message was taken; false makes ProcessReciveMessages destroy it.
        /// </summary>
        public virtual bool ProcessReciveMessageUnSafe(IMessage msg)
        {
            if (hasShutdownReciv)
            {
                return false;
            }
            UpdateNoActiveMsg();
            //处理算法变更为：
            //向一个channel的catch中查找消息对象
            //如果对象找不到（对象还没有激活），则加入等待队列
            //如果找到对象，则调用对象方法
            NetQueueBaseObject net = _FindMsgNet(msg);
            // While calls are parked, a new call waits behind them even if its owner exists, which
            // keeps receive IDs in order; other messages such as acknowledgements go straight
            // through.
            if (net != null && (mNoActiveMsgCatch == null || mNoActiveMsgCatch.Count == 0 || !(msg is MessageCallBase)))
            {
                net.CallReciveMessageUnSafe(msg);
                return true;
            }
            else
            {
                // Example: call 4 arrives before its receiver is added and is parked; call 5 for
                // an existing receiver is parked behind it, and both are released once AddReciver
                // lets UpdateNoActiveMsg find an owner for 4.
                if (msg is MessageCallBase)
                {
                    if (mNoActiveMsgCatch == null) mNoActiveMsgCatch = new Queue<IMessage>();
                    mNoActiveMsgCatch.Enqueue(msg as IMessage);
                    MyLog.LogWarning("not find target msg:{0}", msg.contexInfo);
                    return true;
                }
            }
            // A message that is not a call and has no owner is refused, so the caller destroys it.
            return false;
        }

        void ProcessReciveMessages(Queue<IMessage> msgs)
        {
            while (msgs.Count > 0)
            {
                var msg = msgs.Dequeue();
                // Starts true so a message whose processing threw is not destroyed here.
                var used = true;
                try
                {
                    used = ProcessReciveMessageUnSafe(msg);
                }
                catch (Exception e)
                {
                    OnError("NetChannelSink.ProcessReciveMessages " + msg.contexInfo, e);
                }
                finally
                {
                    if (!used)
                        MessageAlloc.DestroyMessage(msg);
                }
            }
        }

        /// <summary>
        /// Clears receive, send and parked data, raises OnClose only the first time through
        /// hasClosed, then closes the channel; with no channel, only the queues are cleared.
        /// </summary>
        public virtual void Close()
        {
            mReciveMsgs.Clear();
            mMessageQueue.Clear();
            if (mNoActiveMsgCatch != null)
                mNoActiveMsgCatch.Clear();
            if (channel != null)
            {
                if (!hasClosed)
                {
                    hasClosed = true;
                    OnClose();
                }
                channel.Close();
            }
        }

        protected virtual void OnClose()
        {
            // Set before raising OnCloseEvent, so no further messages are accepted during or after
            // the handlers.
            hasShutdownReciv = true;
            if (OnCloseEvent != null)
                OnCloseEvent(this);
        }

        //发送数据
        public void ProcessSendMessages()
        {
            // Only a connected channel sends; a channel found closed leads to a full Close.
            if (channel != null)
            {
                if (channel.IsConnected)
                {
                    ProcessSendMessage(channel);
                }
                else if (channel.IsClosed)
                {
                    Close();
                }
            }
        }
        //处理接收数据
        public virtual void ProcessMessages()
        {
            try
            {
                // Received messages are handled before sending, so results and acknowledgements
                // they produce go out in the same call; any exception closes the net.
                if (mReciveMsgs.dataCount > 0)
                {
                    mReciveMsgs.ProcessDatas((Queue<IMessage> msgs) =>
                    {
                        ProcessReciveMessages(msgs);
                    });
                }
                ProcessSendMessages();
            }
            catch (Exception e)
            {
                SafeLog.LogError("{0}ProcessMessages error:{1}", this, e.StackTrace);
                Close();
            }
        }

        public void ShutdownReciv()
        {
            if (channel != null)
            {
                // Also stops ProcessReciveMessageUnSafe and UpdateNoActiveMsg from dispatching
                // anything still queued.
                hasShutdownReciv = true;
                channel.ShutdownReciv();
            }
        }

        public override void OnMessageError(bool isRecive, IMessage msg, Exception e)
        {
            base.OnMessageError(isRecive, msg, e);
            if (inMessageErrorCloseNet)
                NotifyClose(string.Format("OnMessageError isRecive:{0}, msg:{1}", isRecive, msg.contexInfo));
        }

        protected override void OnError(string _name, Exception e)
        {
            base.OnError(_name, e);
            NotifyClose(string.Format("OnError:{0}", _name));
        }

        public bool willClose { get { return waiteTimeToClose > 0; } }

        /// <summary>
        /// Two-step close: stops receiving, asks the peer to close with a posted RequestCloseNet
        /// and sets waiteTimeToClose, after which UpdateActive calls Close. Example: at second 100
        /// with the default 10, Close happens by second 110 at the latest. If the channel is
        /// already closed, only hasShutdownReciv is set.
        /// </summary>
        public virtual void NotifyClose(string context, int _WaiteTime = 10)
        {
            hasShutdownReciv = true;
            if (channel != null && !channel.IsClosed)
            {
                channel.ShutdownReciv();
                waiteTimeToClose = TimeMgr.singleton.curTime.second + _WaiteTime;
                PostSend(MessageCall.Make(transformContext, netType, "RequestCloseNet"));

                if (!string.IsNullOrEmpty(context))
                    MyLog.LogWarning("notify net {0} clost context:{1},addr[{2}:{3}] , ActiveCycleTime:{4}", this, context,
                        channel.remoteIP, channel.remotePort, ActiveCycleTime);
            }
        }

        protected int lastSendActiveTime;

        void SendActive()
        {
            // Active uses the numbered queue, so its result arrives through _ProcessReciveResult
            // and the OnResult handler records pingSpeed.
            var msg = MessageAlloc.CreateMessageCall();
            msg.Init(transformContext, activeMethod);
            messageQueue.AddSend(msg);
            var curTime = System.DateTime.Now;
            msg.OnResult = (obj) =>
            {
                pingSpeed = (float)(System.DateTime.Now - curTime).TotalSeconds;
            };
            lastSendActiveTime = TimeMgr.singleton.second;
        }

        /// <summary>
        /// Example: ActiveCycleTime 5 and last ping at 100 sends the next Active at second 106, the
        /// first second past 105.
        /// </summary>
        void UpdateActive(TimeInfo t)
        {
            if (ActiveCycleTime > 0 && t.second > lastSendActiveTime + ActiveCycleTime)
            {
                SendActive();
            }
            if (waiteTimeToClose <= 0)
            {
                // The timestamp is reset before NotifyClose, so if the channel is already closed
                // and no deadline is set, the timeout fires again only after another full period.
                if (mReciveActiveTimeOut > 0 && t.second > mLastReciveMessageTime + mReciveActiveTimeOut)
                {
                    mLastReciveMessageTime = t.second;
                    NotifyClose("time out");
                }
            }
            else
            {
                // Once a close is pending, Close runs at the deadline or as soon as the channel
                // reports nothing left to send.
                if (t.second >= waiteTimeToClose || !channel.hasSendData)
                {
                    waiteTimeToClose = -1;
                    Close();
                }
            }
        }

        /// <summary>
        /// Parked messages are retried before new ones are processed, and pings and timeouts run
        /// only while the channel is connected.
        /// </summary>
        public virtual void Update(TimeInfo t)
        {
            if (channel != null)
            {
                UpdateNoActiveMsg();
                ProcessMessages();
                if (channel.IsConnected)
                {
                    UpdateActive(t);
                }
            }
        }

        /// <summary>
        /// Has no body; receiving the call still refreshes mLastReciveMessageTime, because every
        /// dispatched message does.
        /// </summary>
        void INet.Active()
        {
        }

        /// <summary>
        /// The peer's NotifyClose lands here and closes this side immediately.
        /// </summary>
        void INet.RequestCloseNet()
        {
            Close();
        }



    }

    /// <summary>
    /// Holds one MessageQueue and a table of receivers indexed by remoting type ID. Incoming
    /// messages enter through CallReciveMessageUnSafe, and senders from CreateSender write into the
    /// queue.
    /// </summary>
    public class NetQueueBaseObject
    {
        public event CallReciveMessageFun onCallReciveMessage;
        public event MessageErrorDel onMessageError;
        public event ErrorDel onError;

        protected MessageQueue mMessageQueue;

        private bool mIsEnsure;

        RemotingTypeCatchMgr mRemotingTypeCatch;

        public RemotingTypeCatchMgr remotingTypes
        {
            get { return mRemotingTypeCatch; }
        }

        public object data { get; set; }

        public MessageQueue messageQueue
        {
            get { return mMessageQueue; }
        }

        TransformContext _transformContext;
        public TransformContext transformContext
        {
            get { return _transformContext; }
        }

        /// <summary>
        /// Indexed by RemotingTypeCatch.id; slots without a receiver hold null.
        /// </summary>
        List<IMessageReciver> mRecivers = new List<IMessageReciver>();

        public eNetQueueType netQueueType { get { return mIsEnsure ? eNetQueueType.Ensure : eNetQueueType.Post; } }

        /// <summary>
        /// Event results from the context go back to the peer as numbered messages, except
        /// timeouts, which are dropped.
        /// </summary>
        public NetQueueBaseObject(IArrayPool<byte> pool, eNetQueueType _netQueueType, uint _sendID = 0, uint _reciveID = 0)
        {
            _transformContext = new TransformContext();
            _transformContext.onReciveEventResult += (EventMgrBase.Event _event, eEventResultType rType, object[] args) =>
            {
                if (rType == eEventResultType.TimeOut)
                    return;
                var call = MessageAlloc.CreateMessageEventResult();
                call.Init(_event.id, mIsEnsure, _event.action, args);
                messageQueue.AddSend(call);
            };

            mRemotingTypeCatch = GameRemotingTypeMgr.singleton;
            this.mIsEnsure = _netQueueType == eNetQueueType.Ensure;

            mMessageQueue = new MessageQueue(pool, _netQueueType, _sendID, _reciveID);
            // Errors the queue reports reach OnMessageError, and so any override such as
            // NetChannelSink's.
            messageQueue.onMessageError += OnMessageError;


        }

        class MessageReciver : IMessageReciver
        {
            private RemotingTypeCatch mLocalType;
            private object mTarget;

            public MessageReciver(RemotingTypeCatch _LocalType, object _Target)
            {
                mLocalType = _LocalType;
                mTarget = _Target;
            }

            public RemotingTypeCatch localType { get { return mLocalType; } }

            public object target { get { return mTarget; } }
        }

        /// <summary>
        /// Builds calls for one remoting type and puts them on the owner's queue: Send numbers and
        /// keeps them, PostSend writes them once without a number.
        /// </summary>
        class MessageSender : IMessageSender
        {
            private NetQueueBaseObject mNetQueue;
            private RemotingTypeCatch mRemotingType;

            public MessageSender(NetQueueBaseObject _netQueue, RemotingTypeCatch _remotingType)
            {
                mNetQueue = _netQueue;
                mRemotingType = _remotingType;
            }

            public RemotingTypeCatch remotingType
            {
                get { return mRemotingType; }
            }

            public NetQueueBaseObject netQueue
            {
                get { return mNetQueue; }
            }

            /// <summary>
            /// One scratch call reused by the name and method PostSend overloads; MessageQueue
            /// keeps no reference to post messages, and Release follows each use.
            /// </summary>
            MessageCall tempMsg = new MessageCall();
            public MessageCall Make(string funName, params object[] args)
            {
                return MessageCall.Make(mNetQueue.transformContext, remotingType, funName, args);
            }

            public MessageCall Make(MethodCallInfo method, params object[] args)
            {
                return MessageCall.Make(mNetQueue.transformContext, method, args);
            }

            /// <summary>
            /// Returns the call so the caller can attach a result handler; null if Make fails, in
            /// which case nothing is sent.
            /// </summary>
            public IAsyncCall Send(string funName, params object[] args)
            {
                var ret = Make(funName, args);
                if (ret != null)
                {
                    mNetQueue.messageQueue.AddSend(ret);
                }
                return ret;
            }

            public IAsyncCall Send(MethodCallInfo method, params object[] args)
            {
                MessageCall msg = MessageCall.Make(mNetQueue.transformContext, method, args);
                if (msg != null)
                    mNetQueue.messageQueue.AddSend(msg);
                return msg;
            }

            public void PostSend(string funName, params object[] args)
            {
                if (tempMsg.Init(mNetQueue.transformContext, this, funName, args))
                    mNetQueue.messageQueue.AddPostSend(tempMsg);
                tempMsg.Release();
            }

            public void PostSend(MethodCallInfo method, params object[] args)
            {
                if (tempMsg.Init(mNetQueue.transformContext, method, args))
                    mNetQueue.messageQueue.AddPostSend(tempMsg);
                tempMsg.Release();
            }

            public void PostSend(MessageCall msg)
            {
                if (msg != null)
                {
                    mNetQueue.messageQueue.AddPostSend(msg);
                }
            }

            public void PostSend(IEnumerable<MessageCall> msgs)
            {
                foreach (var msg in msgs)
                {
                    if (msg != null)
                    {
                        mNetQueue.messageQueue.AddPostSend(msg);
                    }
                }
            }
        }

        /// <summary>
        /// Pads the list with nulls up to the type's id, then replaces any receiver already there.
        /// Example: id 3 on an empty list adds four slots. A null target is logged but still
        /// stored, and FindTarget then reports no owner.
        /// </summary>
        public IMessageReciver AddReciver(Type localType, object target)
        {
            if (target == null)
                MyLog.LogError("AddReciver {0} tatget is null", localType);

            var reciver = new MessageReciver(mRemotingTypeCatch.FindByType(localType), target);
            while (mRecivers.Count <= reciver.localType.id)
            {
                mRecivers.Add(null);
            }
            mRecivers[(int)reciver.localType.id] = reciver;
            return reciver;
        }

        public IMessageSender CreateSender(Type _remotingType)
        {
            return new MessageSender(this, mRemotingTypeCatch.FindByType(_remotingType));
        }

        //only remove reciver , remotingType will keep in remotingTypes
        public void RemoveReciver(IMessageReciver reciver)
        {
            // An id beyond the list has no receiver, so there is nothing to clear.
            if (mRecivers.Count <= reciver.localType.id)
                return;
            mRecivers[(int)reciver.localType.id] = null;
        }

        public virtual void OnMessageError(bool isRecive, IMessage msg, Exception e)
        {
            if (onMessageError != null)
                onMessageError(isRecive, msg, e);
        }

        protected virtual void OnError(string _name, Exception e)
        {
            MyLog.LogError("net error:{0} !{1}", _name, e);
            if (onError != null)
                onError(e);
        }


        /// <summary>
        /// onCallReciveMessage fires before processing, so listeners see the message even if
        /// processing then throws.
        /// </summary>
        internal void CallReciveMessageUnSafe(IMessage msg)
        {
            if (onCallReciveMessage != null)
                onCallReciveMessage(msg);
            mMessageQueue.ProcessReciveMessageUnSafe(transformContext, this, msg);
        }

        /// <summary>
        /// Null for ids beyond the list and for empty slots; NetChannelSink treats null as no
        /// owner.
        /// </summary>
        public object FindTarget(RemotingTypeCatch targetType)
        {
            if (targetType.id < mRecivers.Count)
            {
                var reciver = mRecivers[(int)targetType.id];
                if (reciver != null)
                    return reciver.target;
            }
            return null;
        }
    }
}
