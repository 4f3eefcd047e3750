/*
 * One UI window: the table row it came from, its open order and depth type, its instantiated View
 * and an optional tree of child windows. UIMgr calls Create to copy the table data and take an
 * order number, then Open to instantiate the prefab and pass the view its parameter. Update keeps
 * the view's canvas on the UI camera each frame, and Close tears down the manager entry, then the
 * children, then the view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game;
namespace Game.UI
{
    public class Window
    {
        private string mName;
        public string name { get { return mName; } }

        private UIItem mRes;
        public UIItem res { get { return mRes; } }

        private long mOpenOrder;
        public long openOrder { get { return mOpenOrder; } }

        private string mResource;

        private View mView;
        public View view { get { return mView; } }

        private DepthType mDepthType = DepthType.Normal;
        public DepthType depthType { get { return mDepthType; } }

        private Window mParant;
        public Window parant { get { return mParant; } }

        public bool hasChild { get { return mChilds.Count > 0; } }
        private List<Window> mChilds = new List<Window>();
        public IEnumerable<Window> childs { get { return mChilds; } }

        private object mParam;
        public object param { get { return mParam; } }

        private UnityEngine.Transform mTransParent;

        private UIMgr mgr;

        private bool mHasOpen;
        public bool hasOpen { get { return mHasOpen; } }

        #region 子窗口管理
        /// <summary>
        /// Child windows share the parent's manager and are only recorded in mChilds; they are not
        /// opened here or added to the manager's list, but UIMgr still lays out their panels by
        /// walking the parent.
        /// </summary>
        private Window _AddChild(string _Prefab, UnityEngine.Transform transParent, object val)
        {
            Window win = new Window();

            win.mName = _Prefab;
            win.mResource = _Prefab;
            win.mOpenOrder = -1; // 子窗口永远不会置顶
            win.mDepthType = DepthType.Normal; // 子窗口使用排序层为界面的子层级
            win.mParam = val;
            win.mParant = this;
            win.mTransParent = transParent;
            win.mgr = this.mgr;

            mChilds.Add(win);

            return win;
        }

        public Window AddChild(string _Prefab)
        {
            return _AddChild(_Prefab, null, null);
        }

        public Window AddChild(string _Prefab, object val)
        {
            return _AddChild(_Prefab, null, val);
        }

        public Window AddChild(string _Prefab, UnityEngine.Transform transParent, object val)
        {
            return _AddChild(_Prefab, transParent, val);
        }

        /// <summary>
        /// Closing the child also tears down its own children and view before it is dropped from
        /// the list.
        /// </summary>
        public void RemoveChild(Window win)
        {
            if (win != null)
                win.Close();

            mChilds.Remove(win);
        }
        #endregion

        #region Open Close
        /// <summary>
        /// Windows whose row has changeSceneDestroy of 0 or less are parented under GameMain's
        /// transform; others keep a null parent transform. Always returns true.
        /// </summary>
        public virtual bool Create(UIMgr _mgr, UIItem _res, object val)
        {
            mRes = _res;

            mgr = _mgr;

            mName = _res.name;
            mOpenOrder = mgr.ProductOrder();

            mDepthType = (DepthType)_res.depthType;

            mResource = _res.resource;
            if (res.changeSceneDestroy <= 0)
                mTransParent = GameMain.singleton.transform;

            mParam = val;

            return true;
        }

        //  向底层广播事件(mView && mView.OnEvent(sevent, obj))，平行窗口不广播
        public void OnEvent(string sevent, object obj)
        {
            if (mView != null)
                mView.OnEvent(sevent, obj);
        }

        public void OnEvent(UIEvent sevent, object obj)
        {
            if (mView != null)
                mView.OnEvent(sevent, obj);
        }

        /// <summary>
        /// Compares by name with the manager's current Normal top window, so any window sharing
        /// that name also counts as top.
        /// </summary>
        public bool isTop { get { return name == Singleton<UIMgr>.singleton.normalTopWindow.name; } }

        public virtual View Open(object par)
        {
            mParam = par;
            return Open();
        }

        /// <summary>
        /// Opening twice returns the existing view. If the prefab fails to instantiate or lacks a
        /// View component, null is returned and hasOpen stays false, so a later Open tries again.
        /// </summary>
        public virtual View Open()
        {
            if (mView != null)
                return mView;

            var transParent = mTransParent;

            GameObject obj = ResourceMgr.singleton.AddGameInstanceAsSubObject(mResource, transParent);
            if (obj == null)
                return mView;

            mView = obj.GetComponent<View>();
            if (mView == null)
            {
                MyLog.Log("Open [{0}] error! param:{1} ", name, mParam);
                return mView;
            }

            mView.Create(this, mParam);

            mgr.Refresh();

            mHasOpen = true;

            // Each glass background gets its own copy of the material, so changing it does not
            // touch the loaded asset or other windows.
            if (mView && mView.GlassBackGround)
            {
                mView.GlassBackGround.GetComponent<Image>().material =
                    UnityEngine.Object.Instantiate(Resources.Load<Material>("Shader/GlassDis"));
            }

            return mView;
        }

        /// <summary>
        /// Every frame the view updates, then its canvas is forced into ScreenSpaceCamera mode and
        /// given the UICamera child of GameMain as its camera.
        /// </summary>
        public void Update(FrameTimer ft)
        {
            if (view)
            {
                view.UpdateView(ft);

                if (view.panel && view.panel.renderMode != RenderMode.ScreenSpaceCamera)
                {
                    view.panel.renderMode = RenderMode.ScreenSpaceCamera;
                    view.panel.worldCamera = GameMain.singleton.gameObject.transform.FindChild("UICamera").GetComponent<Camera>();
                }
                if (view.panel)
                {
                    view.panel.worldCamera = GameMain.singleton.gameObject.transform.FindChild("UICamera").GetComponent<Camera>();
                }
                
            }
        }

        public virtual void Close()
        {
            Destroy();
        }

        /// <summary>
        /// hasOpen is cleared first. The child list is emptied only after every child has destroyed
        /// itself, and the View gets its own Destroy before ResourceMgr deletes its GameObject.
        /// </summary>
        private void Destroy()
        {
            mHasOpen = false;
            // < 函数的调用顺序不可随意更改 1. 首先通知管理器，然后销毁所有子元素，再销毁自身 >
            if (mgr != null)
                mgr._RemoveWindow(this);

            foreach (Window child in childs)
                child.Destroy();

            mChilds.Clear();

            if (mView != null)
            {
                mView.Destroy();
                if (ResourceMgr.singleton != null)
                    ResourceMgr.singleton.DeleteInstance(mView.gameObject, false);

                mView = null;
            }
        }
        #endregion
    }
}
