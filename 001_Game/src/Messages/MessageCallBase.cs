/*
 * Shared base for call and result messages, carrying the target method and an 8-bit message id and
 * defining the wire layout. Save writes the type key byte, the method key as a 7-bit encoded int
 * and the id byte, then lets subclasses write parameters. Load reads the same fields, resolves the
 * method through GameRemotingTypeMgr.singleton and then reads parameters. Ids cycle from 0 to 254,
 * and 255 means no id.
 */
using Game.IO;
using System;
using System.IO;
namespace Game.Messages
{
    public class MessageCallBase : IMessage
    {
        public enum eMessageFlag
        {
            Ensure = 1,
        }
        private const int FlagStartIndex = 14;
        private const ushort Marks16bit = 16383;
        public const int MaxMethodID = 16383;
        public const uint ID_COUNT = 255u;
        public const uint MaxID = 254u;
        public const uint MaxProcessMsgCount = 127u;
        public const uint invalidataID = 255u;
        protected MethodCallInfo mLastMethod;
        protected MethodCallInfo mMethod;
        protected uint mID = 255u;
        /// <summary>
        /// Tells whether id lies within the 127 ids starting at min, counting across the wrap from
        /// 254 to 0. Example: min 200 and id 10 give 10 + 255 = 265, which is inside 200..326, so
        /// the result is true; id 199 gives 454, so false.
        /// </summary>
        public static bool InSameCycle(uint id, uint min)
        {
            uint cycleEnd = min + 127u;
            if (id < min)
            {
                id += 255u;
            }
            return min <= id && id < cycleEnd;
        }
        /// <summary>
        /// Next id in the cycle; 254 wraps to 0.
        /// </summary>
        public static uint NexID(uint id)
        {
            id += 1u;
            if (id > 254u)
            {
                return 0u;
            }
            return id;
        }
        /// <summary>
        /// Previous id in the cycle; 0 wraps to 254.
        /// </summary>
        public static uint ProID(uint id)
        {
            if (id <= 0u)
            {
                return 254u;
            }
            return id -= 1u;
        }
        /// <summary>
        /// Clears the method and id for pooling; mLastMethod is kept.
        /// </summary>
        public virtual void Release()
        {
            this.mMethod = null;
            this.mID = 255u;
        }
        public virtual string contexInfo
        {
            get
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Sets both the current and the last method; a null method is logged with a stack trace
        /// but still stored.
        /// </summary>
        protected void SetMethodCall(MethodCallInfo _method)
        {
            this.mMethod = _method;
            this.mLastMethod = this.mMethod;
            if (this.method == null)
            {
                SafeLog.LogError.Invoke("make message error! not find method,{0}", Environment.StackTrace);
            }
        }
        public uint id
        {
            get
            {
                return this.mID;
            }
        }
        public void SetID(uint _id)
        {
            this.mID = _id;
        }
        public virtual MessageType GetMsgType()
        {
            return MessageType.Call;
        }
        public MethodCallInfo method
        {
            get
            {
                return this.mMethod;
            }
        }
        public bool iaValidata
        {
            get
            {
                return this.mMethod != null;
            }
        }
        /// <summary>
        /// Errors are logged with the message's context text and rethrown to the caller.
        /// </summary>
        public void Load(BinaryReader reader)
        {
            try
            {
                this.LoadImp(reader, GameRemotingTypeMgr.singleton);
            }
            catch (Exception ex)
            {
                SafeLog.LogError.Invoke("load msg error {0},error!{1}", new object[]
                {
                    this.contexInfo,
                    ex.Message
                });
                throw ex;
            }
        }
        public void Save(BinaryWriter writer)
        {
            try
            {
                this.SaveImp(writer);
            }
            catch (Exception ex)
            {
                SafeLog.LogError.Invoke("Save msg error {0},error!{1}", new object[]
                {
                    this.contexInfo,
                    ex.Message
                });
                throw ex;
            }
        }
        /// <summary>
        /// Throws when either the type key or the method key is unknown, before any parameter is
        /// read.
        /// </summary>
        protected virtual void LoadImp(BinaryReader reader, RemotingTypeCatchMgr callCatch)
        {
            Stream baseStream = reader.BaseStream;
            RemotingTypeCatch.Key key = default(RemotingTypeCatch.Key);
            key.mTypeKey = reader.ReadByte();
            key.mMethodKey = (ushort)SerilaseEx.Read7BitEncodedInt(reader);
            this.mID = (uint)reader.ReadByte();
            RemotingTypeCatch remotingTypeCatch = callCatch.FindTypeByID(key.mTypeKey);
            if (remotingTypeCatch == null)
            {
                throw new Exception("error!not find mRemotingType by id:" + key.mTypeKey);
            }
            this.mMethod = remotingTypeCatch.FindByID(key);
            if (this.mMethod == null)
            {
                throw new Exception(string.Format("error!not find {0} mMethod by id:{1}", remotingTypeCatch.fullName, key.mMethodKey));
            }
            this.ReadParams(baseStream);
        }
        protected virtual void ReadParams(Stream s)
        {
        }
        protected virtual void WriteParams(Stream s)
        {
        }
        /// <summary>
        /// Requires a method; the field order here must match LoadImp.
        /// </summary>
        protected virtual void SaveImp(BinaryWriter writer)
        {
            Stream baseStream = writer.BaseStream;
            if (this.mMethod == null)
            {
                throw new Exception(string.Format("no set method {0}", this.contexInfo));
            }
            writer.Write(this.mMethod.id.mTypeKey);
            SerilaseEx.Write7BitEncodedInt(writer, (int)this.mMethod.id.mMethodKey);
            writer.Write((byte)this.mID);
            this.WriteParams(baseStream);
        }
        /// <summary>
        /// Sets or clears bits in a flag byte. Example: value 3 with flag 1 cleared becomes 2.
        /// GetFlag is true if any bit of flag is set.
        /// </summary>
        public static class ByteFlageOP
        {
            public static void SetFlage(ref byte _ov, bool v, byte flag)
            {
                if (v)
                {
                    _ov |= flag;
                    return;
                }
                uint mask = ~(uint)flag;
                _ov &= (byte)mask;
            }
            public static bool GetFlag(byte _ov, byte flag)
            {
                return (_ov & flag) > 0;
            }
        }
    }
}
