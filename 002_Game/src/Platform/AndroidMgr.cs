/*
 * JNI helpers built on Unity's AndroidJavaClass and AndroidJavaObject. Four SafeCall overloads
 * cover static and instance calls, with and without a return value. Each one returns false or the
 * caller's default when the target is null or the call throws, and logs the target, method name
 * and comma-joined arguments. The singleton also looks up Java classes without throwing and caches
 * the Unity activity and one SDK class.
 */
using UnityEngine;
using Game;
using System;
namespace Game.Platform
{
    public class AndroidMgr : Singleton<AndroidMgr>
    {

        /// <summary>
        /// Returns true only when the static call completed without an exception.
        /// </summary>
        public static bool SafeCall(AndroidJavaClass _class, string fun, params object[] args)
        {
            if(_class == null)
                return false;
            try
            {
                _class.CallStatic(fun, args);
                return true;
            }
            catch (Exception e)
            {
                // Joins the arguments for the log, e.g. ("u1", 3, true) becomes "u1,3,True".
                System.Text.StringBuilder argsLog = new System.Text.StringBuilder();
                foreach (var item in args)
                {
                    if (argsLog.Length > 0)
                        argsLog.Append(",");
                    argsLog.Append(item);
                }
                MyLog.LogError("call {0}.{1}({2}) error:{3}", _class, fun, argsLog, e);
            }
            return false;
        }
        public static bool SafeCall(AndroidJavaObject obj, string fun, params object[] args)
        {
            if (obj == null)
                return false;
            try
            {
                obj.Call(fun, args);
                return true;
            }
            catch (Exception e)
            {
                System.Text.StringBuilder argsLog = new System.Text.StringBuilder();
                foreach (var item in args)
                {
                    if (argsLog.Length > 0)
                        argsLog.Append(",");
                    argsLog.Append(item);
                }
                MyLog.LogError("call {0}.{1}({2}) error:{3}", obj, fun, argsLog, e);
            }
            return false;
        }
        /// <summary>
        /// The Java return type must match T; a mismatch throws inside the try and yields defaultV
        /// like any other failure.
        /// </summary>
        public static T SafeCall<T>(T defaultV, AndroidJavaClass _class, string fun, params object[] args)
        {
            if (_class == null)
                return defaultV;
            try
            {
                return _class.CallStatic<T>(fun, args);
            }
            catch (Exception e)
            {
                System.Text.StringBuilder argsLog = new System.Text.StringBuilder();
                foreach (var item in args)
                {
                    if (argsLog.Length > 0)
                        argsLog.Append(",");
                    argsLog.Append(item);
                }
                MyLog.LogError("call {0}.{1}({2}) error:{3}", _class, fun, argsLog, e);
                return defaultV;
            }
        }
        /// <summary>
        /// Used by the chat and video wrappers with sentinel defaults such as -1000111, -1, false
        /// or null.
        /// </summary>
        public static T SafeCall<T>(T defaultV, AndroidJavaObject obj, string fun, params object[] args)
        {
            if (obj == null)
                return defaultV;
            try
            {
                return obj.Call<T>(fun, args);
            }
            catch (Exception e)
            {
                System.Text.StringBuilder argsLog = new System.Text.StringBuilder();
                foreach (var item in args)
                {
                    if (argsLog.Length > 0)
                        argsLog.Append(",");
                    argsLog.Append(item);
                }
                MyLog.LogError("call {0}.{1}({2}) error:{3}", obj, fun, argsLog, e);
                return defaultV;
            }
        }

        /// <summary>
        /// Cached only after a non-null lookup, so a failed lookup is retried on the next
        /// GetUnityPlayer call.
        /// </summary>
        AndroidJavaObject unityPlayer;
        AndroidJavaClass UnitySDK;

        //原生class
        public AndroidJavaClass GetAndroidClass(string packname)
        {
            // On a construction failure the error is logged and null is returned, so callers must
            // check for null. The null test after construction only logs.
            AndroidJavaClass obj = null;
            try
            {
                obj = new AndroidJavaClass(packname);
                Debug.Log(string.Format("GetAndroidClass Class : {0}", packname));
            }
            catch(Exception e)
            {
                Debug.Log(string.Format("GetAndroidClass name={0},msg={1}",packname, e.Message));
                return null;
            }
            if (null == obj)
            {
                Debug.Log(string.Format("GetAndroidClass is null name={0}",packname));
            }
           
            return obj;
        }
        //原生系统Activity
        private AndroidJavaObject GetAndroidObject(string packname, string objname)
        {
            // GetStatic is outside any try, so an exception while reading the static field reaches
            // the caller.
            AndroidJavaClass jc = GetAndroidClass(packname);
            if (null == jc)
                return null;
            Debug.Log(string.Format("GetAndroidObject packname={0},objName={1}", packname, objname));

            return jc.GetStatic<AndroidJavaObject>(objname);
        }
        //原声系统UnityPlayer.currentactivity
        public AndroidJavaObject GetUnityPlayer()
        {
            // Returns the cached activity when there is one; otherwise reads UnityPlayer's static
            // currentActivity field.
            if (null != unityPlayer)
                return unityPlayer;
            unityPlayer = GetAndroidObject("com.unity3d.player.UnityPlayer", "currentActivity");
            
            return unityPlayer;
        }
        /// <summary>
        /// Built directly rather than through GetAndroidClass, so a lookup failure throws to the
        /// caller instead of giving null.
        /// </summary>
        public AndroidJavaClass sdk
        {
            get
            {
                if (null == UnitySDK)
                {
                    UnitySDK = new AndroidJavaClass("com.fenvitor360.UnitySDK");
                }
                return UnitySDK;
            }
        }
        /// <summary>
        /// Only constructs an AndroidMgr when Singleton&lt;AndroidMgr&gt;.singleton is null; the
        /// new object is not kept here.
        /// </summary>
        public static void ChackOrCreate()
        {
            if (Singleton<AndroidMgr>.singleton == null)
            {
                new AndroidMgr();
            }
        }

    }
}
