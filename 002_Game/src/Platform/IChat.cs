/*
 * Abstract chat backend: platform subclasses implement connection, conversation and unread-count
 * operations, while the base class holds two events that OnMessageClick and ReGetToken raise when
 * anything is subscribed.
 */
using UnityEngine;
using System;

namespace Game.Platform
{
    public abstract class IChat
    {
        /// <summary>
        /// Protected, so only subclasses such as the iOS Chat create instances.
        /// </summary>
        protected IChat() { }

        /// <summary>
        /// Raised by OnMessageClick with the uid it receives; ChatCallback.onMessageClick forwards
        /// native clicks into that method.
        /// </summary>
        public event Action<string> onMessageClick;
        public event Action reGetToken;

        public void OnMessageClick(string uid)
        {
            // The null check lets the call happen with no subscribers without throwing.
            if (onMessageClick != null)
            {
                onMessageClick(uid);
            }
        }

        public void ReGetToken()
        {
            if (reGetToken != null)
            {
                reGetToken();
            }
        }

        #region 逻辑对外接口
        //连接服务器
        public abstract void Connect(string uid, string token);
        //打开对话
        public abstract void OpenConversation(string uid, string title, string bgcolor);
        //断开连接
        public abstract void Disconnect(bool isReceivePush);
        //发送数据
        public abstract void SendMsg(string uid, string message, string roomid, string password);
        //成功获取未读消息总数
        public abstract int TotalUnReadCount();
        //获取所有会话未读数
        public abstract void UnReadCountJson();
        //设置对应会话的用户资料
        public abstract void SetUserInfo(string uid, string nickname, string photouri);
        //移除会话
        public abstract void RemoveConversation(string uid);
        //屏蔽提示音
        public abstract void DisableMessageAlertSound(bool disable);
        //打开系统消息会话
        public abstract void OpenSystemConversation();
        //获取系统消息未读总数
        public abstract void SysUnReadCount();
        //获取系统消息会话列表
        public abstract void SysUnReadCountJson();
        #endregion
    }
}
