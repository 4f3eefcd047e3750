/*
 * A dialog view filled from a Msgbox table row. Create packs its arguments into a Param and opens
 * the "MessageBox" view through UIMgr, which hands that Param to CreateImp and on to Show. Show
 * picks text or prefab buttons through ShowObj, then sets title and message from either the custom
 * strings or the table's format strings. OK and cancel clicks fire their event once and close the
 * view; if the view is destroyed with no click, DestroyImp reports cancel instead.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class MessageBox : View
    {
        #region UI引用
        [SerializeField]
        Text mTitle;
        [SerializeField]
        Text mMsg;
        [SerializeField]
        Text mCancelText;
        [SerializeField]
        Text mOKText1;
        [SerializeField]
        Text mOKText2;

        [SerializeField]
        Transform hasCancelTrans;
        [SerializeField]
        Transform noHasCancelTrans;
        [SerializeField]
        Transform canTrans;
        [SerializeField]
        Transform ok1Trans;
        [SerializeField]
        Transform ok2Trans;

        [SerializeField]
        GameObject canObj;
        [SerializeField]
        GameObject ok1Obj;
        [SerializeField]
        GameObject ok2Obj;

        #endregion

        /// <summary>
        /// Set by either button handler so DestroyImp knows a result was already reported.
        /// </summary>
        private bool HasOpraterEvent = false;   //是否响应过 确定或者取消事件
        public int msgId;
        public event DelegateT onOk;
        public event DelegateT onCancel;


        public class Param
        {
            public int mMsgID;
            public String mCustomTitle;
            public String mCustomContext;
            public Boolean mHasCancel;
            /// <summary>
            /// Both arrays default to a non-null value; Show runs string.Format whenever an array
            /// is non-null and uses the table text as is only when it is null.
            /// </summary>
            public object[] mTitleParams = ArrayPool<object>.zero;
            public object[] mContextParams = ArrayPool<object>.zero;
            public bool btnPosType = true;

            public Param(int msg_id)
            {
                mMsgID = msg_id;
            }

            public void SetTitleParams(params object[] _params)
            {
                mTitleParams = _params;
            }

            public void SetContextParams(params object[] _params)
            {
                mContextParams = _params;
            }
        }

        public static MessageBox Create(int msg_id, string title, string context, object[] tipar, object[] conpar, bool hasCancel = false)
        {
            Param val = new Param(msg_id);
            val.mCustomTitle = title;
            val.mCustomContext = context;
            val.mHasCancel = hasCancel;
            // Create assigns tipar and conpar directly, so passing null replaces the defaults and
            // makes Show skip string.Format.
            val.mTitleParams = tipar;
            val.mContextParams = conpar;

            // The cast gives null if UIMgr returns no MessageBox; MessgeBoxRequest.Open checks for
            // that.
            return Singleton<UIMgr>.singleton.Open("MessageBox", val) as MessageBox;
        }

        protected override void CreateImp(object val)
        {
            Show(val as Param);
        }

        protected override void DestroyImp()
        {
            base.DestroyImp();
            // A view destroyed without OK or cancel reports cancel; the flag then stops any second
            // report.
            if (!HasOpraterEvent)
            {
                if (onCancel != null)
                {
                    onCancel();
                    // Clearing the event after raising it means each handler runs at most once.
                    onCancel = null;
                }

                HasOpraterEvent = true;
            }
        }

        public void OnOKClick()
        {
            if (onOk != null)
            {
                onOk();
                onOk = null;
            }
            // The flag is set before Close so that, if closing leads to DestroyImp, onCancel is
            // not also raised.
            HasOpraterEvent = true;
            Close();
        }

        public void OnCancelClick()
        {
            if (onCancel != null)
            {
                onCancel();
                onCancel = null;
            }
            HasOpraterEvent = true;
            Close();
        }

        public void Show(Param param)
        {
            msgId = param.mMsgID;
            Msgbox_TableItem msg = TableMgr.singleton._Msgbox.GetItemByID(msgId);
            // An unknown id returns before any text or layout is set, leaving the prefab's
            // defaults.
            if (msg == null) { return; }

            ShowObj(msg.m_ccstringimg, msg.m_ccstring, msg.m_okstringimg, msg.m_okstring);
            // Id 0 means fully custom text, but the table row for 0 must still exist because the
            // lookup above comes first, and that row's button labels are used.
            if (param.mMsgID == 0) //自定义内容
            {
                mTitle.text = param.mCustomTitle;
                mMsg.text = param.mCustomContext;
            }
            else
            {
                // For a table id, a title "Level {0}" with mTitleParams {5} shows "Level 5".
                mTitle.text = param.mTitleParams == null ? msg.m_title : string.Format(msg.m_title, param.mTitleParams);

                // A non-empty custom context overrides the table message even for a table id;
                // MessgeBoxRequest.GetContext fills it with the table text when no custom message
                // was given.
                if (!string.IsNullOrEmpty(param.mCustomContext))
                {
                    mMsg.text = param.mCustomContext;
                }
                else
                {
                    mMsg.text = param.mContextParams == null ? msg.m_msg : string.Format(msg.m_msg, param.mContextParams);
                }

            }


            // Exactly one of the two button layouts is active, chosen by mHasCancel.
            hasCancelTrans.gameObject.SetActive(param.mHasCancel);
            noHasCancelTrans.gameObject.SetActive(!param.mHasCancel);
        }

        /// <summary>
        /// An empty image path shows the default text button with the table label; otherwise the
        /// default button is hidden and a prefab instance is added under the given slot with its
        /// Button wired to the same handler. OK is filled in both layouts because either may be the
        /// active one.
        /// </summary>
        private void ShowObj(string cimg, string cStr, string oimg, string oStr)
        {
            if (string.IsNullOrEmpty(cimg))
            {
                mCancelText.text = cStr;
                canObj.SetActive(true);
            }
            else
            {
                canObj.SetActive(false);
                // The listener is added in code because the button instance is created at runtime.
                GameObject obj = resources.AddGameInstanceAsSubObject(cimg, canTrans);
                if (obj)
                {
                    Button bt = obj.GetComponent<Button>();
                    if (bt)
                    {
                        bt.onClick.AddListener(OnCancelClick);
                    }
                }
            }



            if (string.IsNullOrEmpty(oimg))
            {
                mOKText1.text = oStr;
                mOKText2.text = oStr;
                ok1Obj.SetActive(true);
                ok2Obj.SetActive(true);

            }
            else
            {
                ok1Obj.SetActive(false);
                ok2Obj.SetActive(false);
                GameObject obj = resources.AddGameInstanceAsSubObject(oimg, ok1Trans);
                if (obj)
                {
                    Button bt = obj.GetComponent<Button>();
                    if (bt)
                    {
                        bt.onClick.AddListener(OnOKClick);
                    }
                }

                GameObject obj2 = resources.AddGameInstanceAsSubObject(oimg, ok2Trans);
                if (obj2)
                {
                    Button bt2 = obj2.GetComponent<Button>();
                    if (bt2)
                    {
                        bt2.onClick.AddListener(OnOKClick);
                    }
                }
            }
        }
    }
}
