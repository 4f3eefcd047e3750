/*
 * Delegates for a received message and for an error, and a receiver exposing its remoting type and
 * target object.
 */
using Game.Messages;
using System;

namespace Game.NetObject
{
    public delegate void CallReciveMessageFun(IMessage msg);

    public delegate void ErrorDel(Exception e);

    public interface IMessageReciver
    {
        RemotingTypeCatch localType { get; }
        object target { get; }
    }
}
