using System;
using Game.Messages;

namespace Game.NetObject
{
    public delegate void MessageErrorDel(bool isRecive, Game.Messages.IMessage msg, Exception e);

    /// <summary>
    /// IMessageTarget
    /// 发送消息目标接口 
    /// 具体完成消息的接收处理业务(所有要发送消息的都需要继承该接口)
    /// </summary>
    public interface IMessageSender
    {
        /// <summary>
        /// 本地类型ID
        /// </summary>
        RemotingTypeCatch remotingType { get; }
        /// <summary>
        /// 发送队列
        /// </summary>
        NetQueueBaseObject netQueue { get; }

        /// <summary>
        /// 通过解析方法名发送消息,需要确认消息是否已经返回
        /// </summary>
        IAsyncCall Send(string funName, params object[] args);

        /// <summary>
        /// 通过解析方法名发送消息,需要确认消息是否已经返回
        /// </summary>
        IAsyncCall Send(MethodCallInfo method, params object[] args);

        /// <summary>
        /// 发送消息 无返回
        /// </summary>
        void PostSend(string funName, params object[] args);

        /// <summary>
        /// 发送消息 无返回
        /// </summary>
        void PostSend(MethodCallInfo method, params object[] args);

        void PostSend(MessageCall msg);

        MessageCall Make(MethodCallInfo method, params object[] args);

        MessageCall Make(string funName, params object[] args);
    }
}
