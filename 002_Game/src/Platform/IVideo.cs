using System;

namespace Game.Platform
{
	public abstract class IVideo
	{
		/* public events*/
		
		/**
		 * Triggered when the room has been created.
		 * @param roomid the room ID
		 */
		public event Action<string>onCreateSuccess;
		/**
		 * Triggered when creating the room failed.
		 * @param error the error info
		 */
		public event Action<string>onCreateError;

		/**
		 * Triggered when the SDK has successfully joined the channel.
		 * @param sn the user sn
		 */
		public event Action<string>onJoinSuccess;
		/**
		 * Triggered when joining the room failed.
		 * @param error the error info
		 */
		public event Action<string>onJoinError;
		/**
		 * Triggered when the SDK reports an error.
		 * @param info the error info
		 */
		public event Action<string>onErrorInfo;
		/**
		 * Triggered when the SDK loses connection with the server and cannot reconnect after exceeding the timeout period.
		 */
		public event Action<string>onConnectionLost;

		public event Action<bool, string>onAudioUserOffline;

		public event Action<string, string, bool> onConvertUser;

		public int ConvertUser(string uid, string sn, bool showVideo) {
			int ret = ConvertUserImp (uid, sn, showVideo);
			try
			{
                if (onConvertUser != null)
                    onConvertUser(uid, sn, showVideo);
			}
			catch(Exception e)
			{
				MyLog.LogError.Invoke("ConvertUser {0}",e);
			}
			
			return ret;
		}

        public abstract bool Create();
		public abstract int GetHeight();
		public abstract int GetWidth();
        public abstract int GetLocalWidth();
        public abstract int GetLocalHeight();
        /**
		 * create room
		 *@param uid:user sn
		 *@return 0 success  others error 
		 */
        public abstract int CreateRoom(string uid, string usign);
		public void OnCreateSuccess(string roomid){
			if (onCreateSuccess != null)
				onCreateSuccess (roomid);
		}
		public void OnCreateError(string error){
			if (onCreateError != null)
				onCreateError (error);
		}

		/**
		 * Join the room
		 *
		 * @param roomID The ID of the room to join
		 * @param uid The sn of the user joining the current room
		 * @return 0 success others error
		*/
        public abstract int JoinRoom(string roomID, string uid, string usign);
		public void OnJoinSuccess(string sn){
			if (onJoinSuccess != null)
				onJoinSuccess (sn);
		}
		public void OnJoinError(string error){
			if (onJoinError != null)
				onJoinError (error);
		}
		/**
		 * Leave the room.
		 * @return 0 success others error 
		 */
        public abstract int LeaveRoom();
		public void OnErrorInfo(string info){
			if (onErrorInfo != null)
				onErrorInfo (info);
		}
		public void OnConnectionLost(string info){
			if (onConnectionLost != null)
				onConnectionLost (info);
		}
		
        public abstract int ConvertUserImp(string uid, string sn, bool showVideo);
		/**
		 *close  microphone for making  music 
		 */
        public abstract void CloseMic();

        public abstract bool HasAvailableFrame();

        public abstract System.IntPtr GetTextureData();

        public abstract void RecycleTextureData();

        public abstract bool HasAvailableLocalFrame();

        public abstract System.IntPtr GetLocalTextureData();

        public abstract void RecycleLocalTextureData();

        public abstract void StartPreview();
        public abstract void StopPreview();
		/**
		 *  start push data of player 
		 */
        public abstract void StartPush(bool showVideo);
		/**
		 * stop  push data 
		 */
        public abstract void StopPush();

	
		/**
		 * Stops/Resumes sending the local audio stream.
		 *
		 * @param mute Sets whether to send the local audio stream:
		 * - true: Stop sending the local audio stream.
		 * - false: (Default) Send the local audio stream.
		 * @return
		 * - 0: Success.
		 * - < 0: Failure.
		 */
        public abstract int MuteLocalAudioStream(bool mute);
		
		/** start pull audio  stream
		 *@param uid:   user sn
		 *@return 0 success    others  error
		 */
        public abstract int StartPullAudioStream(string uid, string sn);
		/** stop pull audio stream
		 *@param uid:   user sn
		 *@return 0 success    others  error
		 */
        public abstract int StopPullAudioStream(string uid, string sn);
        public abstract void OpenFaceuWithID(string faceuID);
        public abstract void OpenFaceuWithIDAndPath(string faceuID,string path);
        public abstract void StopFaceu();

        public abstract void OpenBeauty(bool open);

        public abstract bool deviceIsSupportBeauty();

        public abstract bool deviceIsSupportFaceu();
        
        public abstract void startDetectFace();
        public abstract int stopDetectFace();
        /**
	 *update beauty level
	 */
        public abstract void updateBeautyLevel(float level);

        public abstract void updateWhiteLevel(float level);
        public abstract void updateFaceLevel(float level);
        public abstract void updateEyeLevel(float level);

        public abstract int getOffScreenTexture(int width,int  height);

        public abstract int drawFrame();

        public abstract int releaseOffScreenTexture(int textureId);
        /**
		 * destroy the  rtcengineKit
		 */
        public abstract void Destroy();

        /**
         * background user offline active
         *@param uid  user sn
         */
        public void OnAudioUserOffline(bool bPassive, string uid)
		{
			if (onAudioUserOffline != null)
				onAudioUserOffline (bPassive, uid);
		}
	}

}
