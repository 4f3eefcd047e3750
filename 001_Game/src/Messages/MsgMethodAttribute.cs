using System;

namespace Game.Messages
{
    /// <summary>
    /// Gives a method of a remoting interface its message id (unique within the interface, at most
    /// MessageCallBase.MaxMethodID).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class MsgMethodAttribute : Attribute
    {
        public readonly ushort id;

        public MsgMethodAttribute(ushort _id)
        {
            id = _id;
        }
    }
}
