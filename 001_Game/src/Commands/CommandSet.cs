using System.Collections.Generic;
using System;


namespace Game.Commands
{
    public struct CommandSetParams
    {
        public static readonly string C_CloseCamaraTarget = "Sys_CloseCamaraTarget";

        Dictionary<string, object> mParams;

        public void SetParam(string name, object v)
        {
            if (mParams == null)
            {
                mParams = new Dictionary<string, object>();
            }
            mParams[name] = v;
        }

        public T GetParam<T>(string name) where T : class
        {
            if (mParams == null)
            {
#if UNITY_EDITOR
                 GameLog.LogError("没有找到参数组");
#endif
                return null;
            }
            object v;
            mParams.TryGetValue(name, out v);
#if UNITY_EDITOR
            if (v == null)
            {
                GameLog.LogError("没有找到键:{0} 的参数", name);
            }
#endif
            return v as T;
        }

        public T GetStructParam<T>(string name) where T : struct
        {
            if (mParams == null)
            {
                return default(T);
            }
            object v;
            mParams.TryGetValue(name, out v);
#if UNITY_EDITOR
            if (v == null)
            {
                GameLog.LogError("没有找到键:{0} 的参数", name);
            }
#endif
            try
            {
                return (T)v;
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        public T GetStructParam<T>(string name, T _default) where T : struct
        {
            if (mParams == null)
            {
                return _default;
            }
            object v;
            mParams.TryGetValue(name, out v);
#if UNITY_EDITOR
            if (v == null)
            {
                Debug.LogWarning(string.Format("没有找到键:{0} 的参数,返回默认值", name));
            }
#endif
            try
            {
                return (T)v;
            }
            catch (Exception)
            {
                return _default;
            }
        }
    }

    public class CommandSet
    {
        protected IPermission mCameraPermission;

        public CommandSet(ILog _log = null)
        {
            log = _log;
        }

        public IPermission cameraPermission
        {
            get { return mCameraPermission; }
        }
        public ILog log { get; protected set; }

        public void SetCameraPermission(IPermission permission)
        {
            mCameraPermission = permission;
        }

        public bool hasCameraPermission
        {
            get { return mCameraPermission == null ? true : mCameraPermission.hasPermission; }
        }


        protected List<BaseCommand> mCommands = new List<BaseCommand>();
        public int commandCount
        {
            get { return mCommands.Count; }
        }


        public void FixUpdate(float fixDeltaTime)
        {
            for (var i = mCommands.Count - 1; i >= 0; i--)
            {
                var cmd = mCommands[i];
                cmd.FixUpdate(fixDeltaTime);
            }
        }

        public virtual void Update(FrameTimer ft)
        {
            for (var i = mCommands.Count - 1; i >= 0; i--)
            {
                var cmd = mCommands[i];
                if (cmd.Update(ft) == false)
                {
                    mCommands.RemoveAt(i);
                }
            }
        }

        // 查找名字为指定字符串的指令
        public BaseCommand Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            return mCommands.Find(a => a.name == name);
        }

        public T AddCommand<T>(T cmd) where T : BaseCommand
        {
            cmd.SetMgr(this);
            mCommands.Add(cmd);
            return cmd;
        }

        public virtual void LogWarning(string format)
        {
            if (log != null)
            {
                log.LogWarning(format);
            }

        }
        public virtual void LogWarning(string format, params object[] _params)
        {
            if (log != null)
            {
                log.LogWarning(format, _params);
            }
        }
        public void Clear()
        {
            foreach (var mCommand in mCommands)
            {
                mCommand.ToCancel();
            }
            mCommands.Clear();
        }
    }
}
