/*
 * Tracks requests waiting for a reply, keyed by Guid, and runs each one's callback once when it
 * leaves the queue. The callback gets the reply buffer on a match, or an empty SysBuffer on
 * timeout or when a later request's reply arrives first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.IO;
using Game.Messages;

namespace Game.NetObject
{
    // 用于请求反馈接收处理
    public class TranseMessageHelper
    {
        struct MsgInfo
        {
            public Guid guid;
            public Action<Guid,SysBuffer> callback;
            public int time;
        }

        /// <summary>
        /// Entries are kept in send order and each is stamped with the current second; Update
        /// checks only the front entry.
        /// </summary>
        Queue<MsgInfo> MessageInfos = new Queue<MsgInfo>();
        int TimeOut = 15;
        public TranseMessageHelper( int _TimeOut)
        {
            this.TimeOut = _TimeOut;
        }
        public void Update(TimeInfo t)
        {
            while (MessageInfos.Count > 0)
            {
                var info = MessageInfos.Peek();
                // For example, an entry stamped 100 with TimeOut 15 expires once t.second reaches
                // 115.
                if (t.second < info.time + TimeOut)
                    break;
                MessageInfos.Dequeue();
                if (info.callback != null)
                    info.callback(info.guid, new SysBuffer());
            }
        }

        public void AddMessage(Guid msg_guid, Action<Guid, SysBuffer> callback )
        {
            MessageInfos.Enqueue(new MsgInfo()
                {
                    guid = msg_guid,
                    time = TimeMgr.singleton.second,
                    callback = callback
                });
        }

        public void RemoveMessage(Guid msg_guid, SysBuffer buff)
        {
            // An unknown guid leaves the queue untouched. Otherwise every entry ahead of the match
            // is dequeued with an empty buffer.
            if (!MessageInfos.Any(m => m.guid == msg_guid))
                return;
            while (MessageInfos.Count > 0)
            {
                var info = MessageInfos.Dequeue();
                if (info.guid == msg_guid)
                {
                    if (info.callback != null)
                        info.callback(info.guid, buff);
                    break;
                }
                else
                {
                    if (info.callback != null)
                        info.callback(info.guid, new SysBuffer());
                }
            }
        }
    }
}
