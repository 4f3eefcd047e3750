/*
 * Android implementation of IVideo that drives a Java real-time video room. Create initialises the
 * SDK with the application context and stores the room instance. Every later room operation goes
 * through AndroidMgr.SafeCall on that instance. Before Create succeeds, each such call returns its
 * fallback value (-1000111, -1, false or a default size) instead of reaching Java. Frame pixel
 * data is read from the native YUVDemo library through P/Invoke rather than through Java, and the
 * room's recycleTextureData or the native recycle call releases it.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using Game;
using Game.Data;
using Game.UI;
namespace Game.Platform.Android
{
    public class Video : IVideo
    {
        /// <summary>
        /// Static cache of the Java class. A failed lookup leaves it null, so the next access
        /// retries.
        /// </summary>
        static AndroidJavaClass VideoSDK = null;

        /// <summary>
        /// Per-instance room handle, set only by Create.
        /// </summary>
        AndroidJavaObject room;

        static AndroidJavaClass videoClass
        {
            get
            {
                if (VideoSDK == null)
                    VideoSDK = Singleton<AndroidMgr>.singleton.GetAndroidClass("com.welnodor.unityrtc.UnityRTCInterface");
                return VideoSDK;
            }
        }

        /// <summary>
        /// initSDK must run statically with the application context before getInstance. The method
        /// reports true only when a room instance was obtained.
        /// </summary>
        public override bool Create()
        {
            AndroidJavaObject curActivity = Singleton<AndroidMgr>.singleton.GetUnityPlayer();
            MyLog.Log("create video sdk curActivity:{0}", curActivity);
            AndroidJavaObject context = curActivity.Call<AndroidJavaObject>("getApplication");
            AndroidMgr.SafeCall( videoClass,"initSDK",context);
            room = AndroidMgr.SafeCall<AndroidJavaObject>(null, videoClass, "getInstance");
            MyLog.Log("create video sdk room:{0},app:{1}", room, context);
            return room != null;
        }

        /// <summary>
        /// Calls the same leaveRoom as LeaveRoom but discards the result; room is kept, so a later
        /// call still reaches the same instance.
        /// </summary>
        public override void Destroy()
        {
            AndroidMgr.SafeCall(room, "leaveRoom");
        }

        public override int GetWidth()
        {
            // The fallback sizes apply when room is null or the call throws: remote size 360×640,
            // local size 640×640.
            return AndroidMgr.SafeCall(360, room, "getRemoteWidth");
        }
        public override int GetHeight()
        {
            return AndroidMgr.SafeCall(640, room, "getRemoteHeight");
        }
        public override int GetLocalWidth()
        {
            return AndroidMgr.SafeCall(640, room, "getLocalWidth");
        }
        public override int GetLocalHeight()
        {
            return AndroidMgr.SafeCall(640, room, "getLocalHeight");
        }
        public override int CreateRoom(string uid, string usign)
        {
            return AndroidMgr.SafeCall(-1000111, room, "createRoom", uid, usign);
        }

        public override int JoinRoom(string roomID, string uid, string usign)
        {
            return AndroidMgr.SafeCall(-1000111, room, "joinRoom", roomID, uid, usign);
        }

        public override int LeaveRoom()
        {
            return AndroidMgr.SafeCall(-1000111, room, "leaveRoom");
        }

        public override int ConvertUserImp(string uid, string sn, bool showVideo)
        {
            return AndroidMgr.SafeCall(-1000111, room, "convertUser", uid, sn, showVideo);
        }

        public override void CloseMic()
        {
            AndroidMgr.SafeCall(room, "closeMic");
        }

        public override bool HasAvailableFrame()
        {
            return AndroidMgr.SafeCall(false, room, "hasAvailableFrame");
        }

        /// <summary>
        /// Returns a pointer into memory owned by the native library; RecycleTextureData is its
        /// release counterpart and goes through the Java room.
        /// </summary>
        [DllImport("YUVDemo")]
        private static extern IntPtr c_getRemoteByteArr();
        public override IntPtr GetTextureData()
        {
            return c_getRemoteByteArr();
        }

        public override void RecycleTextureData()
        {
            AndroidMgr.SafeCall(room, "recycleTextureData");
        }

        public override bool HasAvailableLocalFrame()
        {
            // Derives availability from the local size. When room is null both getters fall back
            // to 640, so 640×640 = 409600 > 0 and this reports true.
            return GetLocalHeight() * GetLocalWidth() > 0;
        }

        [DllImport("YUVDemo")]
        private static extern IntPtr c_getLocalByteArr();
         public override IntPtr GetLocalTextureData()
        {
            return c_getLocalByteArr();
        }

        [DllImport("YUVDemo")]
        private static extern int c_recycleLocalByteArr();
        /// <summary>
        /// The int returned by the native recycle is discarded.
        /// </summary>
        public override void RecycleLocalTextureData()
        {
           c_recycleLocalByteArr();
        }

        /// <summary>
        /// 开启视频预览
        /// </summary>
        public override void StartPreview()
        {
            AndroidMgr.SafeCall(room, "startPreview");
        }

        /// <summary>
        /// 停止视频预览
        /// </summary>
        public override void StopPreview()
        {
            AndroidMgr.SafeCall(room, "stopPreview");
        }

        public override int MuteLocalAudioStream(bool mute)
        {
            // Returns the Java result, or -1000111 when room is missing or the call throws.
            return  AndroidMgr.SafeCall(-1000111, room, "muteLocalAudioStream",mute);
        }

        /// <summary>
        /// 开启接收流
        /// </summary>
        public override int StartPullAudioStream(string uid, string sn)
        {
            return AndroidMgr.SafeCall(-1000111, room, "startPullAudioStream", uid, sn);
        }

        /// <summary>
        /// 停止接收流
        /// </summary>
        public override int StopPullAudioStream(string uid, string sn)
        {
            return AndroidMgr.SafeCall(-1000111, room, "stopPullAudioStream", uid, sn);
        }

        public override void OpenFaceuWithID(string faceuID)
        {
            // Both Faceu overloads call the same Java method, with one argument or with an extra
            // path; the result is discarded.
            AndroidMgr.SafeCall(-1000111, room, "openFaceu",faceuID);
        }

        public override void OpenFaceuWithIDAndPath(string faceuID, string path)
        {
            AndroidMgr.SafeCall(-1000111, room, "openFaceu",faceuID,path);
        }

        public override void StopFaceu()
        {
            AndroidMgr.SafeCall(-1000111, room, "stopFaceu");
        }

        public override void OpenBeauty(bool open)
        {
            AndroidMgr.SafeCall(-1000111, room, "openBeauty",open);
        }

        /// <summary>
        /// Support checks default to false, so a missing room reads as unsupported.
        /// </summary>
        public override bool deviceIsSupportBeauty()
        {
            return AndroidMgr.SafeCall(false, room, "isSupportBeauty");
        }

        public override bool deviceIsSupportFaceu()
        {
            return AndroidMgr.SafeCall(false, room, "isSupportFaceu");
        }

        public override void startDetectFace()
        {
            AndroidMgr.SafeCall(-1000111, room, "startDetectFace");
        }

        public override int stopDetectFace()
        {
            return AndroidMgr.SafeCall(-1, room, "stopDetectFace");
        }

        public override void StartPush(bool showVideo)
        {
           // The push calls use -1 as the fallback and ignore the result.
           AndroidMgr.SafeCall(-1, room, "startPush",showVideo);
        }

        public override void StopPush()
        {
           AndroidMgr.SafeCall(-1, room, "stopPush");
        }

        public override int getOffScreenTexture(int width,int height)
        {
            // Returns the Java texture id, or -1 on failure; the id is what
            // releaseOffScreenTexture expects back.
            return AndroidMgr.SafeCall(-1, room, "getOffScreenTexture",width,height);
        }

        public override int drawFrame()
        {
            return AndroidMgr.SafeCall(-1, room, "drawFrame");
        }

        public override int releaseOffScreenTexture(int textureId)
        {
            return AndroidMgr.SafeCall(-1, room, "releaseOffScreenTexture", textureId);
        }
        public override void updateWhiteLevel(float level)
        {
        }

        public override void updateBeautyLevel(float level)
        {
            AndroidMgr.SafeCall(-1, room, "updateBeautyLevel",level);
        }

        public override void updateFaceLevel(float level)
        {
            AndroidMgr.SafeCall(-1, room, "updateFaceLevel", level);
        }

        public override void updateEyeLevel(float level)
        {
            AndroidMgr.SafeCall(-1, room, "updateEyeLevel", level);
        }
    }
}
