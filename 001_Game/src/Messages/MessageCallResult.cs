/*
 * Reply to a MessageCall. It names the same method and carries the id of the call it answers
 * (resultMsgID), an ensure flag and the return value. After the base fields, the wire form adds a
 * flags byte, the answered id as a 7-bit encoded int, and the value written by the method's return
 * type serializer.
 */
using Game.IO;
using System;
using System.IO;
namespace Game.Messages
{
    public class MessageCallResult : MessageCallBase
    {
        private object mResult;
        /// <summary>
        /// Bit 1 is the ensure flag.
        /// </summary>
        protected byte mMessageFlags;
        private uint mResultMsgID = 255u;
        public bool isEnsure
        {
            get
            {
                return MessageCallBase.ByteFlageOP.GetFlag(this.mMessageFlags, 1);
            }
        }
        /// <summary>
        /// Resets for pooling; resultMsgID goes back to 255, meaning no id.
        /// </summary>
        public override void Release()
        {
            base.Release();
            this.mResult = null;
            this.mResultMsgID = 255u;
            this.mMessageFlags = 0;
        }
        public override string contexInfo
        {
            get
            {
                if (this.method != null)
                {
                    return string.Format("Call Result id:{0}, result msg id:{1} {2}.{3} . result:{4}", new object[]
                    {
                        this.mID,
                        this.mResultMsgID,
                        this.method.remotingType.fullName,
                        this.method.name,
                        this.mResult
                    });
                }
                return string.Format("Call Result id:{0}, result msg id:{1} , method null , result:{2}", this.mID, this.mResultMsgID, this.mResult);
            }
        }
        /// <summary>
        /// Only the ensure bit of the flags changes here.
        /// </summary>
        public void Init(uint _ResultMsgID, bool _isEnsure, MethodCallInfo _method, object _result)
        {
            base.SetMethodCall(_method);
            this.mResultMsgID = _ResultMsgID;
            this.mResult = _result;
            MessageCallBase.ByteFlageOP.SetFlage(ref this.mMessageFlags, _isEnsure, 1);
        }
        public uint resultMsgID
        {
            get
            {
                return this.mResultMsgID;
            }
        }
        public object result
        {
            get
            {
                return this.mResult;
            }
        }
        public override MessageType GetMsgType()
        {
            return MessageType.Return;
        }
        /// <summary>
        /// A return type serializer is required; without one, loading fails after the header fields
        /// have already been read.
        /// </summary>
        protected override void LoadImp(BinaryReader reader, RemotingTypeCatchMgr callCatch)
        {
            Stream baseStream = reader.BaseStream;
            base.LoadImp(reader, callCatch);
            this.mMessageFlags = reader.ReadByte();
            this.mResultMsgID = (uint)SerilaseEx.Read7BitEncodedInt(reader);
            if (this.mMethod.returnTypeSerializer != null)
            {
                this.mResult = this.mMethod.returnTypeSerializer.Deserialize(baseStream, null);
                return;
            }
            throw new Exception(string.Format("LoadImp returnTypeSerializer is null: msg:{0}", this.contexInfo));
        }
        /// <summary>
        /// Both checks run before any of this message's bytes are written, so a missing method or
        /// serializer throws without writing a partial body.
        /// </summary>
        protected override void SaveImp(BinaryWriter writer)
        {
            Stream baseStream = writer.BaseStream;
            if (this.mMethod == null)
            {
                throw new Exception(string.Format("no set method {0}", this.contexInfo));
            }
            if (this.mMethod.returnTypeSerializer == null)
            {
                throw new Exception(string.Format("SaveImp returnTypeSerializer is null: msg:{0}", this.contexInfo));
            }
            base.SaveImp(writer);
            writer.Write(this.mMessageFlags);
            SerilaseEx.Write7BitEncodedInt(writer, (int)this.mResultMsgID);
            this.mMethod.returnTypeSerializer.Serialize(baseStream, this.result);
        }
    }
}
