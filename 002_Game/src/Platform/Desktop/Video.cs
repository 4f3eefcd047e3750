/*
 * Video and voice room of the desktop build. There is no RTC engine here: creating and joining a
 * room succeed, and their success events arrive on a later frame (through MainLogic), as the
 * native SDKs report them; audio calls succeed, and no frames are ever available. Beauty and
 * FaceU stickers are taken (the preview and the FaceU screens open), with nothing drawn.
 */
using System;

namespace Game.Platform.Desktop
{
    public class Video : IVideo
    {
        int mNextSn = 1;

        public override bool Create()
        {
            return true;
        }

        public override void Destroy()
        {
        }

        public override int GetWidth()
        {
            return VideoCfg.defaultWidth;
        }

        public override int GetHeight()
        {
            return VideoCfg.defaultHeight;
        }

        public override int GetLocalWidth()
        {
            return VideoCfg.defaultLocalWidth;
        }

        public override int GetLocalHeight()
        {
            return VideoCfg.defaultLocalHeight;
        }

        public override int CreateRoom(string uid, string usign)
        {
            string roomID = "room_" + uid;
            MainLogic.singleton.AddRun(() => OnCreateSuccess(roomID));
            return 0;
        }

        public override int JoinRoom(string roomID, string uid, string usign)
        {
            string sn = string.Format("{0}_{1}", uid, mNextSn++);
            MainLogic.singleton.AddRun(() => OnJoinSuccess(sn));
            return 0;
        }

        public override int LeaveRoom()
        {
            return 0;
        }

        public override int ConvertUserImp(string uid, string sn, bool showVideo)
        {
            return 0;
        }

        public override void CloseMic()
        {
        }

        public override bool HasAvailableFrame()
        {
            return false;
        }

        public override IntPtr GetTextureData()
        {
            return IntPtr.Zero;
        }

        public override void RecycleTextureData()
        {
        }

        public override bool HasAvailableLocalFrame()
        {
            return false;
        }

        public override IntPtr GetLocalTextureData()
        {
            return IntPtr.Zero;
        }

        public override void RecycleLocalTextureData()
        {
        }

        public override void StartPreview()
        {
        }

        public override void StopPreview()
        {
        }

        public override void StartPush(bool showVideo)
        {
        }

        public override void StopPush()
        {
        }

        public override int MuteLocalAudioStream(bool mute)
        {
            return 0;
        }

        public override int StartPullAudioStream(string uid, string sn)
        {
            return 0;
        }

        public override int StopPullAudioStream(string uid, string sn)
        {
            return 0;
        }

        public override void OpenFaceuWithID(string faceuID)
        {
        }

        public override void OpenFaceuWithIDAndPath(string faceuID, string path)
        {
        }

        public override void StopFaceu()
        {
        }

        public override void OpenBeauty(bool open)
        {
        }

        public override bool deviceIsSupportBeauty()
        {
            return true;
        }

        public override bool deviceIsSupportFaceu()
        {
            return true;
        }

        public override void startDetectFace()
        {
        }

        public override int stopDetectFace()
        {
            return 0;
        }

        public override void updateBeautyLevel(float level)
        {
        }

        public override void updateWhiteLevel(float level)
        {
        }

        public override void updateFaceLevel(float level)
        {
        }

        public override void updateEyeLevel(float level)
        {
        }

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
    }
}
