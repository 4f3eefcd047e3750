/*
 * iOS chat backend in which every operation is an empty body, so calls through IChat do nothing on
 * this platform and TotalUnReadCount always reports zero.
 */
using UnityEngine;

namespace Game.Platform.IOS
{
    public class Chat : IChat
    {
        public Chat() { }

        //连接服务器
        public override void Connect(string uid, string token)
        {

        }
        //断开连接
        public override void Disconnect(bool isReceivePush)
        {

        }
        //打开对话
        public override void OpenConversation(string uid, string title, string bgcolor)
        {

        }
        //发送数据
        public override void SendMsg(string uid, string message, string roomid, string password)
        {

        }
        //所有会话未读数
        public override int TotalUnReadCount()
        {
            // Fixed zero with no native query behind it.
            return 0;
        }
        //同上，返回json数组
        public override void UnReadCountJson()
        {

        }

        //设置对应会话的用户资料
        public override void SetUserInfo(string uid, string nickname, string photouri)
        {
        }

        //移除会话信息
        public override void RemoveConversation(string uid)
        {

        }
        //警报音
        public override void DisableMessageAlertSound(bool disable)
        {

        }

        /// <summary>
        /// Empty like the rest; this subclass never raises the base class events either.
        /// </summary>
        public override void OpenSystemConversation()
        {

        }
        public override void SysUnReadCountJson()
        {

        }
        //系统会话未读数量
        public override void SysUnReadCount()
        {

        }
    }
}
