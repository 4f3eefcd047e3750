// A stand-in for the video SDK (com.welnodor.unityrtc.UnityRTCInterface, an RTC room service), not the real one, on a device
// without a camera. Rooms live in a folder that all clients on this machine share (one file per room, a line per member:
// sn, uid; the last one to leave closes it). createRoom answers VideoCallback.onCreateSuccess(room); joinRoom of an existing room answers onJoinSuccess(sn)
// (a missing room returns an error code); pulls succeed for members of the room. No frames: local and remote sizes stay
// 0 and no frame is ever available; beauty and FaceU are unsupported; face detection counts no time.
using System;
using System.IO;
using System.Linq;

namespace AndroidSdk
{
    public class UnityRTCInterface
    {
        public static string rooms = Path.Combine(Path.GetTempPath(), "standin-rtc");
        static UnityRTCInterface sInstance;
        string mRoom;
        string mSn;

        public static void initSDK(object application)
        {
            Java.Log("rtc initSDK {0}", application);
            if (sInstance == null) sInstance = new UnityRTCInterface();
        }

        public static UnityRTCInterface getInstance() { return sInstance; }

        string File(string room) { return Path.Combine(rooms, room); }

        public int createRoom(string uid, string usign)
        {
            Java.Log("rtc createRoom uid={0}", uid);
            if (string.IsNullOrEmpty(uid)) return -1;
            Directory.CreateDirectory(rooms);
            string room = DateTime.Now.Ticks.ToString("x") + new Random().Next(1000);
            System.IO.File.WriteAllText(File(room), "");
            UnityPlayer.UnitySendMessage("VideoCallback", "onCreateSuccess", room);
            return 0;
        }

        public int joinRoom(string room, string uid, string usign)
        {
            Java.Log("rtc joinRoom {0} uid={1}", room, uid);
            if (string.IsNullOrEmpty(room) || string.IsNullOrEmpty(uid) || !System.IO.File.Exists(File(room))) return -1;
            leaveRoom();
            mRoom = room;
            mSn = uid + "-" + Guid.NewGuid().ToString("N").Substring(0, 6);
            System.IO.File.AppendAllText(File(room), mSn + "\t" + uid + "\n");
            UnityPlayer.UnitySendMessage("VideoCallback", "onJoinSuccess", mSn);
            return 0;
        }

        public int leaveRoom()
        {
            if (mRoom == null) return 0;
            Java.Log("rtc leaveRoom {0}", mRoom);
            if (System.IO.File.Exists(File(mRoom)))
            {
                string[] left = System.IO.File.ReadAllLines(File(mRoom)).Where(l => l.Length > 0 && !l.StartsWith(mSn + "\t")).ToArray();
                if (left.Length == 0) System.IO.File.Delete(File(mRoom));   // the last one out closes the room
                else System.IO.File.WriteAllLines(File(mRoom), left);
            }
            mRoom = null;
            mSn = null;
            return 0;
        }

        bool Member(string sn)
        {
            return mRoom != null && System.IO.File.Exists(File(mRoom)) && System.IO.File.ReadAllLines(File(mRoom)).Any(l => l.StartsWith(sn + "\t"));
        }

        public int convertUser(string uid, string sn, bool showVideo) { Java.Log("rtc convertUser {0} {1} video={2}", uid, sn, showVideo); return Member(sn) ? 0 : -1; }
        public int startPullAudioStream(string uid, string sn) { Java.Log("rtc startPullAudioStream {0} {1}", uid, sn); return Member(sn) ? 0 : -1; }
        public int stopPullAudioStream(string uid, string sn) { Java.Log("rtc stopPullAudioStream {0} {1}", uid, sn); return 0; }
        public int muteLocalAudioStream(bool mute) { Java.Log("rtc muteLocalAudioStream {0}", mute); return mRoom != null ? 0 : -1; }
        public void closeMic() { Java.Log("rtc closeMic"); }
        public void startPreview() { Java.Log("rtc startPreview: no camera"); }
        public void stopPreview() { Java.Log("rtc stopPreview"); }
        public int startPush(bool showVideo) { Java.Log("rtc startPush video={0}", showVideo); return mRoom != null ? 0 : -1; }
        public int stopPush() { Java.Log("rtc stopPush"); return 0; }
        public bool hasAvailableFrame() { return false; }
        public void recycleTextureData() { }
        public int getRemoteWidth() { return 0; }
        public int getRemoteHeight() { return 0; }
        public int getLocalWidth() { return 0; }
        public int getLocalHeight() { return 0; }
        public bool isSupportBeauty() { return false; }
        public bool isSupportFaceu() { return false; }
        public int openBeauty(bool open) { Java.Log("rtc openBeauty {0}: unsupported", open); return -1; }
        public int openFaceu(string id) { Java.Log("rtc openFaceu {0}: unsupported", id); return -1; }
        public int openFaceu(string id, string path) { Java.Log("rtc openFaceu {0} {1}: unsupported", id, path); return -1; }
        public int stopFaceu() { return 0; }
        public int startDetectFace() { Java.Log("rtc startDetectFace: no camera"); return -1; }
        public int stopDetectFace() { return 0; }
        public int getOffScreenTexture(int width, int height) { return -1; }
        public int drawFrame() { return -1; }
        public int releaseOffScreenTexture(int texture) { return -1; }
        public int updateBeautyLevel(float level) { return -1; }
        public int updateFaceLevel(float level) { return -1; }
        public int updateEyeLevel(float level) { return -1; }
    }
}
