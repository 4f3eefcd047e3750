/*
 * A base screen component that a window opens, shows and hides. Create stores the window, runs the
 * subclass hook CreateImp and then caches the first Canvas among its children. Close raises
 * OnClose, closes the window and broadcasts "Event_CloseWindow" through UIMgr. Destroy runs the
 * base teardown, then DestroyImp, then the one-time close event. OnDestroy calls Close when
 * hasDestroy is false. Incoming events are passed on to eventCore.
 */
using UnityEngine;

namespace Game.UI
{
    public class View:UIItemWidget
    {
        /// <summary>
        /// 界面关闭开关
        /// </summary>
        private bool hasClose = false;

        private Window mWindow;
        public Window window
        {
            get {
                return mWindow;
            }
        }

        private UnityEngine.Canvas mPannel;
        public UnityEngine.Canvas panel
        {
            get
            {
                return mPannel;
            }
        }

        /// <summary>
        /// 当界面的东东面板被关闭时发射此事件
        /// </summary>
        public event DelegateT<View> OnClose;

        /// <summary>
        /// 关闭面板时发送事件
        /// </summary>
        private void _Close()
        {
            // The hasClose flag makes OnClose fire at most once, even when both Close and Destroy
            // reach this method.
            if (hasClose == false)
            {
                hasClose = true;
                if (OnClose != null) OnClose(this);
            }
        }
        /// <summary>
        /// 关闭界面，不删除模型
        /// </summary>
        public virtual void Close()
        {
            _Close();
            if (mWindow != null)
            {
                mWindow.Close();
            }

            //通知关闭
            if (Singleton<UIMgr>.singleton != null)
            {
                Singleton<UIMgr>.singleton.BoradCast("Event_CloseWindow", null);
            }
        }

        //展示
        public bool Create(Window win,object val)
        {
            mWindow = win;

            // CreateImp runs before the Canvas lookup, so a Canvas it builds under this object is
            // found; with no Canvas, panel stays null.
            CreateImp(val);

            mPannel = GetComponentInChildren<UnityEngine.Canvas>();

            return true;
        }
        
        /// <summary>
        /// 显示或隐藏界面
        /// </summary>
        public void Show(bool bShow)
        {
            gameObject.SetActive(bShow);
        }

        /// <summary>
        /// load完成之后要做的事情
        /// </summary>
        public virtual void UpdateView(FrameTimer ft)
        { }

        public virtual void BecomeTopView()
        { }
        public virtual void LoseTopView()
        {}

        public virtual void OnEvent(string sevent,object obj)
        {
            // Both overloads only hand the event to eventCore, so listeners subscribe there rather
            // than on the view.
            eventCore.dispatchRMetaEvent(sevent, obj); 
        }

        //---------------------    带 UIEvent 类型参数的事件转发
        public virtual void OnEvent(UIEvent sevent, object obj)
        {
            eventCore.dispatchRMetaEvent(sevent, obj);
        }

        public const string EventSetPos = "SetPos";
        public const string EventSetPosX = "SetPosX";
        public const string EventSetPosY = "SetPosY";

        public global::EventCore eventCore = new global::EventCore();

        public override void Destroy()
        {
            try
            {
                base.Destroy();
                DestroyImp();
                // Here only OnClose is raised; the window is not closed and nothing is broadcast
                // to UIMgr.
                _Close();
            }
            catch (System.Exception e)
            {
                // The exception is logged with the window name only when a window is set;
                // otherwise it is dropped without a log.
                if (window != null)
                {
                    MyLog.LogWarning("[{0}] Destroy error!msg:{1}", window.name, e);
                }
            }
        }
        protected virtual void CreateImp(object val)
        {
        }
        protected virtual void DestroyImp()
        {
        }
        protected override void OnDestroy()
        {
            // hasDestroy comes from the base class; when it is false, Close runs here so
            // listeners, the window and UIMgr still learn of the close.
            if (hasDestroy == false)
            {
                if(window!=null)MyLog.LogWarning("please close {0} view", window.name);
                Close();
            }
            base.OnDestroy();
        }

        public GameObject GlassBackGround;

        protected virtual void PlayAnimation(UnityEngine.Animation ani,string name,bool forward=true)
        {
            if(ani==null)
            {
                return;
            }
            var state = ani[name];
            if (forward)
            {
                state.time = 0;
                state.speed = 1;
            }
            else
            {
                // Backward play starts at the clip's end with speed -1, so a 0.5-second clip runs
                // from 0.5 down to 0.
                state.time = state.length;
                state.speed = -1;
            }
            ani.Play(name);
        }
    }

}
