/*
 * Starts pulling a player's audio stream once the scene is in the video room and the player has a
 * video_sn. The call is tried in OnStart and then on every update until StartPullAudioStream
 * returns 0, which finishes the command.
 */
using UnityEngine;

using Game.Commands;
using Game.Battles.Scenes;
using Game.Battles.Objects;

namespace Game.Platform.Video
{
	public class StartAudio : BaseCommand
	{
		public BattleScene scene;
		public Game.Battles.Objects.BasePlayer ply;

		protected override void OnStart()
		{
			base.OnStart ();

			if (scene.inVideoRoom) {
				if (!string.IsNullOrEmpty (ply.data.video_sn)) {
					int ret = scene.video.StartPullAudioStream (ply.data.video_uid, ply.data.video_sn);
					if (ret == 0) {
						// old_video_sn records the sn whose audio is now being pulled.
						ply.old_video_sn = ply.data.video_sn;
						MyLog.Log.Invoke("StartAudio1 StartPullAudioStream uid:{0},vsn:{1},pos:{2}", ply.data.video_uid, ply.data.video_sn, ply.data.pos);
						ToFinish ();
					}
                    else
                    {
						// Only the OnStart attempt reports a failure through VideoLogAndSend; the
						// OnUpdate retries fail silently.
						ClientBattleNet.singleton.VideoLogAndSend(string.Format("StartAudio StartPullAudioStream error, uid:{0},pos:{1},error code:{2}", ply.data.video_uid, ply.data.pos, ret));
                    }
				}
			}

		}

        protected override void OnUpdate(FrameTimer ft)
        {
			base.OnUpdate(ft);

			if (scene.inVideoRoom) {
				if (!string.IsNullOrEmpty (ply.data.video_sn)) {
					int ret = scene.video.StartPullAudioStream (ply.data.video_uid, ply.data.video_sn);
					if (ret == 0) {
						ply.old_video_sn = ply.data.video_sn;
						MyLog.Log.Invoke("StartAudio2 StartPullAudioStream uid:{0},vsn:{1},pos:{2}", ply.data.video_uid, ply.data.video_sn, ply.data.pos);
						ToFinish ();
					}
				}
			}
        }

		protected override void OnEnd() 
		{
			base.OnEnd ();
		}
	}
}
