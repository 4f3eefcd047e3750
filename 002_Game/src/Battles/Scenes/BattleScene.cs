/*
 * Battle scene that loads through a "Switch" scene and keeps a Loading view until the battle UI
 * opens or the battle starts. On load end it tells the battle server EnterSceneSuccess. On
 * entering, it creates the platform video object, wires its callbacks, pulls voice from each other
 * player, and opens BattleMainUI. Each remote player's pull is a StartAudio command kept in
 * audioStartCommands by guid. PlayAudio, StopAudio and JoinAudio update the talk icons, the
 * playAudeos list and the local mic mute. Destroy leaves the video room, which unhooks the
 * object-destroy handler and stops all pulls.
 */
using Game.Platform.Video;
using Game.UI;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game.Battles.Scenes
{
    public class BattleScene : SceneBase
    {   
        //UI场景
        public static string PathBattleScene = "Scenes/BattleScene";
        
        BattleMainUI mBattleMainUI;
        /// <summary>
        /// Opened in Create. Closed by whichever of EnterSceneEnd, BattleStart or Destroy comes
        /// first, and nulled so it is closed only once.
        /// </summary>
        Game.UI.View loading;
        /// <summary>
        /// Set true by StartAllPulls and false by StopAllPulls.
        /// </summary>
        public bool startAudio = false;
        /// <summary>
        /// Kept so DestroyImp can cancel a load still in progress. Nulled in LoadSceneEndImp once
        /// loading has finished.
        /// </summary>
        AsyncLoadScene loader = null;
        
        public BattleMainUI battleMainUI { get { return mBattleMainUI; } }
        /// <summary>
        /// At most one StartAudio per remote player guid. Restarting replaces the entry,
        /// StopPullByPlayer removes it, and CancleStartAudioCommands empties the map.
        /// </summary>
        Dictionary<Guid, Platform.Video.StartAudio> audioStartCommands = new Dictionary<Guid, Platform.Video.StartAudio>();

        public void UpdateAudioCommands(FrameTimer ft) {
        }
        /// <summary>
        /// Ignores null and the local player. Any earlier command for this player is cancelled if
        /// still running; if it had finished, its stream is stopped when useStop is set. A new
        /// StartAudio is then always added in its place. onAudioUserOffline passes useStop false.
        /// </summary>
        public void StartPullPlayerSound(Game.Battles.Objects.BasePlayer ply,bool useStop = true) {
            if (ply == null) {
                return;
            }
            Datas.PlayerBattleAsyncData pba = ply.data;
            if (pba.info.guid == player.guid) {
                return;
            }
            Platform.Video.StartAudio startAudio;
            if (audioStartCommands.TryGetValue(pba.info.guid, out startAudio)) {
                if (startAudio.hasFinished) {
                    if(useStop){
                        // Stops the stream by old_video_sn, which can differ from the current
                        // video_sn logged next to it.
                        video.StopPullAudioStream(pba.video_uid, ply.old_video_sn);
                        MyLog.Log.Invoke("stop ply guid:{0} old sn:{1},new_sn:{2}", pba.info.guid, ply.old_video_sn, pba.video_sn);
                    }
                }
                else {
                    startAudio.ToCancel();
                }
            }
            audioStartCommands[pba.info.guid] = commandSet.AddCommand<Platform.Video.StartAudio>(
                new Platform.Video.StartAudio() { ply = ply, scene = this });
        }
        /// <summary>
        /// Commands that have not ended are cancelled. Ended ones are simply dropped with the rest
        /// of the map.
        /// </summary>
        public void CancleStartAudioCommands() {
            Dictionary<Guid, Platform.Video.StartAudio>.Enumerator ite = audioStartCommands.GetEnumerator();
            while (ite.MoveNext()) {
                var it = ite.Current;
                if (!it.Value.isEnd)
                    it.Value.ToCancel();
            }
            audioStartCommands.Clear();
        }
        /// <summary>
        /// Seat of the local player from the battle UI, or -1 before the UI exists. Used only in
        /// log messages.
        /// </summary>
        int player_pos
        {
            get {
                if (battleMainUI != null) {
                    return battleMainUI.mMyInfo.pos;
                }
                return -1;
            }
        }

           
        public override void CollectResource()
        {
            base.CollectResource();
        }

        /// <summary>
        /// Clears FaceU state and stops background music before the base create. It then starts the
        /// load through the "Switch" scene and shows the Loading view.
        /// </summary>
        public override void Create(Datas.SceneAsyncData sceneData)
        {


            MyLog.Log.Invoke("BattleScene id={0},guid={1}", sceneData.room_id, sceneData.guid);

            //设置游戏状态
            FaceUCore.temp = null;
            FaceUCore.config = null; 

            Singleton<BackgroundAudioManager>.singleton.StopSound();

            base.Create(sceneData);
            
            loader = new AsyncLoadScene(this);
            loader.load("Switch", PathBattleScene);

            loading = Singleton<UIMgr>.singleton.Open("Loading", null);


        }

        /// <summary>
        /// Cancelling the coroutine keeps LoadSceneBegin, LoadSceneEnd and the resource steps from
        /// running against a destroyed scene.
        /// </summary>
        public override void DestroyImp()
        {
            base.DestroyImp();

            if (loader != null)
            {
                loader.Cancle();
                loader = null;
            }
            Player.Me.invite_List.Clear();
        }

        /// <summary>
        /// The load has completed, so the loader is no longer needed. The server is only told when
        /// a battle net connection exists.
        /// </summary>
        public override void LoadSceneEndImp()
        {
            base.LoadSceneEndImp();
            loader = null;
            //发送加载完成的命令
            if (null != Game.Battles.Objects.ClientBattleNet.singleton)
            {
                Game.Battles.Objects.ClientBattleNet.singleton.Send("EnterSceneSuccess");
            }
        }

        /// <summary>
        /// Closes the announcement, records the enter time, runs the base handling, sets up video
        /// and pulls, then opens the battle UI.
        /// </summary>
        public override void EnterSceneEnd(Datas.ScenePlayersData players)
        {

            Game.UI.Window announcementUI = Singleton<UIMgr>.singleton.Find("AnnouncementUI");
            if (announcementUI != null)
            {
                announcementUI.Close();
            }

            
            
            // Static, so the value is shared by all instances and survives this scene.
            enterSceneTime = TimeMgr.singleton.curTime.second;
            base.EnterSceneEnd(players);

            // Must come before StartAllPulls, which pulls nothing while video is null.
            CreateVideo();

            StartAllPulls();

            Singleton<UIMgr>.singleton.Open("GlobalMask", null);

            //加载战场UI
            mBattleMainUI = Singleton<UIMgr>.singleton.Open("BattleMainUI",this) as BattleMainUI;

            // The Loading view is closed only if BattleMainUI actually opened; otherwise
            // BattleStart or Destroy closes it.
            if (mBattleMainUI && loading != null)
            {
                loading.Close();
                loading = null;
            }
        }

        public override void BattleStart()
        {
            base.BattleStart();

            if (loading != null)
            {
                loading.Close();
                loading = null;
            }

        }

        /// <summary>
        /// References to ended commands are dropped each frame so the null checks in
        /// StartJoinVideoRoom and the callbacks can create new ones.
        /// </summary>
        public override void Update(FrameTimer ft)
        {

            base.Update(ft);

            if (joinVideoRoomCmd != null && joinVideoRoomCmd.isEnd)
            {
                joinVideoRoomCmd = null;
            }

            if (showLocalPreviewVideoCmd != null && showLocalPreviewVideoCmd.isEnd)
            {
                showLocalPreviewVideoCmd = null;
            }

            if (showVideoCmd != null && showVideoCmd.isEnd)
            {
                showVideoCmd = null;
            }
            
        }

        public override void Destroy()
        {
            // Leaves the video room and stops all pulls before the base teardown runs.
            LeavVideoRoom();
            base.Destroy();
            if (loading != null)
            {
                loading.Close();
                loading = null;
            }
        }

        /// <summary>
        /// Drops the battle net singleton and returns to the home scene.
        /// </summary>
        public override void DestroyScene(Guid guid) {
            base.DestroyScene(guid);
            if (null != Game.Battles.Objects.ClientBattleNet.singleton) {
                Game.Battles.Objects.ClientBattleNet.singleton.ClearSingleton();
            }
            Singleton<SceneMgr>.singleton.CreateHomland(false);
        }

        public override void OnBattlePlayerNetClose()
        {
            base.OnBattlePlayerNetClose();
        }

        public string curVideoRoomID
        {
            get
            {
               return _videoRoomID;
            }
        }
        /// <summary>
        /// True once a room ID has been stored by create success or StartJoinVideoRoom.
        /// </summary>
        public bool hasVideoRoom
        {
            get
            {
                return !string.IsNullOrEmpty(_videoRoomID);
            }
        }
        /// <summary>
        /// Also requires the local player's video_sn to be non-empty. onConnectionLost empties it.
        /// </summary>
        public bool inVideoRoom
        {
            get
            {
                if (!hasVideoRoom)
                    return false;
                return !string.IsNullOrEmpty(player.data.video_sn);
            }
        }

        /// <summary>
        /// If the platform returns no video object, no handlers are wired and later pulls do
        /// nothing. Each handler reports outcomes to the server through player.SendR or
        /// VideoLogAndSend.
        /// </summary>
        public void CreateVideo() {
            video = Singleton<Platform.PlatformMgr>.singleton.CreateVideo();
            if (video != null)
            {
                // Only a non-null room ID is stored and reported; a null ID is just logged.
                video.onCreateSuccess += (string roomID) =>
                {
                    if (roomID == null) {
                        MyLog.LogError.Invoke("create video room {0} success roomID==null", curVideoRoomID);
                        return;
                    }
                    this._videoRoomID = roomID;

                    player.SendR("CreateVideoRoomResult", roomID);
                    MyLog.Log.Invoke("create video room {0} success:", curVideoRoomID);

                };

                video.onCreateError += (string msg) => {

                    if (msg == null)
			        {
				        MyLog.LogError.Invoke("create video room error,msg:null pos:{0}", player_pos);
				        return;
			        }
                    player.SendR("CreateVideoRoomResultError", msg);
                    MyLog.Log.Invoke("create video room error,msg:{0}:pos:{1}", msg, player_pos);
                   
                };

                
                // On join: store the stream number on the UI's own info, report it, and finish the
                // pending join command. Then show own video, restart every pull and turn on
                // beauty.
                video.onJoinSuccess += (string sn) => {
                    

                    if (sn == null)
			        {
				        MyLog.LogError.Invoke("JoinVideoSuccessResult mBattleMainUI == null,sn:null,pos:{0}", sn, player_pos);
				        return;
			        }
                    

			        if (mBattleMainUI != null && mBattleMainUI.mMyInfo != null && mBattleMainUI.mMyInfo.data != null)
			        {
				        mBattleMainUI.mMyInfo.data.video_sn = sn;
			        }
			        else
			        {
				        MyLog.Log.Invoke("JoinVideoSuccessResult mBattleMainUI == null,sn:{0},pos:{1}", sn, player_pos);
			        }
			        player.SendR("JoinVideoSuccessResult", sn);
                    MyLog.Log.Invoke("join video room success,vsn:{0}:pos{1}", sn, player_pos);
			        if (joinVideoRoomCmd != null && !joinVideoRoomCmd.isEnd)
			        {
				        joinVideoRoomCmd.ToFinish();
				        joinVideoRoomCmd = null;
			        }
			        if (mBattleMainUI != null)
			        {
				        mBattleMainUI.ShowCurPlayerVideo();
			        }

			        // Re-pulls each remote player; StartPullPlayerSound cancels or stops whatever
			        // was pulled before.
			        StartAllPulls();

			        video.OpenBeauty(true);
                };

                // Emptying video_sn makes inVideoRoom false until the next join succeeds.
                video.onConnectionLost += (string info) =>
                {
                    if(player != null && player.data != null)
                        player.data.video_sn = string.Empty;
                    if (!String.IsNullOrEmpty(info)) {
                        Objects.ClientBattleNet.singleton.VideoLogAndSend(String.Format("video room lost video connect:{0}", info));
                    }
                    // After one second, either a new join command is created (if none exists and
                    // commandSet is present) or the existing one tries again.
                    GameMain.singleton.invoker.Invoke(1.0f, () =>
                    {
                        if (joinVideoRoomCmd == null)
                        {
                            if (commandSet != null)
                                joinVideoRoomCmd = commandSet.AddCommand<Platform.Video.JoinVideoRoomCmd>(
                                    new Platform.Video.JoinVideoRoomCmd() { scene = this });
                        }
                        else
                        {
                            joinVideoRoomCmd.TryJoin();
                        }
                    });
                };
                // Retries one second later, but only while a join command is still running;
                // otherwise nothing rejoins here.
                video.onJoinError += (string error) =>
                {

                    MyLog.Log.Invoke("join video room error:{0},pos:{1}", error, player_pos);
                    Objects.ClientBattleNet.singleton.VideoLogAndSend(String.Format("join video room error:{0}", error));
                    GameMain.singleton.invoker.Invoke(1.0f, () =>
                    {
                        if (joinVideoRoomCmd != null && !joinVideoRoomCmd.isEnd)
                        {
                            joinVideoRoomCmd.TryJoin();
                        }
                    });
                };
                video.onErrorInfo += (string msg) => {
                    Objects.ClientBattleNet.singleton.VideoLogAndSend("video room error msg:" + msg);
                };

                // After one second, finds the player whose video_uid matches and re-pulls without
                // stopping the old stream. An unmatched uid is reported instead.
                video.onAudioUserOffline += (bool bPassive, string uid) => {
                    GameMain.singleton.invoker.Invoke(1.0f, () => {
                        Objects.BasePlayer ply = null;
                        foreach (Objects.BasePlayer tmp in players) {
                            if (tmp != null && tmp.data != null && tmp.data.video_uid == uid) {
                                ply = tmp;
                                break;
                            }
                        }
                        if (ply != null && ply.data != null)
                        {
                            StartPullPlayerSound(ply,false);
                        }
                        else 
                            Objects.ClientBattleNet.singleton.VideoLogAndSend(String.Format("onAudioUserOffline not find player bPassive:{0},uid:{1}",bPassive,uid));
                    });
                };


                // FaceU plays only when the converted uid is the local player's; any other uid
                // stops it.
                video.onConvertUser += (string uid,	string sn,bool showVideo) => {
                    if (player != null && player.data != null && player.data.video_uid == uid)
                    {
                        FaceUCore.videoState = true;
                        FaceUCore.ConvertFaceUPlay();
                    }
                    else
                    {
                        FaceUCore.videoState = false;
                        FaceUCore.FaceUStop();
                    }
                };
                // Stored so LeavVideoRoom can remove this exact delegate. A destroyed player
                // object has its pull stopped.
                _onDestroyObjectDel = (Objects.BaseObject obj) => {
                    if (obj != null && obj as Objects.BasePlayer != null) {
                        StopPullByPlayer(obj as Objects.BasePlayer);
                    }
                };
                onDestroyObject += _onDestroyObjectDel;
            }
        }
        OnObjectEventFun _onDestroyObjectDel;
        /// <summary>
        /// Default Guid text without hyphens, so the 36-character form becomes 32 hex characters.
        /// </summary>
        public static string make_uid(Guid guid) {
            return guid.ToString().Replace("-", string.Empty);
        }
        /// <summary>
        /// True only when CreateRoom returns 0. The room ID arrives later through onCreateSuccess
        /// or onCreateError.
        /// </summary>
        public bool CreateVideoRoom() {
            int ret = video.CreateRoom(player.data.video_uid, player.data.video_usign);
            MyLog.Log.Invoke("CreateRoom player:{0},ret:{1}", player.guid,ret);
            return ret == 0;
        }

        /// <summary>
        /// Ends the preview and video commands, turns off FaceU and the mic when a room exists, and
        /// hides the talk icon and video panels. It then unloads unused assets.
        /// </summary>
        public void TurnStopVideo() {

            MyLog.Log.Invoke("TurnStopVideo");

            if (showLocalPreviewVideoCmd != null) {
                showLocalPreviewVideoCmd.ToEnd();
                showLocalPreviewVideoCmd = null;
            }
            if (showVideoCmd != null) {
                showVideoCmd.ToEnd();
                showVideoCmd = null;
            }

            if (hasVideoRoom && video != null) {
                FaceUCore.videoState = false;

                video.StopFaceu();
                video.CloseMic();
            }

            if (mBattleMainUI)
            {
                mBattleMainUI.mBattleIcons.PlayerTalkEnd();
                if (mBattleMainUI.video_big_ui)
                    mBattleMainUI.video_big_ui.gameObject.SetActive(false);
                if (mBattleMainUI.my_video_big_ui)
                    mBattleMainUI.my_video_big_ui.gameObject.SetActive(false);
                mBattleMainUI.my_video_big_ui.gameObject.SetActive(false);

                if (mBattleMainUI.my_video_small_ui)
                    mBattleMainUI.my_video_small_ui.gameObject.SetActive(false);
                
            }

            Resources.UnloadUnusedAssets();
        }
        /// <summary>
        /// The base call always runs. While a join command exists, the new room ID is not stored
        /// and no second command is added.
        /// </summary>
        public override void StartJoinVideoRoom(string _roomid) {
            MyLog.Log.Invoke("set JoinVideoRoom 1:{0}", _roomid);
            base.StartJoinVideoRoom(_roomid);

            if (joinVideoRoomCmd != null)
                return;

            _videoRoomID = _roomid;
            MyLog.Log.Invoke("set JoinVideoRoom 2:{0}", _roomid);
            joinVideoRoomCmd = commandSet.AddCommand<Platform.Video.JoinVideoRoomCmd>(new Platform.Video.JoinVideoRoomCmd() { scene = this });
        }

        /// <summary>
        /// startAudio is set even when video is null. The local player is skipped.
        /// </summary>
        public void StartAllPulls() {

            startAudio = true;

            if (video != null) {
                MyLog.Log.Invoke("StartAudio");

                foreach (var item in players)
                {
                    if (item.guid == player.guid)
                        continue;
                    StartPullPlayerSound(item);
                }
            }
        }

        /// <summary>
        /// Pending StartAudio commands are cancelled first, then each remote player with a
        /// non-empty video_sn has its stream stopped.
        /// </summary>
        public void StopAllPulls() {

            MyLog.Log.Invoke("StopAudios  {0} player count {1}", startAudio, mPlayers.Count);
            CancleStartAudioCommands();
            startAudio = false;

            foreach (var item in players)
            {
                if (item.guid == player.guid)
                    continue;
                if (!string.IsNullOrEmpty(item.data.video_sn))
                {
                    MyLog.Log.Invoke("StopAudios StopPullAudioStream({0},{1})", item.data.video_uid, item.data.video_sn);
                    video.StopPullAudioStream(item.data.video_uid, item.data.video_sn);
                }
            }
        }
        /// <summary>
        /// FindBasePlayer may return null, which StopPullByPlayer ignores.
        /// </summary>
        public void StopPullByGuid(Guid guid) {
            var p = FindBasePlayer(guid);
            StopPullByPlayer(p);
        }
        /// <summary>
        /// Cancels and forgets the pending command for this player. For a remote player with a
        /// stream number, it also stops that stream.
        /// </summary>
        public void StopPullByPlayer(Objects.BasePlayer ply) {
            if (ply != null) {
                Platform.Video.StartAudio sa;
                if (audioStartCommands.TryGetValue(ply.guid, out sa)) {
                    if(!sa.isEnd)
                        sa.ToCancel();
                    audioStartCommands.Remove(ply.guid);
                }
                
                if (ply.guid != player.guid)
                {
                    if (!string.IsNullOrEmpty(ply.data.video_sn))
                    {
                        MyLog.Log.Invoke("StopPlayerAudio StopPullAudioStream({0},{1})", ply.data.video_uid, ply.data.video_sn);
                        video.StopPullAudioStream(ply.data.video_uid, ply.data.video_sn);
                    }
                }
            }
        }
        public void LeavVideoRoom() {
            // Removed first because video is null after this method, and the handler calls
            // StopPullByPlayer, which uses video.
            if (_onDestroyObjectDel != null) {
                onDestroyObject -= _onDestroyObjectDel;
                _onDestroyObjectDel = null;
            }
            if (video != null
    
                ) {
                if (hasVideoRoom) {
                    TurnStopVideo();
                }
                StopAllPulls();
                MyLog.Log.Invoke("LeaveRoom");

                video.LeaveRoom();
                // Nulling video makes a second call skip this block.
                video = null;
            }
        }

        /// <summary>
        /// Local preview command. Cleared when it ends in Update, or when TurnStopVideo ends it.
        /// </summary>
        public Platform.Video.ShowLocalVideoCmd showLocalPreviewVideoCmd;
        string _videoRoomID = string.Empty;
        /// <summary>
        /// A pending join. While non-null it blocks new joins in StartJoinVideoRoom, and the error
        /// callbacks retry it.
        /// </summary>
        public Platform.Video.JoinVideoRoomCmd joinVideoRoomCmd;

        public Game.Platform.IVideo video;

        public Commands.BaseCommand showVideoCmd;

        public void OpenFaceuWithID(string faceId) {
            
            MyLog.Log.Invoke("OpenFaceuWithID");
        }

        public void StopFaceu() {
            MyLog.Log.Invoke("StopFaceu");
            video.StopFaceu();
        }

        /// <summary>
        /// The first call for a player adds a playAudeos entry. If that is the local player in the
        /// room and not already talking on its own, it unmutes the local mic. It shows the talk
        /// icon for the local player or a pulled player. A repeat call only updates end_time.
        /// PlayerStartAudio is always broadcast.
        /// </summary>
        public override void PlayAudio(Guid plyGuid, int end_time)
        {
            base.PlayAudio(plyGuid, end_time);

            BattleScene.PlayAudeoInfo playInfo = playAudeos.Find((a) => { return a.ply.guid == plyGuid; });
            if (playInfo == null)
            {
                Objects.BasePlayer ply = FindBasePlayer(plyGuid);
                if (ply != null) {
                    playInfo = new PlayAudeoInfo { ply = ply, end_time = end_time };
                    playAudeos.Add(playInfo);

                    if (inVideoRoom && plyGuid == player.guid && !inMeTalk())
                    {
	                    int ret = video.MuteLocalAudioStream(false);
                        if(ret != 0)
                            Objects.ClientBattleNet.singleton.VideoLogAndSend(String.Format("MuteLocalAudioStream false uid:{0},sn:{1},error code:{2}",playInfo.ply.data.video_uid,playInfo.ply.data.video_sn,ret));
                    }

                    // Icons are shown only for the local player or players whose audio is being
                    // pulled.
                    if (plyGuid == player.guid || audioStartCommands.ContainsKey(plyGuid))
                    {
                        mBattleMainUI.mBattleIcons.PlayerTalk(ply.data.pos, true);
                        mBattleMainUI.mBattleIcons.PlayerWaitTalk(ply.data.pos,false);
                        MyLog.Log.Invoke("PlayAudio start pos:{0} end_time:{1},inVideoRoom:{2}", ply.data.pos, end_time,inVideoRoom);
                    }
                }
                else
                    MyLog.Log.Invoke("PlayAudio FindBasePlayer error!mPlayers.Count:{0}", mPlayers.Count);
            }
            else {
                playInfo.end_time = end_time;
                MyLog.Log.Invoke("PlayAudio restart guid:{0},end_time:{1}", plyGuid, end_time);
            }
            Singleton<UIMgr>.singleton.BoradCast("PlayerStartAudio", plyGuid);
            MyLog.Log.Invoke("Send PlayerStartAudio success");
        }

        /// <summary>
        /// One entry per player currently talking, with the end time given by the caller.
        /// </summary>
        class PlayAudeoInfo
        {
            public Objects.BasePlayer ply;
            public int end_time;
        }

        /// <summary>
        /// False while the battle UI is not open.
        /// </summary>
        bool inMeTalk()
        {
            if (mBattleMainUI)
                return mBattleMainUI.inMeTalk();

            return false;
        }

        /// <summary>
        /// The stop is broadcast first. For a known player, it removes the playAudeos entry, mutes
        /// the local mic under the same conditions PlayAudio used to unmute it, and clears both
        /// icons.
        /// </summary>
        public override void StopAudio(Guid plyGuid)
        {
            base.StopAudio(plyGuid);
            Singleton<UIMgr>.singleton.BoradCast("PlayerStopAudio", plyGuid);

            var ply = FindBasePlayer(plyGuid);
            if (null != ply)
            {
                BattleScene.PlayAudeoInfo playInfo = playAudeos.Find((a) => { return a.ply.guid == plyGuid; });
                if (playInfo != null)
                    playAudeos.Remove(playInfo);

                if (inVideoRoom && plyGuid == player.guid && !inMeTalk())
                {
					int ret = video.MuteLocalAudioStream(true);
			        
                    if (ret != 0)
                        Objects.ClientBattleNet.singleton.VideoLogAndSend(String.Format("MuteLocalAudioStream true uid:{0},sn:{1},error code:{2}", ply.data.video_uid, ply.data.video_sn, ret));
                }
                    
                mBattleMainUI.mBattleIcons.PlayerTalk(ply.data.pos, false);
                mBattleMainUI.mBattleIcons.PlayerWaitTalk(ply.data.pos, false);
                MyLog.Log.Invoke("PlayerStopAudio pos:{0}",  ply.data.pos);
            }

            MyLog.Log.Invoke("Send PlayerStopAudio success");

        }

        /// <summary>
        /// The wait-to-talk icon is updated only for players whose audio is being pulled.
        /// </summary>
        public override void JoinAudio(Guid plyGuid, bool is_join)
        {
            base.JoinAudio(plyGuid, is_join);
            var ply = FindBasePlayer(plyGuid);
            if (ply != null && audioStartCommands.ContainsKey(plyGuid))
            {
                mBattleMainUI.mBattleIcons.PlayerWaitTalk(ply.data.pos, is_join);
                if (is_join)
                {
                    MyLog.Log.Invoke("PlayerWaitAudio Start pos:{0}", ply.data.pos);
                }
                else
                {
                    MyLog.Log.Invoke("PlayerWaitAudio Stop pos:{0}", ply.data.pos);
                }
            }
        }

        public static int enterSceneTime;

        List<PlayAudeoInfo> playAudeos = new List<PlayAudeoInfo>();
    }
}
