/*
 * Permission checks and the permission settings screen. On Android these go to static methods of a
 * Java plugin class through SafeCall. For iOS the native functions are declared as P/Invoke
 * imports.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using Game;

namespace Game.Platform
{
    public class PermissionTool
    {
        private const string PERMISSION_NAME = "com.welnodor.androidplugin.PermissionTool";

        static AndroidJavaClass mPermiss;
        /// <summary>
        /// Lazy cache; a failed lookup stays null and is retried on the next access.
        /// </summary>
        private static AndroidJavaClass permiss
        {
            get
            {
                if (null == mPermiss)
                {
                    mPermiss = Singleton<AndroidMgr>.singleton.GetAndroidClass(PERMISSION_NAME);
                }
                return mPermiss;

            }
           
        }

        public static bool CheckCamera()
        {
            // The default is true, so a missing plugin class or a failed call reads as permission
            // granted.
            return AndroidMgr.SafeCall(true, permiss, "isCameraUseable");
        }

        public static bool CheckVido(bool isOpen = true)
        {
            
            AndroidJavaObject jo = Singleton<AndroidMgr>.singleton.GetUnityPlayer();
            // Passes isOpen and the current activity; the same true default applies on failure.
            return AndroidMgr.SafeCall(true, permiss, "isVoicePermission", isOpen, jo);
        }

		public static void OnOpenPermissSet()
		{
			
			AndroidJavaObject jo = Singleton<AndroidMgr>.singleton.GetUnityPlayer();
			AndroidMgr.SafeCall(permiss,"OpenSet",jo);
		}

        /// <summary>
        /// "__Internal" binds to code statically linked into the iOS app binary.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Winapi)]
        public static extern bool IosIsCameraUseable();

        [DllImport("__Internal", CallingConvention = CallingConvention.Winapi)]
        public static extern bool IosIsVoicePermission();

        [DllImport("__Internal", CallingConvention = CallingConvention.Winapi)]
        public static extern void IosOpenSet();
    }
}
