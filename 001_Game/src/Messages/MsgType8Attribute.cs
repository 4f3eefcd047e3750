using System;

namespace Game.Messages
{
    /// <summary>
    /// Gives a remoting interface its one-byte type id, the first byte of every message body.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    public class MsgType8Attribute : Attribute
    {
        public readonly byte id;

        public MsgType8Attribute(byte _id)
        {
            id = _id;
        }
    }
}
