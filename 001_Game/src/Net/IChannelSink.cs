/*
 * Delegate types for channel error, received-message and dispose events, plus the sink that
 * handles received socket data and can be cleared.
 */
using System;

namespace Game.Net
{
    public delegate void EventChannelError(IChannel socket, Exception e);

    public delegate void EventChannelReciveMessage(IChannel socket, Game.Messages.IMessage msg);

    public delegate void EventChannelDispose(IChannel socket, bool RemotingDispose);

    public interface IChannelSink
    {
        void OnRecive(SocketHandler sock);
        void Clear();
    }

    /// <summary>
    /// Byte predicate that reports whether a single byte passes.
    /// </summary>
    public delegate bool ValidateByteDelegate(byte b);


}
