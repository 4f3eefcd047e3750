using System;

namespace Game.NetObject
{
    /// <summary>
    /// A sequenced message arrived with another id than the one expected next.
    /// </summary>
    public class MessageSerializeIDExeption : Exception
    {
        public readonly uint id;
        public readonly uint expectedID;

        public MessageSerializeIDExeption(uint _id, uint _expectedID)
            : base(string.Format("message id {0} received, {1} expected", _id, _expectedID))
        {
            id = _id;
            expectedID = _expectedID;
        }
    }
}
