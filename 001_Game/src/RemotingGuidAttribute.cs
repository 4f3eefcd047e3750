/*
 * Tags a type with an eRemotingObjectType value, narrowed to one byte for MsgType8Attribute.
 */
using Game.Messages;

namespace Game
{
    public class RemotingGuidAttribute : MsgType8Attribute
    {
        public RemotingGuidAttribute(eRemotingObjectType _type)
            : base((byte)_type)
        { }
    }
}
