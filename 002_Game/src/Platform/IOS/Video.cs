/*
 * Implements the video interface on iOS by forwarding nearly every call to native functions
 * declared in the nested DLL class. Remote and local streams each follow a frame cycle:
 * HasAvailable...Frame, then Get...TextureData returning a native pointer, then Recycle... to hand
 * it back. Create and Destroy do no native work, and the three off-screen texture methods return
 * -1 without calling native code.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;

namespace Game.Platform.IOS
{
    class Video : IVideo
    {
        /// <summary>
        /// Returns true with no native call, so Create cannot fail on this platform.
        /// </summary>
        public override bool Create()
        {
            return true;
        }


        /// <summary>
        /// GetHeight and GetWidth report the remote stream; the local preview has its own pair
        /// below.
        /// </summary>
        public override int GetHeight()
        {
            return DLL.getRemoteHeight();
        }

        public override int GetWidth()
        {
            return DLL.getRemoteWidth();
        }

        public override int GetLocalWidth()
        {
            return DLL.getLocalWidth();
        }
        public override int GetLocalHeight()
        {
            return DLL.getLocalHeight();
        }

        /// <summary>
        /// Native result codes from room calls are returned unchanged; this class does not
        /// interpret them.
        /// </summary>
        public override int CreateRoom(string uid, string usign)
        {
            return DLL.createRoom(uid, usign);
        }

        public override int JoinRoom(string roomID, string uid, string usign)
        {
            return DLL.joinRoom(roomID, uid, usign);
        }

        public override int LeaveRoom()
        {
            return DLL.leaveRoom();
        }

        /// <summary>
        /// Forwards to the native convertUser, passing showVideo through.
        /// </summary>
        public override int ConvertUserImp(string uid, string sn, bool showVideo)
        {
            return DLL.convertUser(uid, sn, showVideo);
        }

        public override void CloseMic()
        {
            DLL.closeMic();
        }

        public override bool HasAvailableFrame()
        {
            return DLL.hasAvailableFrame();
        }

        /// <summary>
        /// The pointer refers to memory owned by the native side; this class neither copies nor
        /// frees it, and RecycleTextureData is the matching call back into native code.
        /// </summary>
        public override IntPtr GetTextureData()
        {
            return DLL.getTextureData();
        }

        public override void RecycleTextureData()
        {
            DLL.recycleTextureData();
        }

        public override bool HasAvailableLocalFrame()
        {
            return DLL.hasAvailableLocalFrame();
        }

        public override IntPtr GetLocalTextureData()
        {
            return DLL.getLocalTextureData();
        }

        /// <summary>
        /// Calls c_recycleLocalByteArr and discards its int result.
        /// </summary>
        public override void RecycleLocalTextureData()
        {
            DLL.c_recycleLocalByteArr();
        }

        public override void StartPreview()
        {
            // Always passes true, so this wrapper cannot start a preview with video off.
            DLL.startPreview(true);
        }

        public override void StopPreview()
        {
            DLL.stopPreview();
        }

        /// <summary>
        /// Empty: no native teardown happens here, and LeaveRoom, StopPreview and StopPush are the
        /// calls that reach native code.
        /// </summary>
        public override void Destroy()
        {
        }

        /// <summary>
        /// Returns the native result code unchanged.
        /// </summary>
        public override int MuteLocalAudioStream(bool mute)
        {
            return DLL.muteLocalAudioStream(mute);
        }

        public override int StartPullAudioStream(string uid, string sn)
        {
            return DLL.startPullAudioStream(uid, sn);
        }

        public override int StopPullAudioStream(string uid, string sn)
        {
            return DLL.stopPullAudioStream(uid, sn);
        }

        public override void OpenFaceuWithID(string faceuID)
        {
            DLL.openFaceuWithID(faceuID);
        }

        public override void OpenFaceuWithIDAndPath(string faceuID, string path)
        {
            DLL.openFaceuWithIDAndPath(faceuID, path);
        }

        public override void StopFaceu()
        {
            DLL.stopFaceu();
        }

        public override void OpenBeauty(bool open)
        {
            DLL.openBeauty(open);
        }

        public override bool deviceIsSupportBeauty()
        {
            return DLL.deviceIsSupportBeauty();
        }

        public override bool deviceIsSupportFaceu()
        {
            return DLL.deviceIsSupportFaceu();
        }

        public override void startDetectFace()
        {
            DLL.startDetectFace();
        }

        public override int stopDetectFace()
        {
            return DLL.stopDetectFace();
        }

        public override void StartPush(bool showVideo)
        {
            DLL.startPush(showVideo);
        }

        public override void StopPush()
        {
            DLL.stopPush();
        }

        /// <summary>
        /// The three off-screen texture methods never call native code and always return -1.
        /// </summary>
        public override int getOffScreenTexture(int width, int height)
        {
            return -1;
        }

        public override int drawFrame()
        {
            return -1;
        }
        public override int releaseOffScreenTexture(int textureId)
        {
            return -1;
        }

        /// <summary>
        /// Level values go straight to native code without clamping.
        /// </summary>
        public override void updateBeautyLevel(float level)
        {
        DLL.updateBeautyLevel(level);
        }

        public override void updateWhiteLevel(float level)
        {
        DLL.updateWhiteLevel(level);
        }

        public override void updateFaceLevel(float level)
        {
        DLL.updateFaceLevel(level);
        }

        public override void updateEyeLevel(float level)
        {
        DLL.updateEyeLevel(level);
        }

        /// <summary>
        /// Extern declarations; "__Internal" makes P/Invoke resolve each name against symbols
        /// linked into the app itself, and with no EntryPoint given each C# name must equal the
        /// exported C symbol exactly.
        /// </summary>
        static class DLL
        {
            [DllImport("__Internal")]
            public static extern int createRoom(string uid, string usign);

            [DllImport("__Internal")]
            public static extern int joinRoom(string roomid, string uid, string usign);

            [DllImport("__Internal")]
            public static extern int leaveRoom();

            [DllImport("__Internal")]
            public static extern int convertUser(string uid, string sn, bool showVideo);

            [DllImport("__Internal")]
            public static extern void closeMic();

            [DllImport("__Internal")]
            public static extern bool hasAvailableFrame();

            [DllImport("__Internal")]
            public static extern IntPtr getTextureData();

            [DllImport("__Internal")]
            public static extern void recycleTextureData();

            [DllImport("__Internal")]
            public static extern int getRemoteWidth();

            [DllImport("__Internal")]
            public static extern int getRemoteHeight();


            [DllImport("__Internal")]
            public static extern bool hasAvailableLocalFrame();

            [DllImport("__Internal")]
            public static extern IntPtr getLocalTextureData();

            /// <summary>
            /// Declared as returning int although RecycleLocalTextureData ignores the value.
            /// </summary>
            [DllImport("__Internal")]
            public static extern int c_recycleLocalByteArr();

            [DllImport("__Internal")]
            public static extern int getLocalWidth();

            [DllImport("__Internal")]
            public static extern int getLocalHeight();


            [DllImport("__Internal")]
            public static extern void startPreview(bool showVideo);

            [DllImport("__Internal")]
            public static extern void stopPreview();

            [DllImport("__Internal")]
            public static extern void startPush(bool showVideo);

            
            [DllImport("__Internal")]
            public static extern void stopPush();

            [DllImport("__Internal")]
            public static extern int muteLocalAudioStream(bool mute);

            [DllImport("__Internal")]
            public static extern int startPullAudioStream(string uid, string sn);

            [DllImport("__Internal")]
            public static extern int stopPullAudioStream(string uid, string sn);

            [DllImport("__Internal")]
            public static extern void openFaceuWithID(string faceuID);

            [DllImport("__Internal")]
            public static extern void openFaceuWithIDAndPath(string faceuID, string path);

            [DllImport("__Internal")]
            public static extern void stopFaceu();

            [DllImport("__Internal")]
            public static extern void openBeauty(bool open);

            [DllImport("__Internal")]
            public static extern bool deviceIsSupportBeauty();


            [DllImport("__Internal")]
            public static extern bool deviceIsSupportFaceu();

            [DllImport("__Internal")]
            public static extern void startDetectFace();

            [DllImport("__Internal")]
            public static extern int stopDetectFace();

            [DllImport("__Internal")]
            public static extern void updateBeautyLevel(float level);

            [DllImport("__Internal")]
            public static extern void updateWhiteLevel(float level);

            [DllImport("__Internal")]
            public static extern void updateFaceLevel(float level);

            [DllImport("__Internal")]
            public static extern void updateEyeLevel(float level);
        }
    }
}
