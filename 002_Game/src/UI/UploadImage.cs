/*
 * Avatar upload view. The camera and photo buttons call a native Android ScreenShot class, passing
 * the Unity player and 128 by 128. The camera path first checks camera permission; without it, a
 * message box offers the permission settings and closes the view on OK. Two iOS native entry
 * points are also declared. The view closes when it receives the ImageScreenShot event.
 */
using UnityEngine;
using Game.Platform;

namespace Game.UI
{
    public class UploadImage : View
    {
        #region iOS 回调 外部方法
        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern void _iosOpenPhotoAlbums_allowsEditing();

        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern void _iosOpenCamera_allowsEditing();

        #endregion iOS 回调 外部方法

        #region 设置头像
        public void UploadIconCamera()
        {
            if (PermissionTool.CheckCamera())
            {
                OpenCame();
            }
            else {
                // The handler is added to the request object after Open; only an OK opens the
                // settings and closes the view.
                MessgeBoxRequest msgData = new MessgeBoxRequest(54);
                Singleton<MessageBoxMgr>.singleton.Open(msgData);
                msgData.MessageBoxEvent += delegate (MessgeBoxRequest.eEvent _Event)
                {
                    if (_Event == MessgeBoxRequest.eEvent.eEventOK)
                    {
                        PermissionTool.OnOpenPermissSet();
                        Close();
                    }
                };
            }
        }
        /// <summary>
        /// Gets the Unity player object from AndroidMgr and calls ScreenTakeCamera through
        /// AndroidMgr.SafeCall.
        /// </summary>
        private void OpenCame()
        {
            MyLog.Log("UploadIconCamera");
            AndroidJavaObject jo = Singleton<AndroidMgr>.singleton.GetUnityPlayer();
            AndroidJavaClass jc = new AndroidJavaClass("com.welnodor.screenshot.ScreenShot");
            MyLog.Log("UploadIconCamera ScreenTakeCamera");
            if (AndroidMgr.SafeCall(jc, "ScreenTakeCamera", jo, 128, 128))
            {
                
            }
        }

        /// <summary>
        /// 通过文件打开
        /// </summary>
        public void UploadIconFile()
        {
            // Same call as the camera path but uses ScreenTakePhoto, with no permission check.
            MyLog.Log("UploadIconFile");
            AndroidJavaObject jo = Singleton<AndroidMgr>.singleton.GetUnityPlayer();
            AndroidJavaClass jc = new AndroidJavaClass("com.welnodor.screenshot.ScreenShot");
            MyLog.Log("UploadIconFile ScreenTakePhoto");
            if (AndroidMgr.SafeCall(jc, "ScreenTakePhoto", jo, 128, 128))
            {

            }
        }
        #endregion 设置头像

        #region Biaoqing事件

        public override void OnEvent(string sevent, object obj)
        {
            base.OnEvent(sevent, obj);
            switch(sevent)
            {
                // The upload succeeded, so the view closes.
                case "ImageScreenShot": //截屏图片上传成功
                    Close();//上传头像成功
                    break;
            }
        }
        #endregion
    }
}
