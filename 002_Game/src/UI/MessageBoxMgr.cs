/*
 * Queues dialog requests and shows them one at a time. Open shows a request at once only when the
 * queue is empty and otherwise queues it; AddToOpen always just queues. Update returns while a
 * started request still has its view, ends started requests whose view is gone, opens the first
 * request not yet started, then closes and removes ended ones. MessgeBoxRequest holds each
 * request's status (None, Start, End) and turns the dialog's OK and cancel into eEvent values for
 * MessageBoxEvent or a subclass override.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.UI
{
    /// <summary>
    //客户端提示框管理器
    //作用：显示Messagebox  该管理器的弹框应该每次弹出成功以后才发消息到服务器
    //用法：先open 提示框的请求  调用update走请求队列，一个个弹出请求，
    /// </summary>
    public class MessageBoxMgr : Singleton<MessageBoxMgr>
    {
        GameObject m_MsgboxBind;
        /// <summary>
        /// Set to the request last opened; Update resets it to null before searching, so it stays
        /// null when nothing could start.
        /// </summary>
        MessgeBoxRequest m_CurMessageBox = null;
        List<MessgeBoxRequest> m_MessgeBoxs = new List<MessgeBoxRequest>();


        public void Update()
        {
            if (m_MessgeBoxs.Count <= 0) { return; }

            //检查有没开始的Messge
            MessgeBoxRequest Item;
            // First pass: a started request whose MessageBox is gone is ended; if one is still
            // shown, Update stops here so no second dialog opens.
            for (int i = 0; i < m_MessgeBoxs.Count; i++)
            {
                Item = m_MessgeBoxs[i];
                if (null != Item)
                {
                    //检查有没已经激活的Messge
                    if (Item.HasStart())
                    {
                        if (!Item.IsEnable())
                        {
                            Item.End();
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }

            //弹出一个等待框
            m_CurMessageBox = null;
            // Second pass opens only the first request still in None, so requests appear in the
            // order they were added.
            for (int i = 0; i < m_MessgeBoxs.Count; i++)
            {
                Item = m_MessgeBoxs[i];
                if (null != Item)
                {
                    if (Item.IsCanStart())
                    {
                        m_CurMessageBox = Item;
                        Item.Open();
                        break;
                    }
                }
            }

            // Third pass steps i back after RemoveAt so the element shifted into slot i is not
            // skipped. Trace: after OK on request A, OnResult marks A ended; the next Update finds
            // nothing started, opens B, then closes and removes A.
            for (int i = 0; i < m_MessgeBoxs.Count; i++)
            {
                Item = m_MessgeBoxs[i];
                if (null == Item)
                {
                    m_MessgeBoxs.RemoveAt(i);
                    i--;
                    continue;
                }
                if (Item.HasEnd())
                {
                    Item.Close();
                    m_MessgeBoxs.RemoveAt(i);
                    i--;
                }
            }
        }

        private void Clear()
        {
            m_MessgeBoxs.Clear();
        }


        //提示框请求
        public void Open(MessgeBoxRequest pMessgeBox)
        {
            if (null == pMessgeBox) return;
            // With requests already waiting, the new one is only appended and a later Update opens
            // it once those ahead have ended.
            if (m_MessgeBoxs.Count > 0)
            {
                AddToOpen(pMessgeBox);
            }
            else
            {
                m_CurMessageBox = pMessgeBox;
                m_MessgeBoxs.Add(pMessgeBox);
                pMessgeBox.Open();
            }
        }

        /// <summary>
        /// Never opens, even on an empty queue; the request waits for the next Update. Null is not
        /// filtered here, but Update drops null entries.
        /// </summary>
        public void AddToOpen(MessgeBoxRequest pMessgeBox)
        {
            m_MessgeBoxs.Add(pMessgeBox);
        }

        /// <summary>
        /// Queues only when the id exists in the Msgbox table; otherwise nothing happens.
        /// </summary>
        public void AddSimpleMsgbox(int msgid, bool needCancel = false)
        {
            Msgbox_TableItem msg = TableMgr.singleton._Msgbox.GetItemByID(msgid);
            if (msg == null) { return; }

            MessgeBoxRequest pMessgeBox = new MessgeBoxRequest(msgid, needCancel);
            AddToOpen(pMessgeBox);
        }

        /// <summary>
        /// Returns null for an unknown id, else the request so the caller can subscribe to
        /// MessageBoxEvent; that works after Open because the event is raised only on a click.
        /// </summary>
        public MessgeBoxRequest ShowSimpleMsgbox(int msgid, bool needCancel = false)
        {
            Msgbox_TableItem msg = TableMgr.singleton._Msgbox.GetItemByID(msgid);
            if (msg == null) { return null; }

            MessgeBoxRequest pMessgeBox = new MessgeBoxRequest(msgid, needCancel);
            Open(pMessgeBox);
            return pMessgeBox;
        }

        /// <summary>
        /// Formats the table message before opening, e.g. "Need {0} gold" with pars {100} becomes
        /// "Need 100 gold". For a non-zero id MessageBox.Show then shows this as custom context but
        /// takes the title from the table, since no TitleParams are set.
        /// </summary>
        public MessgeBoxRequest ShowReplaceMsgBox(int msgid, bool needCancel = false, params object[] pars)
        {
            Msgbox_TableItem msg = TableMgr.singleton._Msgbox.GetItemByID(msgid);
            if (msg == null) { return null; }
            string str;

            if (pars == null)
                str = msg.m_msg;
            else
                str = string.Format(msg.m_msg, pars);

            return ShowSimpleMsgbox(msgid, msg.m_title, str, needCancel);
        }

        /// <summary>
        /// With id 0 MessageBox shows title and msg exactly as given.
        /// </summary>
        public MessgeBoxRequest ShowSimpleMsgbox(int msgID, string title, string msg, bool needCancel = false)
        {
            MessgeBoxRequest pMessgeBox = new MessgeBoxRequest(msgID, title, msg, needCancel);

            Open(pMessgeBox);

            return pMessgeBox;
        }

        public MessgeBoxRequest GetCurMessageBox()
        {
            return m_CurMessageBox;
        }

        //关闭某msg的MessageBox
        public void CloseMsg(int id)
        {
            // Only the view UIMgr finds under "MessageBox" is checked; if it holds another id
            // nothing closes. A request whose view is closed here keeps status Start, and the next
            // Update ends it.
            var view = Singleton<UIMgr>.singleton.Find("MessageBox");
            if (view != null)
            {
                var messageBox = view.view as MessageBox;
                if (messageBox != null && messageBox.msgId == id)
                {
                    messageBox.Close();
                }
            }
        }
    }




    /// <summary>
    /// Raises eventClickOk only on OK; because OnResultImp is overridden, MessageBoxEvent is never
    /// raised and cancel reaches no listener.
    /// </summary>
    class NoMoneyMessageBox : MessgeBoxRequest
    {
        int mMomey;
        public delegate void ClickOk();
        public event ClickOk eventClickOk;


        public NoMoneyMessageBox(int MessgeboxResID, bool NeedCancel, int money)
            : base(MessgeboxResID, NeedCancel)
        {
            mMomey = money;
        }

        public override void OnResultImp(eEvent _Event)
        {
            if (_Event == eEvent.eEventOK)
            {
                if (null != eventClickOk)
                {
                    eventClickOk();
                }
            }
        }



        /// <summary>
        /// Always takes the table text for its id, or an empty string when the id is missing.
        /// </summary>
        public override String GetContext()
        {
            Msgbox_TableItem item = TableMgr.singleton._Msgbox.GetItemByID(GetResID());
            if (item != null)
            {
                return item.m_msg;
            }
            return string.Empty;
        }
    };

    /// <summary>
    ///   包含字符信息的提示框。，根据  tableID  加载指定的提示信息。
    /// </summary>
    public class MessgeBoxRequest
    {

        public enum eEvent
        {
            eEventOK = 0,
            eEventCancel,
            eEventTimeOut
        }

        /// <summary>
        /// None until Open, Start once opened, End after a result or when Update finds the view
        /// gone; Update opens only None and removes only End.
        /// </summary>
        public enum eStatus
        {
            eStatusNone,
            eStatusStart,	//打开
            eStatusEnd,     //关闭                
        }

        public delegate void MessageBoxHandle(eEvent _Event);

        int m_res_id;
        bool m_has_cancel;
        eStatus m_Status = eStatus.eStatusNone;		//本CLASS的状态




        string m_msg;	//铁信息
        /// <summary>
        /// Null when built with the two-argument constructor; GetTitle returns it unchanged.
        /// </summary>
        string m_title;	      //如果是空  则弹框  取resID默认的标题，真对不同语言区分


        public MessageBox m_Msgbox;
        object[] mTitleParams;
        object[] mPirseParams;

        public event MessageBoxHandle MessageBoxEvent;


        public MessgeBoxRequest(int MessgeboxResID, bool NeedCancel = false)
        {
            m_res_id = MessgeboxResID;
            m_has_cancel = NeedCancel;
        }
        public MessgeBoxRequest(int MessgeboxResID, string MessageboxTitle, string MessageboxMsg, bool NeedCancel)
        {
            m_res_id = MessgeboxResID;
            m_title = MessageboxTitle;
            m_msg = MessageboxMsg;
            m_has_cancel = NeedCancel;
        }

        public MessgeBoxRequest TitleParams(params object[] args)
        {
            mTitleParams = args;
            return this;
        }
        public MessgeBoxRequest ReplaceParams(params object[] args)
        {
            mPirseParams = args;
            return this;
        }

        /// <summary>
        /// Status becomes Start even when Create returns null, so the next Update's IsEnable sees
        /// no view and ends the request instead of trying to open it again.
        /// </summary>
        public void Open()
        {
            m_Msgbox = MessageBox.Create(m_res_id, GetTitle(), GetContext(), mTitleParams, mPirseParams, GetHasCancel());
            if (m_Msgbox != null)
            {
                // These wrappers turn the dialog's events into OnResult calls, which mark the
                // request ended.
                m_Msgbox.onOk += delegate { OnResult(eEvent.eEventOK); };
                m_Msgbox.onCancel += delegate { OnResult(eEvent.eEventCancel); };
            }

            m_Status = eStatus.eStatusStart;
        }

        public void Close()
        {
            // A second Close, or one after the view is gone, does nothing.
            if (m_Msgbox == null) { return; }

            Singleton<UIMgr>.singleton.Close(m_Msgbox.window);
            m_Msgbox = null;
        }


        //显示了
        public bool IsEnable()
        {
            // The bool check on a Unity object treats a destroyed MessageBox as gone, which is how
            // Update notices a view closed elsewhere.
            if (!m_Msgbox)
            {
                return false;
            }

            if (m_Status == eStatus.eStatusNone)
            {
                return false;
            }
            return true;
        }

        //销毁了
        public void End()
        {
            m_Status = eStatus.eStatusEnd;
            Close();
        }

        //可以被弹出
        public virtual bool IsCanStart()
        {
            // Virtual so a subclass can hold a request back; the base allows any request still in
            // None.
            if (eStatus.eStatusNone == m_Status)
            {
                return true;
            }
            return (false);
        }

        //已经弹出
        public bool HasStart()
        {
            return eStatus.eStatusStart == m_Status;
        }

        //已经结束
        public bool HasEnd()
        {
            return eStatus.eStatusEnd == m_Status;
        }

        //点击结果
        public void OnResult(eEvent _Event)
        {
            // Status changes before the handler runs, so the request is removed on the next Update
            // whatever the handler does.
            m_Status = eStatus.eStatusEnd;
            OnResultImp(_Event);
        }


        public int GetResID()
        {
            return m_res_id;
        }


        public bool GetHasCancel()
        {
            return m_has_cancel;
        }

        //重载去做自定义
        public virtual void OnResultImp(eEvent _Event)
        {
            if (null == MessageBoxEvent)
            {
                return;
            }
            MessageBoxEvent(_Event);
        }

        public virtual String GetContext()
        {
            // A message from the four-argument constructor wins; otherwise the table message for
            // the id, or empty if the id is missing.
            if (m_msg != null)
            {
                return m_msg;
            }
            else
            {
                //客户端id的处理方式
                Msgbox_TableItem item = TableMgr.singleton._Msgbox.GetItemByID(m_res_id);

                if (item != null)
                {
                    return item.m_msg;
                }
                return string.Empty;
            }
        }


        public virtual String GetTitle()
        {
            return m_title;
        }

    }

}
