/*
 * Low-level channel contract: connection state, local and remote endpoints, a sink for received
 * data, error and dispose events, and send, flush and close operations.
 */
using System;
using System.IO;
using System.Net.Sockets;

namespace Game.Net
{
    /// <summary>
    /// Receive callback given the SocketHandler; unlike the channel events, it gets no IChannel
    /// argument.
    /// </summary>
    public delegate void EventChannelRecive(SocketHandler socket);

    /// <summary>
    /// 底层通道接口
    /// </summary>
    public interface IChannel
    {
        /// <summary>
        /// The handler types EventChannelError and EventChannelDispose are declared in
        /// IChannelSink.cs.
        /// </summary>
        event EventChannelError ChannelError; // 事件
        event EventChannelDispose ChannelDispose;
        /// <summary>
        /// Received socket data goes to this sink's OnRecive.
        /// </summary>
        IChannelSink channelSink { get; }
        //是否还有数据要发送
        bool hasSendData { get; }

        bool IsConnected { get; }
        bool IsClosed { get; }
        Object data { get; set; }

        //远端IP端口
        string remoteIP { get; }
        int remotePort { get; }
        //本地IP端口
        string localIP { get; }
        int localPort { get; }

        //发送数据
        void Send(SendHandle _SendHandle);
        //发送已有数据
        void Flush();

        //关闭通道
        void Close();

        /// <summary>
        /// 关闭接受
        /// </summary>
        void ShutdownReciv();
    }

    /// <summary>
    /// 发送回调方法
    /// </summary>
    public delegate void SendHandle(BinaryWriter writer);
}
