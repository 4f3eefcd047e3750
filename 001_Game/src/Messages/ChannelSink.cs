/*
 * Frames remote-call messages on a byte stream and turns incoming bytes back into messages. Each
 * frame is a 4-byte header followed by the body. The header's low 30 bits hold the body length and
 * its top 2 bits hold the message type. WriteMessage writes a placeholder header, lets the message
 * save its body, then seeks back and rewrites the header with the measured length. OnRecive
 * decodes whole frames straight from the socket; when a header or body has only partly arrived, it
 * copies the bytes into a private buffer and finishes the frame on later calls. MessageAlloc hands
 * out message objects by type, most of them pooled, and DestroyMessage releases pooled ones and
 * returns them.
 */
using Game.IO;
using Game.Net;
using System;
using System.IO;
namespace Game.Messages
{
    /// <summary>
    /// Header packed into one uint, which BinaryWriter writes little-endian. Example: length 100
    /// with type 1 packs to 100 | (1 &lt;&lt; 30) = 1073741924; Load masks that back to 100 and
    /// shifts it down to type 1. Only two bits carry the type, so the type value must be below 4.
    /// </summary>
    public struct MessageHeder
    {
        public const uint SerialLengthFlag = 1073741823;
        public const int MAX_BYTE_COUNT = 10485760;
        private const byte SerialTypeMoveBits = 30;
        public int length;
        public byte msgType;
        /// <summary>
        /// Reads the 4 header bytes and throws for a length above MAX_BYTE_COUNT, before any body
        /// byte is read.
        /// </summary>
        public void Load(BinaryReader reader)
        {
            uint packed = reader.ReadUInt32();
            this.length = (int)(packed & 1073741823u);
            this.msgType = (byte)(packed >> 30);
            if (this.length > MAX_BYTE_COUNT)
            {
                throw new Exception(string.Format("message length error! length = {0}", this.length));
            }
        }
        /// <summary>
        /// The length goes in unshifted, so it has to fit in the low 30 bits; the type is shifted
        /// into the top two.
        /// </summary>
        public void Save(BinaryWriter writer)
        {
            uint packed = (uint)this.length;
            packed |= (uint)((uint)this.msgType << 30);
            writer.Write(packed);
        }
        public static MessageHeder make(int _size, MessageType msgType)
        {
            return new MessageHeder
            {
                length = _size,
                msgType = (byte)msgType
            };
        }
        public const int MSG_HEDER_LENGTH = 4;
        /// <summary>
        /// Reads a header from the reader's current position and throws the same way Load does.
        /// </summary>
        public static MessageHeder make(BinaryReader reader)
        {
            MessageHeder result = default(MessageHeder);
            result.Load(reader);
            return result;
        }
    }
    /// <summary>
    /// Message factory keyed by the header type. Call, Return and ReturnEvent objects come from
    /// BlockPool and are meant to go back through DestroyMessage; a SerialNumber message is
    /// allocated fresh each time.
    /// </summary>
    public static class MessageAlloc
    {
        public static IMessage CreateMessage(byte type)
        {
            return MessageAlloc.CreateMessage((MessageType)type);
        }
        public static MessageCall CreateMessageCall()
        {
            return BlockPool<MessageCall>.Pop();
        }
        public static MessageCallResult CreateMessageCallResult()
        {
            return BlockPool<MessageCallResult>.Pop();
        }
        public static MessageEventResult CreateMessageEventResult()
        {
            return BlockPool<MessageEventResult>.Pop();
        }
        /// <summary>
        /// Any type outside the four handled here throws, so an unexpected header type stops
        /// decoding.
        /// </summary>
        public static IMessage CreateMessage(MessageType _type)
        {
            if (_type == MessageType.Call)
            {
                return BlockPool<MessageCall>.Pop();
            }
            if (_type == MessageType.Return)
            {
                return BlockPool<MessageCallResult>.Pop();
            }
            if (_type == MessageType.SerialNumber)
            {
                return new MessageSerialNumber();
            }
            if (_type == MessageType.ReturnEvent)
            {
                return BlockPool<MessageEventResult>.Pop();
            }
            throw new Exception(string.Format("not find CreateMessage Type {0}", _type));
        }
        /// <summary>
        /// Each pooled type is released (its fields reset) before it is pushed back, so the next
        /// Pop starts from reset fields. Any other message type is left untouched.
        /// </summary>
        public static void DestroyMessage(IMessage msg)
        {
            MessageCall messageCall = msg as MessageCall;
            if (messageCall != null)
            {
                messageCall.Release();
                BlockPool<MessageCall>.Push(messageCall);
            }
            MessageCallResult messageCallResult = msg as MessageCallResult;
            if (messageCallResult != null)
            {
                messageCallResult.Release();
                BlockPool<MessageCallResult>.Push(messageCallResult);
            }
            MessageEventResult messageEventResult = msg as MessageEventResult;
            if (messageEventResult != null)
            {
                messageEventResult.Release();
                BlockPool<MessageEventResult>.Push(messageEventResult);
            }
        }
    }
    public class ChannelSink : IChannelSink
    {
        private EventChannelReciveMessage OnReciveMessage;
        /// <summary>
        /// Receive state. AsycReadBuffLenth is -1 when no partial frame is pending; otherwise it is
        /// the number of bytes still to copy into ReciveBuffStream. hasAsyncHeder tells whether the
        /// buffered bytes are a header (false) or the body belonging to asyncHeder (true).
        /// </summary>
        private bool hasAsyncHeder;
        private MessageHeder asyncHeder;
        /// <summary>
        /// Created on the first partial read and reused afterwards; ReciveReader reads from it.
        /// </summary>
        private ChunkedMemoryStream ReciveBuffStream;
        private BinaryReader ReciveReader;
        private int AsycReadBuffLenth = -1;
        public ChannelSink(EventChannelReciveMessage reciveCallBack)
        {
            this.OnReciveMessage = reciveCallBack;
        }
        /// <summary>
        /// Decodes a frame whose whole body is already on the socket. The socket's reader is
        /// limited to the body length first. Any body bytes the message did not read are consumed
        /// afterwards, so the socket is left at the next header. The received size counts the body
        /// plus the 4 header bytes.
        /// </summary>
        private void loadFromSock(SocketHandler sock, MessageHeder heder)
        {
            sock.FixedSafeReaderLength(heder.length);
            IMessage message = MessageAlloc.CreateMessage(heder.msgType);
            if (message == null)
            {
                throw new Exception("msssage _type error !type =" + heder.msgType);
            }
            message.Load(sock.mSafeReader);
            if (!sock.mFixedLengthSafeReadStream.FoundEnd)
            {
                sock.mFixedLengthSafeReadStream.ReadToEnd();
            }
            if (message.method != null)
            {
                message.method.AddReciveSize(heder.length + MessageHeder.MSG_HEDER_LENGTH);
            }
            this.OnReciveMessage(sock, message);
        }
        /// <summary>
        /// Asks the socket for the outstanding byte count into the buffer and subtracts the number
        /// actually read, so reaching 0 means the header or body is complete.
        /// </summary>
        private void ReadMoreAsyc(SocketHandler sock)
        {
            if (this.ReciveBuffStream == null)
            {
                this.ReciveBuffStream = new ChunkedMemoryStream(SocketHandler.BufferPool);
                this.ReciveReader = new BinaryReader(this.ReciveBuffStream);
            }
            int readCount = sock.ReadInCatch(this.ReciveBuffStream, this.AsycReadBuffLenth);
            this.AsycReadBuffLenth -= readCount;
        }
        public void Clear()
        {
            this.ClearAsycBuffer();
        }
        /// <summary>
        /// Empties the buffer and returns to the idle state (-1), dropping any pending header.
        /// </summary>
        private void ClearAsycBuffer()
        {
            if (this.ReciveBuffStream != null)
            {
                this.ReciveBuffStream.Clear(true);
            }
            this.hasAsyncHeder = false;
            this.AsycReadBuffLenth = -1;
        }
        /// <summary>
        /// Decodes the body collected in the buffer; ReciveReader must already be rewound to its
        /// start.
        /// </summary>
        private void loadFromAsycBuffer(SocketHandler sock, MessageHeder heder)
        {
            IMessage message = MessageAlloc.CreateMessage(this.asyncHeder.msgType);
            if (message == null)
            {
                throw new Exception("msssage _type error !type =" + this.asyncHeder.msgType);
            }
            message.Load(this.ReciveReader);
            if (message.method != null)
            {
                message.method.AddReciveSize(heder.length + MessageHeder.MSG_HEDER_LENGTH);
            }
            this.OnReciveMessage(sock, message);
        }
        /// <summary>
        /// Acts only once the outstanding count hits 0. Without a pending header, the buffer holds
        /// exactly 4 header bytes. If the socket now has the whole body, the frame is decoded
        /// directly; otherwise the header is kept and body bytes start collecting. With a pending
        /// header, the buffer holds the full body and is decoded from there. Either way the buffer
        /// is cleared before the next frame.
        /// </summary>
        private void TryAsycReciveMsg(SocketHandler sock)
        {
            if (this.AsycReadBuffLenth == 0)
            {
                this.ReciveBuffStream.Position = 0L;
                if (!this.hasAsyncHeder)
                {
                    MessageHeder messageHeder = MessageHeder.make(this.ReciveReader);
                    if (sock.dataCount >= messageHeder.length)
                    {
                        this.loadFromSock(sock, messageHeder);
                        this.ClearAsycBuffer();
                        return;
                    }
                    // Clearing comes first because ClearAsycBuffer resets hasAsyncHeder and the
                    // count, which are then set for the body.
                    this.ClearAsycBuffer();
                    this.asyncHeder = messageHeder;
                    this.hasAsyncHeder = true;
                    this.AsycReadBuffLenth = messageHeder.length;
                    this.ReadMoreAsyc(sock);
                    return;
                }
                else
                {
                    this.loadFromAsycBuffer(sock, this.asyncHeder);
                    this.ClearAsycBuffer();
                }
            }
        }
        /// <summary>
        /// Loops while the socket reports unread bytes. When idle, at least 4 bytes are needed to
        /// parse a header; fewer are buffered as a partial header. A header whose body is fully
        /// present is decoded at once; otherwise the body starts buffering. While a frame is
        /// pending, more bytes are copied and the frame completes when the count reaches 0.
        /// Example: 6 bytes for a frame with a 10-byte body give a header plus 2 buffered body
        /// bytes, with 8 still outstanding.
        /// </summary>
        public void OnRecive(SocketHandler sock)
        {
            BinaryReader binaryReader = (BinaryReader)sock;
            while (sock.dataCount != 0)
            {
                if (this.AsycReadBuffLenth <= 0)
                {
                    if (sock.dataCount >= MessageHeder.MSG_HEDER_LENGTH)
                    {
                        MessageHeder messageHeder = MessageHeder.make(binaryReader);
                        if (sock.dataCount >= messageHeder.length)
                        {
                            this.loadFromSock(sock, messageHeder);
                        }
                        else
                        {
                            this.asyncHeder = messageHeder;
                            this.hasAsyncHeder = true;
                            this.AsycReadBuffLenth = messageHeder.length;
                            this.ReadMoreAsyc(sock);
                        }
                    }
                    else
                    {
                        this.AsycReadBuffLenth = MessageHeder.MSG_HEDER_LENGTH;
                        this.ReadMoreAsyc(sock);
                    }
                }
                else
                {
                    this.ReadMoreAsyc(sock);
                    this.TryAsycReciveMsg(sock);
                }
            }
        }
        /// <summary>
        /// Writes one framed message at the writer's current position. The body length is unknown
        /// until the body is saved. So a zero-length header is written, the body is saved and
        /// measured, and the header is overwritten in place before the end position is restored.
        /// Example: a header at 0 and a 37-byte body give bodyStart 4, an end of 41 and a stored
        /// length of 37.
        /// </summary>
        public static void WriteMessage(BinaryWriter writer, IMessage msg)
        {
            Stream baseStream = writer.BaseStream;
            long bodyLength = 0L;
            ChunkedMemoryStream chunkedMemoryStream = baseStream as ChunkedMemoryStream;
            MessageHeder messageHeder = MessageHeder.make(0, msg.GetMsgType());
            if (chunkedMemoryStream != null)
            {
                // A chunked stream is repositioned through its chunk position info rather than
                // through a plain Position.
                ChunkedMemoryStream.ChunkInfo headerInfo = chunkedMemoryStream.PositionInfo;
                messageHeder.Save(writer);
                long bodyStart = chunkedMemoryStream.Position;
                msg.Save(writer);
                ChunkedMemoryStream.ChunkInfo endInfo = chunkedMemoryStream.PositionInfo;
                bodyLength = endInfo.pos - bodyStart;
                // An over-long body is only logged and is still written; MessageHeder.Load on the
                // reading side throws for such a length.
                if (bodyLength > MessageHeder.MAX_BYTE_COUNT)
                {
                    SafeLog.LogWarning.Invoke("{0} ChannelSink.WriteMessage too long.size = {1}", new object[]
                    {
                        msg.contexInfo,
                        bodyLength
                    });
                }
                chunkedMemoryStream.PositionInfo = headerInfo;
                messageHeder.length = (int)bodyLength;
                messageHeder.Save(writer);
                chunkedMemoryStream.PositionInfo = endInfo;
            }
            else
            {
                messageHeder.Save(writer);
                long bodyStart = baseStream.Position;
                long headerStart = bodyStart - MessageHeder.MSG_HEDER_LENGTH;
                msg.Save(writer);
                long bodyEnd = baseStream.Position;
                bodyLength = bodyEnd - bodyStart;
                if (bodyLength > MessageHeder.MAX_BYTE_COUNT)
                {
                    SafeLog.LogWarning.Invoke("{0} ChannelSink.WriteMessage too long.size = {1}", new object[]
                    {
                        msg.contexInfo,
                        bodyLength
                    });
                }
                baseStream.Position = headerStart;
                messageHeder.length = (int)bodyLength;
                messageHeder.Save(writer);
                baseStream.Position = bodyEnd;
            }
            // Write statistics count body bytes only.
            if (msg.method != null)
            {
                msg.method.AddWriteSize(bodyLength);
            }
        }
        /// <summary>
        /// Queues a write on the channel that drains the stream's chunks in order. A written chunk
        /// is kept as the stream's spare chunk when it has none; otherwise its array goes back to
        /// the pool. A write error is logged and the channel is closed. A null writer makes the
        /// callback do nothing.
        /// </summary>
        public static void Send(IChannel channel, Game.IO.ChunkedQueueMemoryStream stream)
        {
            channel.Send(delegate(BinaryWriter writer)
            {
                if (writer != null)
                {
                    try
                    {
                        while (stream.hasChunk)
                        {
                            Game.IO.BuffChunk buffChunk = stream.PopFirstChunk();
                            writer.Write(buffChunk.data, buffChunk.offset, buffChunk.size);
                            if (stream.hasFreeChunk)
                            {
                                stream.pool.Push(buffChunk.data);
                            }
                            else
                            {
                                stream.PushFreeChunk(buffChunk);
                            }
                        }
                        stream.UpdateSize();
                    }
                    catch (Exception ex)
                    {
                        MyLog.LogError.Invoke("Send Message Error!{0}", new object[]
                        {
                            ex
                        });
                        channel.Close();
                    }
                }
            });
        }
    }
}
