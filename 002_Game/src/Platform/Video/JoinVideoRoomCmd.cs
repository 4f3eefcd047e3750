/*
 * Joins the battle scene's video room with the player's uid and signature, and keeps retrying on a
 * countdown driven by OnUpdate. A failed join waits the retry interval before trying again. A
 * successful call waits the room timeout value, and when that runs out the join is attempted
 * again.
 */
using Game.Commands;
using Game.Platform;
using Game.Battles.Scenes;
using Game.Battles.Objects;

namespace Game.Platform.Video
{
    public class JoinVideoRoomCmd : BaseCommand
    {
        public BattleScene scene;
        /// <summary>
        /// Countdown in seconds until the next TryJoin; -1 means no attempt is pending.
        /// </summary>
        public float time = -1;
        public IVideo video
        {
            get { return scene.video; }
        }

        public void TryJoin()
        {
            if (video == null)
                return;
            if (scene.player == null)
            {
                // With no player yet, a zero countdown makes the next OnUpdate try again.
                time = 0;
                return;
            }
            int ret = video.JoinRoom(scene.curVideoRoomID, scene.player.data.video_uid, scene.player.data.video_usign);
            if (ret != 0)
                time = Singleton<TableBaseMgr>.singleton.values.join_vieo_room_retry_time;
            else
                time = Singleton<TableBaseMgr>.singleton.values.create_video_room_max_time_out;
            MyLog.Log.Invoke("try join room {0}", ret);
        }

        protected override void OnStart()
        {
            base.OnStart();

            TryJoin();
        }

        protected override void OnUpdate(FrameTimer ft)
        {
            base.OnUpdate(ft);

            if (time >= 0)
            {
                // For example, with time 0.05 and frames of 0.016 s, three frames subtract to
                // 0.002, and the fourth frame fires the retry. The countdown is set back to -1
                // before TryJoin, which then sets a new value.
                if (time <= UnityEngine.Time.deltaTime)
                {
                	time = -1f;
                    TryJoin();
                }
                else
                {
                    time -= UnityEngine.Time.deltaTime;
					
                }
            }
        }
    }
}
