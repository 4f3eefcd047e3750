using UnityEngine;
using Game.Platform;
using Game.Battles.Scenes;

namespace Game.Platform
{
	class VideoCallback : MonoBehaviour
	{
	
		public IVideo curVideo
		{
            get
            {
                var bs = Singleton<SceneMgr>.singleton.curScene as BattleScene;
                if (bs != null)
                    return bs.video;
                return null;
            }
		}
	    /**
		 * Triggered when the room has been created.
		 * @param roomid the room ID
		 */
		public void onCreateSuccess(string roomid)
		{
			MyLog.Log.Invoke("onCreateSuccess call back roomid:{0}", roomid);
			if (curVideo != null) 
			{
				curVideo.OnCreateSuccess (roomid);
			}
		}

	    public void onCreateError(string error)
		{
			MyLog.Log.Invoke("onCreateError call back msg:{0}", error);
			if (curVideo != null) 
			{
				curVideo.OnCreateError (error);
			}
		}

	    /**
		 * Triggered when the SDK has successfully joined the channel.
		 * @param sn the user id
		 */
		public void onJoinSuccess(string sn)
		{
			MyLog.Log.Invoke("onJoinSuccess call back sn:{0}", sn);
			if (curVideo != null) 
			{
				curVideo.OnJoinSuccess (sn);
			}
		}

		public void onJoinError(string error)
		{
			MyLog.Log.Invoke("onJoinError call back sn:{0}", error);
			if (curVideo != null) 
			{
				curVideo.OnJoinError (error);
			}
		}
		/**
		 * Triggered when the SDK reports an error.
		 * @param info the error info
		 */
		public void onErrorInfo(string info)
		{
			MyLog.Log.Invoke("onErrorInfo call back info:{0}", info);
			if (curVideo != null) 
			{
				curVideo.OnErrorInfo (info);
			}
		}
	    /**
		 * Triggered when the SDK loses connection with the server and cannot reconnect after exceeding the timeout period.
		 */
		public void onConnectionLost(string info)
		{
			MyLog.Log.Invoke("onConnectionLost call back info:{0}", info);
			if (curVideo != null) 
			{
				curVideo.OnConnectionLost (info);
			}
		}
		/** 
		* @param uid: user id
		*
		*/
		public void onUserOfflineActive(string uid)
		{
					
			if(curVideo!=null)
			{
				curVideo.OnAudioUserOffline(false,uid);
			}
		}
		
		/** 
		* @param uid: user id
		*
		*/
		public void onUserOfflinePassive(string uid)
		{
					
			if(curVideo!=null)
			{
				curVideo.OnAudioUserOffline(true,uid);
			}
		}		

	}
}
