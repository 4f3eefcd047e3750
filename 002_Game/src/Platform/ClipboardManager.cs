/*
 * Copies text to the Android clipboard by calling a static Java helper with the Unity player
 * object, then disposes the Java class handle.
 */
using UnityEngine;


namespace Game.Platform
{
    public static class ClipboardManager
    {
        public static void CopyToClipboard(string input)
        {
            AndroidJavaClass javaClass = new AndroidJavaClass("com.welnodor.ClipboardTools.Clipboard");
            AndroidJavaObject jo = Singleton<AndroidMgr>.singleton.GetUnityPlayer();//一定要用mActivity，不能用mContext
            if (AndroidMgr.SafeCall(javaClass, "copyToClipboard", jo, input))
            {

            }
            javaClass.Dispose();
        }
    }
}
