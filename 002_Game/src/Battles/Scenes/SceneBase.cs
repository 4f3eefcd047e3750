/*
 * Holds the state of one client battle scene. It builds player objects from server data, keeps
 * them in three lookup tables, ticks them every frame and removes those flagged for destruction.
 * It also relays match events to the BattleMainUI window and writes analytics logs at battle start
 * and end. Objects are made by the nested creator, which picks the local or remote player type and
 * hands the object to RegObjAndCallCreate, the only place that fills the tables and raises
 * onCreateObject. The expected order is Create, LoadSceneBegin, LoadSceneEnd, EnterSceneEnd, then
 * Update and FixedUpdate each frame, and finally End or Destroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Game.Battles.Datas;
using Game.Battles.Objects;
using Game.UI;
using Game.Data;
using Game.Commands;

namespace Game.Battles.Scenes
{
    using BasePlayer = Game.Battles.Objects.BasePlayer;
    /// <summary>
    /// 场景管理系统
    /// 管理当前场景的数据
    /// </summary>
    public class SceneBase : IClientBattleScene
    {
        #region creater
        /// <summary>
        /// Signature of the onCreateObject and onDestroyObject events; handlers receive the object
        /// being added or removed.
        /// </summary>
        public delegate void OnObjectEventFun(BaseObject _ch);

        public class ObjectCreater
        {
            private SceneBase mScene;
            public ObjectCreater(SceneBase _scene)
            {
                mScene = _scene;
            }

            public SceneBase scene { get { return mScene; } }

            /// <summary>
            /// 创建玩家Object，以后可以扩展NPC，MONSTER等等
            /// </summary>
            /// <param name="data">Object数据</param>
            /// <returns> BaseObject Object </returns>
            public BaseObject CreateCharacter(ObjectBattleAsyncData data)
            {
                // Only PlayerBattleAsyncData produces an object: the entry whose guid matches
                // Player.Me becomes a PlayerObj, and every other player becomes a SimplePlayer.
                // Any other data type leaves obj null. That is logged here and then rejected by
                // RegObjAndCallCreate, so the method returns null.
                BaseObject obj = null;

                if (data is PlayerBattleAsyncData)
                {
                    PlayerBattleAsyncData d = (PlayerBattleAsyncData)data;
                    if (d.info.guid == Player.Me.guid)
                        obj = new PlayerObj();
                    else
                        obj = new SimplePlayer();
                }

                if (obj == null)
                {
                    MyLog.LogError.Invoke("CreateCharacter not find {0}", data.GetType().FullName);
                }

                // Returns null when registration fails, so callers only ever get objects that are
                // already in the scene's tables.
                if (!scene.RegObjAndCallCreate(obj, data))
                {
                    return null;
                }
                return obj;
            }
        }
        #endregion

        #region value
        ObjectCreater mObjCreater;

        /// <summary>
        /// Set by End; SceneMgr stops calling Update and FixedUpdate once this is true.
        /// </summary>
        bool mHasEnd = false;

        /// <summary>
        /// 玩家自己
        /// </summary>
        private PlayerObj m_player;
        /// <summary>
        /// 场景UI和根节点
        /// </summary>
        protected SceneRoot mRoot;

        /// <summary>
        /// 场景数据
        /// </summary>
        private SceneInfo mInfo;

        public Invoker mInvoker = new Invoker();
        /// <summary>
        /// 地表
        /// </summary>
        protected Terrain mTerrain;
        /// <summary>
        /// 地表IColider接口
        /// </summary>
        public Collider mTerrainCollider;

        /// <summary>
        /// mObjects holds every live object by id, mChars is its Character subset, and mPlayers
        /// indexes the BasePlayer subset by guid. FixedUpdate ticks only mChars. All three are
        /// filled in RegObjAndCallCreate and emptied together in Update and Destroy.
        /// </summary>
        private Dictionary<int, Character> mChars = new Dictionary<int, Character>();
        private Dictionary<int, BaseObject> mObjects = new Dictionary<int, BaseObject>();
        // 场景玩家，使用GUID会带来一些性能损失，使用BasePlayer性能好，但是有冲突风险
        protected Dictionary<System.Guid, BasePlayer> mPlayers = new Dictionary<Guid, BasePlayer>();

        public ResourceCatchSet catchSet = new ResourceCatchSet();

        private ResourceSet mResources = new ResourceSet();

        /// <summary>
        /// Reused by GetPoint; only its origin changes, and the direction always points straight
        /// down.
        /// </summary>
        private Ray pickRay = new Ray(Vector3.zero, Vector3.down);

        /// <summary>
        /// Created in Create and updated first in Update, so Update must not run before Create.
        /// </summary>
        public CommandSet commandSet;

        #endregion

        public SceneBase()
        {
            mObjCreater = new ObjectCreater(this);
        }

        #region property
        public ObjectCreater objCreater { get { return mObjCreater; } }

        public bool hasEnd { get { return mHasEnd; } }


        public Invoker invoker { get { return mInvoker; } }
        public IEnumerable<BasePlayer> players { get { return mPlayers.Values; } }

        public IEnumerable<BaseObject> objects { get { return mObjects.Values; } }
        public int objCount { get { return mObjects.Count; } }

        public IEnumerable<Character> chars { get { return mChars.Values; } }

        /// <summary>
        /// 玩家自己
        /// </summary>
        public PlayerObj player { get { return m_player; } set { m_player = value; } }

        /// <summary>
        /// 场景UI和骨节点
        /// </summary>
        public SceneRoot root { get { return mRoot; } }


        /// <summary>
        /// 场景数据
        /// </summary>
        public SceneInfo info { get { return mInfo; } }

        /// <summary>
        /// 地表
        /// </summary>
        public Terrain terrain { get { return mTerrain; } }

        /// <summary>
        /// These return null until LoadSceneEndImp has found a SceneRoot on the stage root
        /// instance.
        /// </summary>
        public Transform rootTranseform { get { return mRoot != null ? mRoot.transform : null; } }

        public Transform objRoot { get { return mRoot != null ? mRoot.objectRoot : null; } }

        public Transform dynamicRoot { get { return mRoot != null ? mRoot.dynamicRoot : null; } }
        #endregion

        #region interface
        /// <summary>
        /// 根据instanceId查找一个Character
        /// </summary>
        /// <param name="id">instanceId</param>
        /// <returns>返回Character</returns>
        public Character FindCharacter(int id)
        {
            Character rst;
            mChars.TryGetValue(id, out rst);
            return rst;
        }

        /// <summary>
        /// Looks in the character table by instance id, so it returns null both for unknown ids and
        /// for characters that are not BasePlayer.
        /// </summary>
        public BasePlayer FindBasePlayer(int id)
        {
            Character p;
            mChars.TryGetValue(id, out p);
            return p as BasePlayer;
        }

        public BaseObject FindObject(int id)
        {
            BaseObject rst;
            mObjects.TryGetValue(id, out rst);
            return rst;
        }

        public BasePlayer FindBasePlayer(System.Guid guid)
        {
            BasePlayer p;
            mPlayers.TryGetValue(guid, out p);
            return p;
        }

        /// <summary>
        /// Reads data, so it throws until Create has assigned it.
        /// </summary>
        public System.Guid guid { get { return data.guid; } }
        #endregion

        public SceneAsyncData data { get; protected set; }

        /// <summary>
        /// Links the object to the scene before calling its Create, so Create can already reach the
        /// scene. The object is registered only if Create returns true without throwing; a false
        /// result or an exception returns false and leaves all tables untouched. Registering under
        /// an id or guid that is already present overwrites the earlier entry.
        /// </summary>
        protected bool RegObjAndCallCreate(BaseObject _obj, ObjectBattleAsyncData data)
        {
            if (_obj == null)
            {
                MyLog.LogError.Invoke("create _char is null");
                return false;
            }

            _obj.NotifyScene(this);

            try
            {
                if (!_obj.Create(data))
                {
                    return false;
                }

                MyLog.Log.Invoke("create {0},id:{1},param_id:{2}", _obj, _obj.id, data.id);
            }
            catch (Exception e)
            {
                MyLog.LogError.Invoke("create [{0}] error:{1} ", data, e);
                return false;
            }

            mObjects[_obj.id] = _obj;
            if (_obj is Character)
            {
                mChars[_obj.id] = _obj as Character;
            }
            if (_obj is BasePlayer)
            {
                BasePlayer _ply = _obj as BasePlayer;
                mPlayers[_ply.guid] = _ply;
            }

            // Subscribers are notified only after the object is in every table, so lookups made
            // inside a handler find it.
            if (onCreateObject != null)
            {
                onCreateObject(_obj);
            }

            return true;
        }

        public static string PathStageRoot = "Battle/StageRoot";

        public event OnObjectEventFun onCreateObject;

        public event OnObjectEventFun onDestroyObject;

        /// <summary>
        /// 收集需要的资源
        /// </summary>
        public virtual void CollectResource()
        {
            // Registers the stage root prefab path in catchSet; overrides can add their own paths.
            catchSet.Catch(PathStageRoot);
        }

        /// <summary>
        /// 创建需要的实例资源
        /// </summary>
        public virtual void Create(SceneAsyncData sceneData)
        {
            // Stores the server data and gives the scene a fresh command set. battleStart takes
            // the server's flag, so it can already be true before BattleStart is called.
            data = sceneData;

            commandSet = new CommandSet(MyLog._log);

            battleStart = data.BattleStart;
        }

        public virtual void LoadSceneBegin()
        {
            // Frees the scene that SceneMgr kept as the previous one. This happens only once the
            // new scene begins loading.
            SceneMgr.singleton.DestroyOldScene();
        }

        /// <summary>
        /// 场景加载完成之后的初始化
        /// </summary>
        public virtual void LoadSceneEnd()
        {
            LoadSceneEndImp();
        }

        public virtual void LoadSceneEndImp()
        {
            // The terrain is optional. Without it mTerrainCollider stays null, and every GetPoint
            // call logs an error.
            mTerrain = GameObject.FindObjectOfType <Terrain>();
            if (mTerrain)
            {
                mTerrainCollider = mTerrain.GetComponent<Collider>();
            }

            // The stage root is instantiated through the scene's resource set, so End and Destroy
            // release it. If it has no SceneRoot component, the root properties keep returning
            // null.
            GameObject go_root = resourceSet.AddGameInstanceAsSubObject("Battle/StageRoot", null);
            if (go_root)
            {
                //获取场景根节点
                mRoot = go_root.GetComponent<SceneRoot>();
                if (mRoot == null)
                {
                    MyLog.LogError.Invoke("not find SceneRoot");
                    return;
                }

                mRoot.Init(this);
            }
        }

        public virtual void EnterSceneEnd(ScenePlayersData players)
        {
            if (players != null)
            {
                foreach (ObjectBattleAsyncData obac in players.PlayerDatas)
                {
                    // A failed creation skips only that entry; the remaining entries are still
                    // created and the count log below is still written.
                    BaseObject _ply = objCreater.CreateCharacter(obac);
                    if (_ply == null)
                    {
                        continue;
                    }

                    // Uses the same guid test as CreateCharacter, so player is the PlayerObj built
                    // for the local account.
                    if (obac is PlayerBattleAsyncData && ((PlayerBattleAsyncData)obac).info.guid == Player.Me.guid)
                    {
                        player = _ply as PlayerObj;
                    }
                }


                MyLog.Log.Invoke("EnterSceneEnd char count:{0},player cound:{1}",
                players.PlayerDatas.Count, mPlayers.Count);
            }
        }

        /// <summary>
        /// 引擎Update调用
        /// </summary>
        /// <param name="ft">时间</param>
        public virtual void Update(FrameTimer ft)
        {
            // Commands and delayed invoker calls run before objects tick, so anything they change
            // is seen by this frame's object updates.
            commandSet.Update(ft);

            if (mInvoker != null)
                mInvoker.TryUpdate(ft);

            // Objects flagged willDestroy are gathered into del and removed after the loop,
            // because removing from mObjects while enumerating it would throw. The list is
            // allocated only on frames that have something to remove.
            List<BaseObject> del = null;
            foreach (BaseObject _obj in mObjects.Values)
            {
                if (!_obj.willDestroy)
                {
                    _obj.Update(ft);
                }
                else
                {
                    if (del == null)
                    {
                        del = new List<BaseObject>();
                    }
                    del.Add(_obj);
                }
            }

            if (del != null)
            {
                foreach (BaseObject _obj in del)
                {
                    // Listeners are told before Destroy runs, so the object is still intact and
                    // still present in the tables while they handle it.
                    if (onDestroyObject != null)
                    {
                        onDestroyObject(_obj);
                    }
                    _obj.Destroy();
                    mObjects.Remove(_obj.id);
                    Character _char = _obj as Character;
                    if (_char != null)
                    {
                        mChars.Remove(_obj.id);
                        if (_char is BasePlayer)
                        {
                            mPlayers.Remove((_char as BasePlayer).guid);
                        }
                    }
                }
            }

            UpdateInput();
        }


        /// <summary>
        /// 引擎FixedUpdate
        /// </summary>
        public virtual void FixedUpdate()
        {
            // Only Character entries get FixedUpdate; other BaseObjects are ticked only by Update.
            foreach (Character ch in mChars.Values)
            {
                ch.FixedUpdate();
            }
        }

        /// <summary>
        /// 刷新玩家的输入
        /// </summary>
        public void UpdateInput()
        {
        }

        public virtual void End()
        {
            // Marks the scene as ended first, so SceneMgr skips further ticks. It then clears the
            // invoker and releases every instance and resource in mResources.
            mHasEnd = true;

            mInvoker.Clrea();
            mResources.ClearAllInstanceAndResource();
        }

        /// <summary>
        /// 资源管理
        /// </summary>
        public ResourceSet resourceSet { get { return mResources; } }

        /// <summary>
        /// 消耗掉资源
        /// </summary>
        public virtual void Destroy()
        {
            // End runs first, so resources are released before each object's Destroy. The tables
            // are then emptied directly, without raising onDestroyObject.
            End();

            foreach (var val in mObjects.Values)
            {
                val.Destroy();
            }

            mObjects.Clear();
            mChars.Clear();
            mPlayers.Clear();

            // DestroyImp is the override hook. It runs after the objects are gone and before the
            // resource set itself is destroyed.
            DestroyImp();

            resourceSet.Destroy();
        }

        public virtual void DestroyImp()
        {
        }

        public Vector3 GetPoint(Vector2 pos)
        {
            // The Vector2's y component is used as the world z coordinate.
            return GetPoint(pos.x, pos.y);
        }

        public Vector3 GetPoint(float x, float z)
        {
            // Casts straight down from height 1000 for up to 2000 units, so ground between y=1000
            // and y=-1000 is found. For example, GetPoint(3,5) over terrain at height 12 returns
            // (3,12,5). On a miss, or with no collider, the point keeps y=1000 and an error is
            // logged.
            Vector3 pos = new Vector3(x, 1000, z);
            RaycastHit hit;
            Collider ter = mTerrainCollider;
            pickRay.origin = pos;
            if (ter != null && ter.Raycast(pickRay, out hit, 2000f) == true)
            {
                //算出射线打到碰撞体上面的交接点的y轴坐标
                pos.y = hit.point.y;
            }
            else
            {
                MyLog.LogError.Invoke("GetPoint To Map bonde,x={0},z={1}",x,z);
            }
            return pos;
        }

        public virtual void StartBattle()
        {

        }
        public virtual  void RestartBattle()
        {

        }

        public virtual void StartJoinVideoRoom(string video_room)
        {

        }

        public virtual void OnBattlePlayerNetClose()
        {
            
        }

        /// <summary>
        /// Set from the scene data in Create and set to true by BattleStart.
        /// </summary>
        public bool battleStart
        {
            get;
            set;
        }

        public void CreateObject(ObjectBattleAsyncData data)
        {
            // The created object is discarded; a failure shows only in the log.
            objCreater.CreateCharacter(data);
        }

        public void CreateObjects(ObjectBattleAsyncData[] datas)
        {
            foreach (ObjectBattleAsyncData data in datas)
            {
                CreateObject(data);
            }
        }

        public virtual void DestroyScene(System.Guid guid)
        {
            
        }

        public void DestroyCharacter(int char_id)
        {
            // Unknown ids are ignored. Objects leave the tables only in Update, once their
            // willDestroy flag is set, or in Destroy, not here.
            Character ch =FindCharacter(char_id);
            if (ch != null)
            {
                ch.NotifyDestroy();
            }
        }

        public virtual void BattleStart()
        {
            // Reads player.data, so EnterSceneEnd must have assigned the local player before this
            // runs. The wait is counted in whole seconds since BattleScene.enterSceneTime and
            // written as minutes and seconds without padding: 125 seconds gives 2:5.
            battleStart = true;
            Dictionary<string, object> dict_log = new Dictionary<string, object>();
            dict_log.Add("account", Player.Me.baseInfo.account);
            dict_log.Add("scene_id", this.guid.ToString());
            dict_log.Add("battle_type", this.data.room_id);
            dict_log.Add("pos", this.player.data.pos);
            dict_log.Add("type", this.player.data.ply_id);
            dict_log.Add("platformid", Game.Platform.PlatformMgr.singleton.curSDK.platform.id);
            int wait_time = TimeMgr.singleton.curTime.second - BattleScene.enterSceneTime;
            int wait_min = wait_time / 60;
            int wait_sec = wait_time % 60;
            dict_log.Add("waitTime", string.Format("{0}:{1}", wait_min, wait_sec));
            UnityLogMgr.singleton.WriteLog("battle_start", dict_log);
        }

        public void BattleStage(int stage, int day)
        {
            // Like every event method below, this finds the BattleMainUI window and forwards the
            // call only when its view is a BattleMainUI. If the window is not open, the event is
            // dropped without a log.
            Window win = UIMgr.singleton.Find("BattleMainUI");
            if (win != null)
            {
                BattleMainUI bmui = win.view as BattleMainUI;
                if (bmui != null)
                {
                    bmui.BattleStage(stage, day);
                }
            }
        }

        public void DeadList(List<int> list)
        {
            Window win = UIMgr.singleton.Find("BattleMainUI");
            if (win != null)
            {
                BattleMainUI bmui = win.view as BattleMainUI;
                if (bmui != null)
                {
                    bmui.DeadList(list);
                }
            }
        }

        public void VoteResult(Dictionary<int, List<int>> vote_dic, List<int> rst_list, bool is_police)
        {
            Window win = UIMgr.singleton.Find("BattleMainUI");
            if (win != null)
            {
                BattleMainUI bmui = win.view as BattleMainUI;
                if (bmui != null)
                {
                    bmui.VoteResult(vote_dic, rst_list,is_police);
                }
            }
        }

        public void PlayerPoliceGiveUp(int pos)
        {
            Window win = UIMgr.singleton.Find("BattleMainUI");
            if (win != null)
            {
                BattleMainUI bmui = win.view as BattleMainUI;
                if (bmui != null)
                {
                    bmui.PlayerPoliceGiveUp(pos);
                }
            }
        }

        public void BattleOver(int win_group, Game.Data.BattleRecords record)
        {
            // Restarts the wait clock, so the next BattleStart measures from the end of this
            // match. Like BattleStart, it needs the local player to be set.
            BattleScene.enterSceneTime = TimeMgr.singleton.curTime.second;
            Dictionary<string, object> dict_log = new Dictionary<string, object>();
            dict_log.Add("account", Player.Me.baseInfo.account);
            dict_log.Add("scene_id", this.guid.ToString());
            dict_log.Add("battle_type", this.data.room_id);
            dict_log.Add("pos", this.player.data.pos);
            dict_log.Add("type", this.player.data.ply_id);
            dict_log.Add("platformid", Game.Platform.PlatformMgr.singleton.curSDK.platform.id);
            UnityLogMgr.singleton.WriteLog("BattleOver", dict_log);

            Window win = UIMgr.singleton.Find("BattleMainUI");
            if (win != null)
            {
                BattleMainUI bmui = win.view as BattleMainUI;
                if (bmui != null)
                {
                    bmui.BattleOver(win_group, record);
                }
            }
        }
        /// <summary>
        /// 投票警长玩家列表
        /// </summary>
        /// <param name="list"></param>
        public void PoliceList(List<int> list)
        {
            Window win = UIMgr.singleton.Find("BattleMainUI");
            if (win != null)
            {
                BattleMainUI bmui = win.view as BattleMainUI;
                if (bmui != null)
                {
                    bmui.PoliceList(list);
                }
            }
        }
        /// <summary>
        /// 警长位置
        /// </summary>
        /// <param name="pos"></param>
        public void PolicePlayer(int pos)
        {
            Window win = UIMgr.singleton.Find("BattleMainUI");
            if (win != null)
            {
                BattleMainUI bmui = win.view as BattleMainUI;
                if (bmui != null)
                {
                    bmui.PolicePlayer(pos);
                }
            }
        }
        public void PlayerTalk(int pos, float time, int next_pos)
        {
            Window win = UIMgr.singleton.Find("BattleMainUI");
            if (win != null)
            {
                BattleMainUI bmui = win.view as BattleMainUI;
                if (bmui != null)
                {
                    bmui.PlayerTalk(pos, time, next_pos);
                }
            }
        }

        public void TalkOrder(int order)
        {
            Window win = UIMgr.singleton.Find("BattleMainUI");
            if (win != null)
            {
                BattleMainUI bmui = win.view as BattleMainUI;
                if (bmui != null)
                {
                    bmui.TalkOrder(order);
                }
            }
        }

        public void PlayerOfflineTalk(int pos, float time)
        {
            Window win = UIMgr.singleton.Find("BattleMainUI");
            if (win != null)
            {
                BattleMainUI bmui = win.view as BattleMainUI;
                if (bmui != null)
                {
                    bmui.PlayerOfflineTalk(pos, time);
                }
            }
        }

        public void SetJoinVideoSn(int pos, string sn)
        {
            // Unlike the other forwarders, this logs when the window is missing and when the call
            // succeeds. A window whose view is not BattleMainUI logs nothing.
            Window win = UIMgr.singleton.Find("BattleMainUI");
            if (win != null)
            {
                BattleMainUI bmui = win.view as BattleMainUI;
                if (bmui != null)
                {
                    bmui.SetJoinVideoSn(pos, sn);
                    MyLog.Log.Invoke("SetJoinVideoSn success pos:{0},sn:{1}",pos,sn);
                }
            }
            else
            {
                MyLog.Log.Invoke("SetJoinVideoSn BattleMainUI = null pos:{0},sn:{1}", pos, sn);
            }
        }

        /// <summary>
        /// 玩家在线离线
        /// </summary>
        /// <param name="ply_pos"></param>
        public void PlayerOnLine(int ply_pos, bool is_online)
        {
            Window win = UIMgr.singleton.Find("BattleMainUI");
            if (win != null)
            {
                BattleMainUI bmui = win.view as BattleMainUI;
                if (bmui != null)
                {
                    bmui.PlayerOnLine(ply_pos, is_online);
                }
            }
        }

        public void PlayerExitBattle(int ply_pos)
        {
            Window win = UIMgr.singleton.Find("BattleMainUI");
            if (win != null)
            {
                BattleMainUI bmui = win.view as BattleMainUI;
                if (bmui != null)
                {
                    bmui.PlayerExitBattle(ply_pos);
                }
            }
        }

        public void PlayerKillSelf(int pos)
        {
            Window win = UIMgr.singleton.Find("BattleMainUI");
            if (win != null)
            {
                BattleMainUI bmui = win.view as BattleMainUI;
                if (bmui != null)
                {
                    bmui.PlayerKillSelf(pos);
                }
            }
        }

        /// <summary>
        /// The audio hooks do nothing here and act only where they are overridden.
        /// </summary>
        public virtual void PlayAudio(Guid plyGuid, int end_time)
        {

        }

        public virtual void StopAudio(Guid plyGuid)
        {

        }

        public virtual void JoinAudio(Guid plyGuid, bool is_join)
        {
        }

        public void PlayerChars(Dictionary<int, int> char_dic)
        {
            Window win = UIMgr.singleton.Find("BattleMainUI");
            if (win != null)
            {
                BattleMainUI bmui = win.view as BattleMainUI;
                if (bmui != null)
                {
                    bmui.PlayerChars(char_dic);
                }
            }
        }

        public void PlayerBattleReady(int ply_pos, bool ready)
        {
            Window win = UIMgr.singleton.Find("BattleMainUI");
            if (win != null)
            {
                BattleMainUI bmui = win.view as BattleMainUI;
                if (bmui != null)
                {
                    bmui.PlayerBattleReady(ply_pos, ready);
                }
            }
        }

        public void PlayerRemove(int ply_pos)
        {
            Window win = UIMgr.singleton.Find("BattleMainUI");
            if (win != null)
            {
                BattleMainUI bmui = win.view as BattleMainUI;
                if (bmui != null)
                {
                    bmui.PlayerRemove(ply_pos);
                }
            }
        }

        public void OwnerPlayer(int ply_pos)
        {
            Window win = UIMgr.singleton.Find("BattleMainUI");
            if (win != null)
            {
                BattleMainUI bmui = win.view as BattleMainUI;
                if (bmui != null)
                {
                    bmui.SetOwner(ply_pos);
                }
            }
        }

        public void StartWorldMatch(bool start)
        {
            Window win = UIMgr.singleton.Find("BattleMainUI");
            if (win != null)
            {
                BattleMainUI bmui = win.view as BattleMainUI;
                if (bmui != null)
                {
                    bmui.StartWorldMatch(start);
                }
            }
        }

        public void PlayerGiveGift(int from_ply, int to_ply, GameItemType type, int gift_id)
        {
            Window win = UIMgr.singleton.Find("BattleMainUI");
            if (win != null)
            {
                BattleMainUI bmui = win.view as BattleMainUI;
                if (bmui != null)
                {
                    bmui.PlayerGiveGift(from_ply, to_ply, type, gift_id);
                }
            }
        }

        public void GiveItemBattleScene(int from_ply, int to_ply, GameItemType type, int gift_id)
        {
            Window win = UIMgr.singleton.Find("BattleMainUI");
            if (win != null)
            {
                BattleMainUI bmui = win.view as BattleMainUI;
                if (bmui != null)
                {
                    // Routed to the UI's PlayerGiveItem, while PlayerGiveGift goes to the UI's
                    // PlayerGiveGift.
                    bmui.PlayerGiveItem(from_ply, to_ply, type, gift_id);
                }
            }
        }

        public void PlayerChangeGameMode(int ply_pos, int mode)
        {
            Window win = UIMgr.singleton.Find("BattleMainUI");
            if (win != null)
            {
                BattleMainUI bmui = win.view as BattleMainUI;
                if (bmui != null)
                {
                    bmui.PlayerChangeGameMode(ply_pos, mode);
                }
            }
        }

        public void AddPlayerTalkTime(int from_ply, int to_ply, int time)
        {
            Window win = UIMgr.singleton.Find("BattleMainUI");
            if (win != null)
            {
                BattleMainUI bmui = win.view as BattleMainUI;
                if (bmui != null)
                {
                    bmui.AddPlayerTalkTime(from_ply,to_ply,time);
                }
            }
        }

        public void ForbidPlayerTalk(int pos, bool is_forbid)
        {
            Window win = UIMgr.singleton.Find("BattleMainUI");
            if (win != null)
            {
                BattleMainUI bmui = win.view as BattleMainUI;
                if (bmui != null)
                {
                    bmui.ForbidPlayerTalk(pos, is_forbid);
                }
            }
        }


        public void WaitHunterSkill()
        {
            Window win = UIMgr.singleton.Find("BattleMainUI");
            if (win != null)
            {
                BattleMainUI bmui = win.view as BattleMainUI;
                if (bmui != null)
                {
                    bmui.WaitHunterSkill();
                }
            }
        }
    }
}
