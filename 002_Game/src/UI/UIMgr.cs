/*
 * Keeps every open UI window in one list ordered by open order and decides how the windows stack.
 * Open looks a window up in the UI table by name, applies the single-instance and group rules,
 * builds a Window, opens it and marks the layout dirty. Update then reassigns canvas sorting
 * orders and plane distances once per dirty frame and picks the topmost Normal window. Closing
 * goes through Window, which calls back into _RemoveWindow so the list and layout follow. A window
 * name can be parked across a scene change and opened afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UIMgr : Singleton<UIMgr>
    {
        /// <summary>
        /// Gap in world units between the camera planes of neighbouring canvases; see
        /// SetWindowOrderCore.
        /// </summary>
        public const float UIINTERVAL = 50;

        /// <summary>
        /// Re-sorted by Window.openOrder after every open, so a later-opened window comes later in
        /// the list and is laid out above earlier ones of the same depth type.
        /// </summary>
        public List<Window> mWindows = new List<Window>();
        private long MaxOpenOrder;
        /// <summary>
        /// Set by Refresh and cleared by UpdateRefresh, so many changes in one frame cost a single
        /// re-layout.
        /// </summary>
        private bool mNeedRefresh;
        private Window mNormalTopWindow;
        public Window normalTopWindow
        {
            get { return mNormalTopWindow; }
        }

        public Window Find(string name)
        {
            foreach (var win in mWindows)
                if (win.name == name)
                    return win;

            return null;
        }

        /// <summary>
        /// Returns the first window, in open order, whose view is a T; null when there is none.
        /// </summary>
        public T FindView<T>() where T : View
        {
            foreach (var win in mWindows)
            {
                var view = win.view as T;
                if (view != null)
                    return view;
            }

            return default(T);
        }

        /// <summary>
        /// Matches by name first: if the first window with that name holds a view of another type,
        /// null is returned even if a later window would match.
        /// </summary>
        public T FindView<T>(string name) where T : View
        {
            foreach (var win in mWindows)
            {
                if (win.name == name)
                    return win.view as T;
            }

            return default(T);
        }

        public IEnumerable<Window> Finds(string name)
        {
            foreach (var win in mWindows)
                if (win.name == name)
                    yield return win;

            yield break;
        }

        /// <summary>
        /// Closes every window not named HomelandMain. The targets are copied into a new list
        /// first, so closing does not change mWindows while it is being enumerated.
        /// </summary>
        public void GoToHomeLandMain()
        {
            List<Window> mNewWin = new List<Window>();

            foreach (var win in mWindows)
            {
                if (!win.name.Equals("HomelandMain"))
                {
                    mNewWin.Add(win);
                }
            }

            foreach (var win in mNewWin)
            {
                win.Close();
            }

        }

        /// <summary>
        /// Windows in the same non-negative group replace each other: every open window of that
        /// group is closed before a new one opens. A negative group means no grouping.
        /// </summary>
        public void ProcessGroup(int group)
        {
            if (group < 0)
                return;

            List<Window> list = null;
            foreach (var win in mWindows)
                if (win.res.group == group)
                {
                    if (list == null)
                        list = new List<Window>();

                    list.Add(win);
                }

            if (list == null)
                return;

            foreach (var win in list)
                Close(win);
        }
        /// <summary>
        /// Returns the current counter and then increments it, so the first window gets 0, the next
        /// 1, and so on.
        /// </summary>
        public long ProductOrder()
        {
            return MaxOpenOrder++;
        }

        /// <summary>
        /// Same checks as Open, but the resource is loaded first and Open runs from the load
        /// callback, where the table and single-instance checks are repeated.
        /// </summary>
        public void OpenAsync(string name, object val = null)
        {
            var item = TableMgr.singleton.ui[name];
            if (item == null)
            {
                MyLog.LogError("Open not find name[{0}],val:{1}", name, val);
                return;
            }

            if (item.canOpenMulty <= 0)
            {
                var exitWin = Find(name);
                if (exitWin != null)
                    return;
            }

            Singleton<_ResourceMgr>.singleton.ResourceLoadAsync(item.resource, (BaseLoadInfo obj) =>
            {
                Open(name, val);
            });
        }

        /// <summary>
        /// Unknown names log and return null. When canOpenMulty is 0 or less and a window with this
        /// name is open, its view is returned and nothing new is made; otherwise the group is
        /// closed and the new window is created, opened, inserted and a re-layout requested.
        /// </summary>
        public View Open(string name, object val = null)
        {
            var item = TableMgr.singleton.ui[name];
            if (item == null)
            {
                MyLog.LogError("Open not find name[{0}],val:{1}", name, val);
                return null;
            }

            if (item.canOpenMulty <= 0)
            {
                var exitWin = Find(name);
                if (exitWin != null)
                    return exitWin.view;
            }
            ProcessGroup(item.group);
            Window win = new Window();
            win.Create(this, item, val);
            win.Open();
            mWindows.Add(win);
            // Ascending openOrder, so the newest window ends up last.
            mWindows.Sort(delegate(Window a, Window b)
            {
                return (int)(a.openOrder - b.openOrder);
            });
            Refresh();
            return win.view;
        }

        /// <summary>
        /// Opens straight from a UIItem, skipping the table lookup, the single-instance check and
        /// the group closing that Open performs.
        /// </summary>
        public View OpenViewByName(UIItem viewItem)
        {
            Window win = new Window();
            win.Create(this, viewItem, null);
            win.Open();
            mWindows.Add(win);
            mWindows.Sort(delegate(Window a, Window b)
            {
                return (int)(a.openOrder - b.openOrder);
            });
            Refresh();
            return win.view;
        }

        /// <summary>
        /// Moves top status between Normal windows: the old top gets LoseTopView and the new one
        /// BecomeTopView. Passing null demotes the current top; a window of another depth type is
        /// ignored and the current top stays.
        /// </summary>
        private void SetNormalTopWindow(Window wind)
        {
            if (mNormalTopWindow == wind)
                return;

            if (wind == null)
            {
                if (mNormalTopWindow != null && mNormalTopWindow.view != null)
                {
                    mNormalTopWindow.view.LoseTopView();
                    mNormalTopWindow = null;
                }
                return;
            }

            if (wind.depthType != DepthType.Normal)
                return;

            if (mNormalTopWindow != null && mNormalTopWindow.view != null)
                mNormalTopWindow.view.LoseTopView();

            {
                mNormalTopWindow = wind;
                if (mNormalTopWindow != null && mNormalTopWindow.view != null)
                    mNormalTopWindow.view.BecomeTopView();
            }
        }

        public void Refresh()
        {
            mNeedRefresh = true;
        }

        /// <summary>
        /// Walks a window and then its children depth first, giving each one whose view has a panel
        /// the next depth value. Windows without a panel take no slot, but their children are still
        /// visited. Example: depth 100, a window with a panel and one child with a panel get 100
        /// and 101, leaving depth at 102.
        /// </summary>
        private void UpdateWindow(Window win, ref int depth, List<KeyValuePair<Window, int>> temp)
        {
            View view = win.view;
            if (view != null && view.panel != null)
            {
                var winDepth = new KeyValuePair<Window, int>(win, depth);
                temp.Add(winDepth);
                depth += 1;
            }

            foreach (Window child in win.childs)
                UpdateWindow(child, ref depth, temp);
        }

        
        //设置窗口的显示
        private void SetWindowOrderCore(List<KeyValuePair<Window, int>> temp)
        {
            // Sorting by depth value puts all Normal windows (from 100) before Top windows (from
            // 5000); fixed-depth windows land wherever their fixDepth falls. Only the rank i is
            // used afterwards, not the depth value.
            temp.Sort(delegate(KeyValuePair<Window, int> win1, KeyValuePair<Window, int> win2) { return win1.Value - win2.Value; });

            for(int i = 0; i < temp.Count; i++)
            {
                var win = temp[i].Key;
                // Set Depth

                win.view.panel.sortingOrder = i; // 顺序
                // Each rank moves UIINTERVAL closer to the camera: rank 0 gets 2000 - 0.1*50 =
                // 1995, rank 1 gets 1945, rank 3 gets 1845.
                win.view.panel.planeDistance = UICAMARAFAR - (i + 0.1f)*UIINTERVAL; // 间隔
            }
        }
        

        /// <summary>
        /// Far distance from which canvases are stacked toward the camera.
        /// </summary>
        private float UICAMARAFAR = 2000;

        /// <summary>
        /// Works only after Refresh. Normal windows get depths counting up from 100 in list order
        /// and Top windows from 5000; other depth types use their table fixDepth.
        /// </summary>
        public void UpdateRefresh()
        {
            if (!mNeedRefresh)
                return;

            int depth = 100; // 排序层从100开始
            int depthTop = 5000;
            Window normalTarget = null;
            int normalTargetDepth = -1;
            List<KeyValuePair<Window, int>> temp = new List<KeyValuePair<Window, int>>();
            foreach (var win in mWindows)
            {
                if (win.depthType == DepthType.Normal)
                {
                    UpdateWindow(win, ref depth, temp);
                    // The first Normal window always passes (depth is at least 100 against -1); a
                    // later one passes only if it or its children added a panel. So the top is the
                    // last Normal window that raised depth, falling back to the first Normal
                    // window.
                    if (depth > normalTargetDepth)
                    {
                        normalTarget = win;
                        normalTargetDepth = depth;
                    }
                }
                else if (win.depthType == DepthType.Top)
                {
                    UpdateWindow(win, ref depthTop, temp);
                }
                else
                {
                    var view = win.view;
                    // 将非normal和top直接添加进列
                    if (view && view.panel != null)
                    {
                        var winDepth = new KeyValuePair<Window, int>(win, win.res.fixDepth);
                        temp.Add(winDepth);
                    }
                }
            }

            SetWindowOrderCore(temp);

            // With no Normal window, null is passed and the previous top is demoted.
            SetNormalTopWindow(normalTarget);

            mNeedRefresh = false;
        }

        public void Update(FrameTimer ft)
        {
            // Layout is settled before the windows update; they are then updated from last to
            // first.
            UpdateRefresh();
            for (int i = mWindows.Count - 1; i >= 0; i--)
            {
                Window win = mWindows[i];
                win.Update(ft);
            }
        }

        /// <summary>
        /// Window.Close already queues its own removal through _RemoveWindow; this adds a second
        /// queued Remove, and List.Remove on a window no longer in the list only returns false.
        /// </summary>
        public void Close(Window win)
        {
            if (win != null)
            {
                win.Close();
                MainLogic.singleton.AddRun(() =>
                {
                    mWindows.Remove(win);
                });
            }
        }

        /// <summary>
        /// Closes only the first window with this name.
        /// </summary>
        public void Close(string name)
        {
            Window win = Find(name);
            if (win != null)
                win.Close();
        }

        /// <summary>
        /// Called from Window.Destroy. Marks the layout dirty and hands the list removal to
        /// MainLogic.AddRun instead of removing here; when MainLogic.singleton is null the window
        /// stays in mWindows.
        /// </summary>
        public void _RemoveWindow(Window win)
        {
            Refresh();
            if (MainLogic.singleton != null)
            {
                MainLogic.singleton.AddRun(() =>
                {
                    mWindows.Remove(win);
                });
            }
        }


        /// <summary>
        /// Sends the event to each window's view, newest first.
        /// </summary>
        public void BoradCast(string methodName, object parameter = null)
        {
            for (int i = mWindows.Count - 1; i >= 0; i--)
            {
                Window win = mWindows[i];
                win.OnEvent(methodName, parameter);
            }
        }

        public void BoradCast(UIEvent methodName, object parameter = null)
        {
            for (int i = mWindows.Count - 1; i >= 0; i--)
            {
                Window win = mWindows[i];
                win.OnEvent(methodName, parameter);
            }
        }

        /// <summary>
        /// Name of a window to open after the next scene load; empty means none.
        /// </summary>
        private string mPreOpenUIName = string.Empty;
        private object mPreOpenUIParam = new object();

        /// <summary>
        /// 在跳场景的时候设置好参数
        /// </summary>
        public void SetPreOpenUIName(string name,object param = null )
        {
            mPreOpenUIName = name;

            mPreOpenUIParam = param;
        }
        /// <summary>
        /// 在加载了场景以后打开这个界面
        /// </summary>
        public void OpenPreOpenUI()
        {
            if (string.IsNullOrEmpty(mPreOpenUIName))
                return;

            // Only the name is cleared afterwards, so a second call does nothing; the parameter
            // stays stored until the next SetPreOpenUIName.
            Open(mPreOpenUIName, mPreOpenUIParam);

            mPreOpenUIName = string.Empty;
        }

        public UIMgr() //构造函数
        {
        }

    }
}
