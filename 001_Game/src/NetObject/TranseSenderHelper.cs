/*
 * Turns MessageCall objects into byte buffers and back, and pairs outgoing calls with their
 * replies. One BinaryWriter over a reused ChunkedMemoryStream serialises calls and results. One
 * BinaryReader over a StreamReadFromBuffer reads incoming buffers, so state is shared from call to
 * call. MakeSend queues each call under a new Guid, and Result later matches a reply to that Guid
 * in send order. The two Call overloads run a call against a target and serialise the result it
 * returns.
 */
using System;
using System.Collections.Generic;
using Game.IO;
using System.IO;
using Game.Messages;

namespace Game.NetObject
{
    // 用于发送和接收包装的类
    public class TranseSenderHelper
    {
        public struct MsgSendInfo
        {
            public Guid guid;
            public SysBuffer buff;
        }

        BinaryWriter writer;
        BinaryReader reader;

        /// <summary>
        /// Reused for every write: Position is reset to 0 before each Save and the stream is not
        /// truncated. Only the Position after Save marks the end, so bytes left past it by an
        /// earlier, longer message are never copied.
        /// </summary>
        ChunkedMemoryStream writeStream = new ChunkedMemoryStream(BufferPool.BufferPool_4096);
        StreamReadFromBuffer readStream = new StreamReadFromBuffer();

        TransformContext _transformContext;
        /// <summary>
        /// Calls sent by MakeSend that are still waiting for Result, in send order.
        /// </summary>
        Queue<msgInfo> mMessages = new Queue<msgInfo>();

        /// <summary>
        /// Result loads every reply into this same instance before passing it to SetResult.
        /// </summary>
        MessageCallResult TempResult = new MessageCallResult();
        MessageCall tempMsg = new MessageCall();
        public TranseSenderHelper(TransformContext _transformContext)
        {
            this._transformContext = _transformContext;
            writer = new BinaryWriter(writeStream);
            reader = new BinaryReader(readStream);
        }

        public TransformContext transformContext
        {
            get
            {
                return _transformContext;
            }
        }

        /// <summary>
        /// Serialises without queuing, so no reply will be matched to it. Exactly the bytes Save
        /// wrote are copied: a 37-byte message gives a 37-element array.
        /// </summary>
        public SysBuffer MakeSendNonResult( MessageCall msg)
        {
            this.writeStream.Position = 0;
            msg.Save(writer);
            SysBuffer buff;
            var len = (int)this.writeStream.Position;
            buff.data = new byte[len];
            this.writeStream.Position = 0;
            this.writeStream.Read(buff.data, 0, buff.length);
            return buff;
        }
        public MsgSendInfo MakeSend(MessageCall msg)
        {
            var gid = Guid.NewGuid();
            // Queued before serialising, so Result can find the call by the returned guid.
            mMessages.Enqueue(new msgInfo()
                {
                    guid = gid,
                    call = msg,
                });

            var sendInfo = new MsgSendInfo();
            sendInfo.guid = gid;
            sendInfo.buff = MakeSendNonResult(msg);
            return sendInfo;
        }

        /// <summary>
        /// Calls queued ahead of the matching guid get SetResult(null). The match gets the loaded
        /// result, or null when buff is empty. There is no presence check, so a guid that isn't
        /// queued completes every pending call with null and empties the queue.
        /// </summary>
        public void Result(object target, Guid guid, SysBuffer buff)
        {
            while (mMessages.Count > 0)
            {
                var info = mMessages.Dequeue();
                if (info.guid == guid)
                {
                    if (buff.length > 0)
                    {

                        readStream.ReSet(buff.data, 0, buff.length);
                        TempResult.Load(reader);


                        info.call.SetResult(TempResult);

                        if (TempResult.method != null)
                            TempResult.method.AddReciveSize(buff.length);
                    }
                    else
                    {
                        info.call.SetResult(null);
                    }
                    break;
                }
                else
                {
                    info.call.SetResult(null);
                }
            }
        }

        /// <summary>
        /// An empty buffer returns null and leaves msg untouched; otherwise msg itself is filled
        /// and returned.
        /// </summary>
        public MessageCall Load(MessageCall msg , SysBuffer buff)
        {
            if (buff.length > 0)
            {
                readStream.ReSet(buff.data, 0, buff.length);
                msg.Load(reader);

                if (msg.method != null)
                    msg.method.AddReciveSize(buff.length);
                
                return msg;
            }
            return null;
        }

        /// <summary>
        /// A null result from invoke becomes an empty SysBuffer.
        /// </summary>
        public SysBuffer Call(object target , bool _isEnsure, MessageCall call)
        {
            var result = call.invoke(transformContext, _isEnsure, target);
            if (result == null)
            {
                return new SysBuffer();
            }

            writeStream.Position = 0;
            result.Save(writer);

            SysBuffer buff;
            var len = (int)this.writeStream.Position;
            buff.data = new byte[len];
            this.writeStream.Position = 0;
            this.writeStream.Read(buff.data, 0, buff.length);

            return buff;
        }
        /// <summary>
        /// Deserialises into the shared tempMsg. An empty input buffer, or a call with no result,
        /// yields an empty SysBuffer.
        /// </summary>
        public SysBuffer Call(object target, bool _isEnsure, SysBuffer buff)
        {
            if (buff.length > 0)
            {
                readStream.ReSet(buff.data, 0, buff.length);
                tempMsg.Load(reader);
                if (tempMsg.method != null)
                    tempMsg.method.AddReciveSize(buff.length);
                // the reused message's run values are the last call's: this call's come from its own params
                tempMsg.runParams = ArrayPool<object>.zero;

                var result = tempMsg.invoke(this.transformContext, _isEnsure, target);
                if (result == null)
                {
                    return new SysBuffer();
                }


                //send Result
                writeStream.Position = 0;
                result.Save(writer);
                
                SysBuffer ret_buff;
                var len = (int)this.writeStream.Position;
                ret_buff.data = new byte[len];
                this.writeStream.Position = 0;
                this.writeStream.Read(ret_buff.data, 0, ret_buff.length);

                return ret_buff;
            }
            return new SysBuffer();
        }

        struct msgInfo
        {
            public Guid guid;
            public MessageCall call;
        }
    }
}
