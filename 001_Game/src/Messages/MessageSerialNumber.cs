/*
 * Carries only a serial number and an ensure flag. It saves them as one flag byte followed by the
 * serial number as a 7-bit int, and loads them back in that same order. It has no method, and
 * iaValidata always returns true.
 */
using System.IO;
using Game.IO;

namespace Game.Messages
{
    public class MessageSerialNumber : IMessage
    {
        private byte mMessageFlags;

        /// <summary>
        /// Stays 255 until Init or Load replaces it.
        /// </summary>
        private uint mSerialNumber = 255;

        public bool isEnsure
        {
            get
            {
                // Any nonzero loaded byte counts as ensure, not only the 1 that Init writes.
                return mMessageFlags > 0;
            }
        }
        public virtual string contexInfo {
			get {
				return string.Format ("MessageSerialNumber:isEnsure:{0} number:{1}", isEnsure, mSerialNumber);
			}
		}
        public void Init(bool _isEnsure, uint serialNumber)
        {
            mMessageFlags = _isEnsure ? (byte)1 : (byte)0;
            mSerialNumber = serialNumber;
        }

        public uint nextSerialNumber { get { return mSerialNumber; } }
        public MethodCallInfo method { get { return null; } }
        public bool iaValidata { get { return true; } }

        public MessageType GetMsgType()
        {
            return MessageType.SerialNumber;
        }

        public void Load(BinaryReader reader)
        {
            mMessageFlags = reader.ReadByte();
            mSerialNumber = (uint)reader.Read7BitEncodedInt();
        }

        public void Save(BinaryWriter writer)
        {
            writer.Write(mMessageFlags);
            // Values above int.MaxValue become negative ints here, and Load casts them back to
            // uint, so the bits are kept.
            writer.Write7BitEncodedInt((int)mSerialNumber);
        }
    }
}
