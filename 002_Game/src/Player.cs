/*
 * Client-side model of the local player, reached through the static Me. It holds the server-synced
 * PlayerAsyncData, a chat connection, a room catalogue built from the static tables, and the
 * friend and unread-message dictionaries. Create must assign the data before Init runs, because
 * Init reads baseInfo through data. Init opens a network queue that registers this object to
 * receive IClientPlayer calls from the server. Most public methods are those incoming handlers:
 * they update data and then broadcast a UI event or refresh an open window. Outgoing messages go
 * through Send/SendR, and world or friend calls are wrapped and tunnelled through the player
 * connection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Invoker;
using UnityEngine;
using Game;
using Game.Battles;
using Game.Battles.Objects;
using Game.Collections;
using Game.Data;
using Game.Messages;
using Game.NetInterface;
using Game.NetObject;
using Game.Platform;
using Game.UI;
using Game.Battles.Scenes;


namespace Game
{
    public class Player : BasePlayer, IClientPlayer
	{
        #region ClientData
        /// <summary>
        /// Set to true by ReceivePunish; nothing in this class sets it back to false.
        /// </summary>
        public bool m_bKickForTipoff = false;
        /// <summary>
        /// Holds an absolute time in TimeMgr seconds once QuicklyToCDTime runs; it is -1 before
        /// that.
        /// </summary>
        public int quicklyCDTime = -1;
		#endregion

		#region Singleton
		/// <summary>
		/// Assigned only by Create, before Init runs. The data, baseInfo and guid accessors read
		/// through it, so using them before Create raises a NullReferenceException.
		/// </summary>
		private PlayerAsyncData _data = null;

        /// <summary>
        /// Filled by InitRoomList. It maps each room-type key to that type's rooms, and a value can
        /// be null when no room row names that type.
        /// </summary>
        public Dictionary<ServerListSysDataKey, List<ServerListSysData>> serverListData;
        /// <summary>
        /// Each construction overwrites Me without destroying the previous instance, so ClearMe is
        /// the way to disconnect the old player's chat first.
        /// </summary>
        private Player()
        {
            Me = this;
        }
        public static Player Me { get; protected set; }
        /// <summary>
        /// 聊天
        /// </summary>
        public IChat chat { get; protected set; }
        public PlayerAsyncData data
        {
            get { return _data; }
        }
        /// <summary>
        /// The check is inclusive. With second 1000 it returns true for vip_ent_time 1000 and false
        /// for 999.
        /// </summary>
        public bool IsVip
        {
            get
            {
                return TimeMgr.singleton.second <= baseInfo.vip_ent_time;
            }
        }
        /// <summary>
        /// Destroy only disconnects chat; after that the static is cleared so Me returns null until
        /// the next Create.
        /// </summary>
        public static void ClearMe()
        {
            if (Me != null)
                Me.Destroy();
            Me = null;
        }
        
        /// <summary>
        /// The order matters: _data must be set before Init, since InitNet, chat connection and
        /// UpdateChatInfo all read baseInfo from it.
        /// </summary>
        public static Player Create(PlayerAsyncData baseInfo)
        {
            Player player = new Player();
            player._data = baseInfo;
            player.Init();
            return player;
        }

        /// <summary>
        /// Both overrides read through data, so they are only valid after Create has set _data.
        /// </summary>
        public override PlayerInfo baseInfo { get { return data.baseInfo; } }
        public override Guid guid { get { return data.baseInfo.guid; } }
        public bool hasPlayer{get;set;}
        /// <summary>
        /// The net queue is set up first so the senders exist before anything else runs. Chat
        /// connects only when a token is already present; otherwise RefreshRongTokenR connects it
        /// later. The click handler is attached either way, and the room list is built last from
        /// the tables.
        /// </summary>
        public virtual void Init()
        {
            InitNet();
            chat = PlatformMgr.singleton.CreateChat();
            if (!string.IsNullOrEmpty(baseInfo.token))
            {
                chat.Connect(baseInfo.account, baseInfo.token);
                chat.DisableMessageAlertSound(true);
                UpdateChatInfo();
            }
            chat.onMessageClick += OnMessageClick;
            InitRoomList();
        }
        #endregion

		/// <summary>
		/// Cache for AllGetRoomCount. Zero means it has not been computed yet.
		/// </summary>
		private int roomCount;
		NetQueueBaseObject mNetQueueObject;
		IMessageSender mSerder;
		public IMessageSender mWorldPlayerSender;
		public IMessageSender mWorldFriendSender;
		public IMessageSender mWorldSender;
		/// <summary>
		/// Packs world-bound calls into a guid and a buffer, and is handed the replies through
		/// WorldResult and WorldFriendResult.
		/// </summary>
		TranseSenderHelper transSenderHelper;
		/// <summary>
		/// Timer that auto-closes the friend-request popup. It is cancelled and replaced on each
		/// new request.
		/// </summary>
		private IInvoke invoker;
		/// <summary>
		/// Timer that auto-closes the room-invite popup. It is restarted on each invite.
		/// </summary>
		private IInvoke roomInviteInvoker;

		/// <summary>
		/// Resolves the type id to its key with a linear scan, then looks up the list. It returns
		/// null either when no key has that id or when the key's list is null.
		/// </summary>
		public List<ServerListSysData> GetRoomList( int typeid)
        {
            List<ServerListSysData> datas;

            ServerListSysDataKey key = GetRoomType(typeid);
            if (key == null)
                return null;

            serverListData.TryGetValue(key, out datas);

            return datas;
        }
        /// <summary>
        /// Only the chat connection is released here; the net queue and its senders are left
        /// untouched.
        /// </summary>
        public void Destroy()
        {
            if (chat != null)
            {
                chat.Disconnect(true);
                chat = null;
            }
        }
		/// <summary>
		/// 改变模式
		/// </summary>
		public void ChangeModel( int type)
		{
			// If the mode is unchanged, nothing is sent or broadcast. Otherwise the local mode is
			// updated first, then posted to the server, then every UI is broadcast to, and finally
			// an open BattleMainUI is asked to send its own change.
			if (Me.data.baseInfo.game_mode == type)
				return;
			Me.data.baseInfo.game_mode = type;
			Me.Send("ChangeGameMode", Me.data.baseInfo.game_mode);

            UIMgr.singleton.BoradCast("ChangeModel", null);
            Window w = UIMgr.singleton.Find("BattleMainUI");
            if (w != null)
            {
                BattleMainUI battleMainUI = w.view as BattleMainUI;
                if (battleMainUI != null)
                {
                    battleMainUI.SendChangeGameMode();
                }
            }
		}

        public bool AutoChangeModel()
        {
            // PlayerPrefs persists across sessions, so this returns true only on the first call on
            // a device and false on every call after that.
            if (PlayerPrefs.HasKey("AutoChangeModel"))
            {
                return false;
            }
            else
            {
                PlayerPrefs.SetInt("AutoChangeModel", 1);
                return true;
            }
        }
        /// <summary>
        /// 获取房间总数量
        /// </summary>
        /// <returns></returns>
        public int AllGetRoomCount()
        {
            // The total is computed once and then reused. A total of 0 cannot be told apart from
            // "not computed", so it is recounted on every call. Null lists are skipped.
            if (roomCount != 0)
            {
                return roomCount;
            }
            foreach (var datas in serverListData.Values)
            {
                 if (datas == null)
                    continue;
                roomCount += datas.Count;
            }
            return roomCount;
        }
        /// <summary>
        /// 获取房间数据
        /// </summary>
        /// <returns></returns>
        public ServerListSysData GetRoomById(int id)
        {
            // Scans every room of every type. Null lists and null items are skipped, and an error
            // is logged when nothing matches.
            foreach (var datas in serverListData.Values)
            {
                if (datas == null)
                    continue;
                foreach (var item in datas)
                {
                    if (item == null)
                        continue;

                    if (item.id == id)
                        return item;
                }
            }
            MyLog.LogError("GetRoomById not fount id={0}", id);
            return null;
        }
        /// <summary>
        /// 获取房间类型数据
        /// </summary>
        /// <returns></returns>
        public ServerListSysDataKey GetRoomType(int typeid)
        {
            // The key is found by comparing its id field, scanning every key; a miss logs an error
            // and returns null.
            foreach (var key in serverListData.Keys)
            {
                if (key.id == typeid)
                    return key;
            }
            MyLog.LogError("GetRoomType not fount id={0}", typeid);
            return null;
        }

        /// <summary>
        /// Wraps the current baseInfo for battle code, always with id 0.
        /// </summary>
        public Battles.Datas.PlayerBattleAsyncData makeAsyncData()
		{
            var data = new Battles.Datas.PlayerBattleAsyncData();
            data.id = 0;
			data.info = this.data.baseInfo;
			return data;
		}
#region NetOperatons

		public void QuicklySearchNotFind()
		{
			
		}

		public void QuicklyToCDTime()
		{
            // Stores an absolute deadline. For example, with second 5000 and quickly_punish_time
            // 60 it becomes 5060.
            quicklyCDTime = TimeMgr.singleton.second + TableMgr.singleton.values.quickly_punish_time;
		}
		public void QuicklyCount(int count)
		{
			UIMgr.singleton.BoradCast("QuicklyCountUI", count);
		}
        public void BuyProduct(int platid, string orderRecepit, int productid, Guid guid)
        {
            // Goes to the world server through the tunnelled SendToWorld path. The player's own
            // guid is sent together with the separate guid argument.
            SendToWorld("BuyRecharge", Me.baseInfo.guid, platid, orderRecepit, productid,guid);
        }

        public void AddLocalOrder(int productid, string param, int platid)
        {
            // Any exception is logged and swallowed, so a failed save does not stop the purchase
            // flow. ReceiveClientOrder removes local orders by receipt string.
            try
            {
                LocalOrder localorder = new LocalOrder();
                localorder.guid = Me.guid.ToString();
                localorder.orderParam = param;
                localorder.platid = platid;
                localorder.productid = productid;
                LocalOrderMgr.singleton.AddLocalOrder(localorder);
            }
            catch (System.Exception ex)
            {
                MyLog.LogError("iapSuccess AddLocalOrder ex={0}", ex);
            }
        }
        /// <summary>
        /// Stores the count locally only; nothing is broadcast.
        /// </summary>
        public void RefreshComplain(int count)
        {
            Me.data.baseInfo.complain = count;
        }

        public void JoinRoomError(EnterRoomResult resu)
		{
			// The stored room number is cleared for every result. Each listed result then opens
			// its own simple message box, and any other result shows nothing.
			LocalRoom.ClearRoomNum();
			if (resu == EnterRoomResult.HasFull)
				MessageBoxMgr.singleton.ShowSimpleMsgbox(7);
			else if (resu == EnterRoomResult.PassError)
				MessageBoxMgr.singleton.ShowSimpleMsgbox(6);
			else if(resu == EnterRoomResult.MaxLv)
			{
				//提示某些用户超过一定等级后不能再进入该房间
				MessageBoxMgr.singleton.ShowSimpleMsgbox(10);	
			}
			else if(resu == EnterRoomResult.MinLv)
			{
				//提示某些用户没到达一定等级后不能再进入该房间
				MessageBoxMgr.singleton.ShowSimpleMsgbox(11);
			}
			else if (resu == EnterRoomResult.NotFindTeam)
                MessageBoxMgr.singleton.ShowSimpleMsgbox(57);
		}

		public void BattleEndRecord(BattleRecords record)
		{
            // The record window gets a close handler that recreates the homeland scene, so closing
            // the battle log is what leaves the battle.
            BattleLogInfo view = UIMgr.singleton.Open("BattleLogInfo", record) as BattleLogInfo;
            if (view != null)
            {
                view.OnCloseBtnClick += delegate()
                {
                    SceneMgr.singleton.CreateHomland(false);
                };
            }
		}

		public void RefreshGiftPack(GiftPackData data)
        {
            // The whole gift-pack object is replaced before listeners are told to refresh.
            Me.data.giftPack = data;
            UIMgr.singleton.BoradCast("RefreshGiftPack");
        }

		/// <summary>
		/// 等级经验发生改变
		/// </summary>
        public void PlayerExpLv(int exp, int lv)
        {
            // Stores the server's values as they are, with no broadcast.
            data.baseInfo.exp = exp;
            data.baseInfo.level = lv;
        }
		/// <summary>
		/// 修改昵称响应
		/// </summary>
		public void PlayerNameChange(bool suc , string name)
		{
            // The name changes only on success, but the broadcast goes out in both cases so the UI
            // can report a failure.
            if (suc)
            {
                data.baseInfo.name = name;
            }
            UIMgr.singleton.BoradCast("UpdatePlayerName", suc);
		}
		/// <summary>
		/// 钻石发生变化
		/// </summary>
        public void UpdatePlayerRmb(int rmb)
        {
            // Unlike UpdatePlayerRedMoney, this also broadcasts so currency displays refresh.
            data.baseInfo.rmb = rmb;
            UIMgr.singleton.BoradCast("UpdatePlayerRmb");
        }
		public void UpdatePlayerRedMoney(int money)
		{
			// Stored in data, not baseInfo, and no event is broadcast.
			data.red_money = money;
		}

        /// <summary>
        /// 同步vip时间
        /// </summary>

        public void SyncVipEndTime(int vip_end_time)
        {
            // The old state is read before the write so BecomeVip fires only on a non-VIP to VIP
            // transition. For example, with second 1000, an old end of 900 and a new end of 2000,
            // both BecomeVip and VipChange fire; VipChange fires on every call.
            bool bIsVip=Me.IsVip;
            baseInfo.vip_ent_time = vip_end_time;
            if (!bIsVip && Me.IsVip)
            {
               UIMgr.singleton.BoradCast("BecomeVip");
            }
            UIMgr.singleton.BoradCast("VipChange");
            
        }

        //同步紧急清除惩罚数据
        public void SetRemain_Clear_Punish_Time(int time)
        {
            // Stored as given; the value is only read elsewhere.
            data.remain_Clear_Punish_Time = time;
        }
		/// <summary>
		/// 兑换道具
		/// </summary>
		public void SynchronizeCustomData(GameItemType type,int id)
		{
			// Each known item type writes its id into one slot. HeadFrame goes to baseInfo rather
			// than customizationdata, and any other type is ignored.
			switch (type)
			{
			 case GameItemType.JoinEff:
					data.customizationdata.m_nEnterRoomEffectId = id;
					break;
				case GameItemType.Paopao:
					data.customizationdata.m_nPapawId = id;
					break;
				case GameItemType.RoleFrame:
					data.customizationdata.m_nHomePageId = id;
					break;
				case GameItemType.Mic:
					data.customizationdata.m_nMicrophoneId = id;
					break;
				case GameItemType.HeadFrame:
                    data.baseInfo.frame_id = id;
					break;
			}
		}
        /// <summary>
        /// 资料实时同步的宣言
        /// </summary>
        public void SynchronizeCustomDataDeclaration(string sDeclaration)
        {
            // Local copy only; no broadcast follows.
            data.customizationdata.m_sDeclaration = sDeclaration;
        }

        /// <summary>
        /// 资料实时同步的一言
        /// </summary>
        public void SynchronizeCustomDataAddress(string sAddress)
        {
            // Stored on baseInfo, not on customizationdata like the neighbouring fields.
            data.baseInfo.m_sAddress = sAddress;
        }
        
        /// <summary>
        ///资料实时同步的年龄
        /// </summary>
        public void SynchronizeCustomDataAge(int nAge)
        {
            // Local copy only.
            data.customizationdata.m_nAge = nAge;
        }
        /// <summary>
        ///资料实时同步的性别
        /// </summary>
        public void SynchronizeCustomDataSex(int nSex)
        {
            // Local copy only.
            data.customizationdata.m_nSex = nSex;
        }
        /// <summary>
        /// 同步惩罚时间
        /// </summary>
        public void SynchronizePunishState(int nTime)
        {
            // nTipoffTime is an absolute second that isInPunish compares against the current time.
            data.nTipoffTime = nTime;
        }
        /// <summary>
        /// 更新聊天信息
        /// </summary>
        public void UpdateChatInfo()
        {
            // Does nothing before chat exists. The icon URL is derived from the icon id and the
            // custom icon, then pushed to chat with the account and name.
            if (chat == null)
                return;
            string iconUrl = Resource360StoreHelper.GetIconUrl(baseInfo.icon_id, baseInfo.customIcon);
            chat.SetUserInfo(baseInfo.account, baseInfo.name, iconUrl);
        }
        /// <summary>
        /// The message is JSON for a RoomMessage. Empty strings and null results are ignored. A
        /// punished player gets the tipoff tips window instead of a join request, and the join goes
        /// out through SendR with the room id and password.
        /// </summary>
        public void OnMessageClick(string msg)
        {
            if (string.IsNullOrEmpty(msg))
                return;
            MyLog.Log("onMessageClick call back msg:{0}", msg);
            RoomMessage room = JsonUtility.FromJson<RoomMessage>(msg);
            if (room == null)
                return;
            bool isInPunish = Me.isInPunish();
            if (isInPunish)
            {
                UIMgr.singleton.Open("TipoffTipsUI", null);
            }
            else
            {
                Me.SendR("JoinRoom", room.roomid, room.password);
                MyLog.Log("onMessageClick call back room.roomid:{0}", room.roomid);
            }
        }
        //从服务器获取任务完成情况
        public void SynchroAchieveGlobalData(Dictionary<int, int> values)
        {
            // Each server key is cast to ePlayerGlobalData and stored, overwriting earlier values;
            // keys not in the message keep their values.
            foreach (var item in values)
            {
                data.achieve.mGlobalDatas.Set((ePlayerGlobalData)item.Key, item.Value);
            }
        }

        public void UpdateAchieve(int id)
        {
            // Marks the quest complete in the local achievement data.
            data.achieve.quest.CompleteQuest(id);
        }

        /// <summary>
        /// Charm is the sum over received gifts of table charm times count. For example, 3 of a
        /// charm-5 gift and 4 of a charm-2 gift give 23. Ids missing from the gift table add
        /// nothing.
        /// </summary>
        public override int GetMeiLi()
        {
            int sum = 0;
            foreach (var item in data.mReceiveGift)
            {
                Gift_TableItem aGift = TableMgr.singleton.gift_table.GetItemByID(item.Key);
                if (aGift == null)
                    continue;
                sum += aGift.charm * item.Value;
            }
            return sum;
        }
        public override int GetGlobalData(ePlayerGlobalData gData)
        {
            // Delegates to the achievement data's global values.
            return data.achieve.mGlobalDatas.Get(gData);
        }

        public override QuestData GetAchieveCloseList()
        {
            return data.achieve.quest;
        }

        /// <summary>
        /// Always 0 for the local player, whatever the ranking type.
        /// </summary>
        public override int GetMyRankingPos(RankingType type)
        {
            return 0;
        }
        
        /// <summary>
        /// The role is cast to int as the key; a role with no record counts as 0 wins.
        /// </summary>
        public override int GetBattleWin(PlayerType role_id)
        {
            Battles.Datas.BattleResult count;

            if (data.mBattleResult.TryGetValue((int)role_id, out count))
            {
                return count.win;
            }

            return 0;
        }
        
        /// <summary>
        /// The total is wins plus losses, and 0 for a role with no record.
        /// </summary>
        public override int GetBattleCount(PlayerType role_id)
        {
            Battles.Datas.BattleResult count;

            if (data.mBattleResult.TryGetValue((int)role_id, out count))
            {
                return count.win + count.fail;
            }

            return 0;
        }
        
        /// <summary>
        /// 是否在惩罚时间内
        /// </summary>
        public bool isInPunish()
        {
            // Punished while the end time is still ahead. For example, now 1000 and nTipoffTime
            // 1200 give -200, so true; when they are equal the result is false.
            int leaveTime = TimeMgr.singleton.second - Player.Me.data.nTipoffTime;
            if (leaveTime < 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs in two passes. Pass one groups room rows by roomtype into lists, joining each with
        /// its _Room_s_Table row. Pass two creates one key per room-type row and attaches the
        /// matching list. The dictionary is replaced each call.
        /// </summary>
        public void InitRoomList()
        {
            var roomValues = TableMgr.singleton._Room_Table.mDic.Values;
            var roomSubValus = TableMgr.singleton._Room_s_Table;
	        var roomtypeValues = TableMgr.singleton.room_type_table.items;

            serverListData = new Dictionary<ServerListSysDataKey, List<ServerListSysData>>();
            
            Dictionary<int, List<ServerListSysData>> roomIdList = new Dictionary<int, List<ServerListSysData>>();
            foreach (var item in roomValues)
            {
                List<ServerListSysData> datas;
                // The list for a type is created before the sub-table check, so a type whose rooms
                // all lack sub rows still gets an empty list.
                if (!roomIdList.TryGetValue(item.roomtype, out datas))
                {
                    datas = new List<ServerListSysData>();
                    roomIdList[item.roomtype] = datas;
                }
                ServerListSysData sysData = new ServerListSysData();
                sysData.id = item.id;
                sysData.player_count = item.player_count;
                sysData.game_mode = item.game_mode;
                sysData.mode_name = item.mode_name;
                sysData.police = item.police;
                sysData.icon = item.icon;
                sysData.roomtype = item.roomtype;
                sysData.players = item.players;
                sysData.can_talk = item.can_talk;
                sysData.show_role = item.show_role;
                sysData.night_time = item.night_time;
                sysData.roomGuide = item.roomGuide;
                sysData.exp_level = item.exp_level;

                // A room with no _Room_s_Table row is logged and left out of its type's list.
                room_s_Item subItem = roomSubValus.GetItemByID(item.id);
                if (subItem == null)
                {
                    MyLog.LogError("playermgr InitRoomList _Room_s_Table not fount room id={0}", item.id);
                    continue;
                }
                sysData.name = subItem.name;
                sysData.imgpath = subItem.imgpath;
                sysData.bgimg = subItem.bgimg;
                sysData.des = subItem.des;
                sysData.can_talk_res = subItem.can_talk_res;
                sysData.police_res = subItem.police_res;
                sysData.show_role_res = subItem.show_role_res;
                datas.Add(sysData);
            }

            // Only types present in room_type_table become keys. Rooms whose roomtype has no row
            // there are dropped, and a type with no rooms gets a null list.
            foreach (var item in roomtypeValues)
            {
                ServerListSysDataKey k = new ServerListSysDataKey();
                k.id = item.id;
                k.name = item.name;
                k.tip = item.tip;
                k.des = item.des;
                k.level = item.level;
                k.img = item.img;

                List<ServerListSysData> list;
                roomIdList.TryGetValue(item.id, out list);
                serverListData[k] = list;
            }
        }

        #region RoomNet
        public MessageQueue msgQueue
		{
			// Both accessors require InitNet to have run; before that mNetQueueObject is null.
			get { return mNetQueueObject.messageQueue; }
        }

		public Game.NetObject.NetQueueBaseObject messageSink
		{
			get { return mNetQueueObject; }
		}

		void InitNet()
		{
			// The queue uses the 2K buffer pool. This object is registered as the receiver for
			// IClientPlayer, so server calls land in the public handlers. One sender is created
			// per outgoing interface: mSerder for the player and three for world traffic.
			mNetQueueObject = new NetQueueBaseObject(MainLogic.singleton.pool_2K, eNetQueueType.Room);
			mNetQueueObject.transformContext.productEvent.SetTimeOut(1800);
			mNetQueueObject.AddReciver(typeof(IClientPlayer), this);

			mSerder = mNetQueueObject.CreateSender(typeof(IPlayer));
			mWorldFriendSender = mNetQueueObject.CreateSender(typeof(IWorldFriendFromServer));
			mWorldSender = mNetQueueObject.CreateSender(typeof(IWorldFromClient));
			mWorldPlayerSender = mNetQueueObject.CreateSender(typeof(IWorldPlayerFromClient));
			transSenderHelper = new TranseSenderHelper(null);
		}

		/// <summary>
		/// 发送消息
		/// </summary>
        public void Send(string funName, params object[] args)
        {
            // Notifies ClientNetMgr before each send when it exists. PostSend does not return a
            // call object, unlike SendR.
            if (ClientNetMgr.singleton != null)
                ClientNetMgr.singleton.UpdateSendMessage();
            mSerder.PostSend(funName, args);
        }
        /// <summary>
        /// Same as Send, but returns the IAsyncCall so the caller can wait for the server's result.
        /// </summary>
        public IAsyncCall SendR(string funName, params object[] args)
        {
            if (ClientNetMgr.singleton != null)
                ClientNetMgr.singleton.UpdateSendMessage();
			var ret = mSerder.Send(funName, args);
			return ret;
        }

		/// <summary>
		/// A call with exactly one argument binds to this overload rather than building a params
		/// array.
		/// </summary>
		public IAsyncCall SendR(string funName, object arg1)
		{
			if (ClientNetMgr.singleton != null)
				ClientNetMgr.singleton.UpdateSendMessage();
			var ret = mSerder.Send(funName,  arg1);
			return ret;
		}

		/// <summary>
		/// Builds the call with the world-player sender but does not send it directly. The helper
		/// turns it into a guid and a buffer, which travel as the arguments of the player-interface
		/// SendToWorld. The returned call is the inner one, and its reply comes back through
		/// WorldResult.
		/// </summary>
		public IAsyncCall SendToWorldPlayer(string funName, params object[] args)
		{
			var call = mWorldPlayerSender.Make(funName, args);
			var send_info = transSenderHelper.MakeSend(call);
			SendR("SendToWorld", send_info.guid, send_info.buff);
			return call;
		}

        public IAsyncCall SendToWorld(string funName, params object[] args)
		{
			// Same tunnelling as SendToWorldPlayer, but with the world sender.
			var call = mWorldSender.Make(funName, args);
			var send_info = transSenderHelper.MakeSend(call);
			SendR("SendToWorld", send_info.guid, send_info.buff);
			return call;
		}

        public IAsyncCall SendToWorldFriend(string funName, params object[] args)
		{
			// Uses the friend sender and the player-side "SendToWorldFriend" method; replies
			// arrive through WorldFriendResult.
			var call = mWorldFriendSender.Make(funName, args);
			var send_info = transSenderHelper.MakeSend(call);
			SendR("SendToWorldFriend", send_info.guid, send_info.buff);
			return call;
		}
		public void WorldResult(Guid guid, SysBuffer buff)
		{
			// Passes the reply guid and buffer to the helper that packed the outgoing call.
			transSenderHelper.Result(this, guid, buff);
		}

		public void WorldFriendResult(Guid guid, SysBuffer buff)
		{
			transSenderHelper.Result(this, guid, buff);
		}



		public void EnterBattleScene(string ip, int port, Guid sceneGuid, int check_flag)
		{
            // An analytics event is written with the platform id and account before any connection
            // work.
            var eventStats=new Dictionary<string,object>();
            eventStats.Add("platformid",Singleton<PlatformMgr>.singleton.curSDK.platform.id);
            eventStats.Add("account", Player.Me.data.baseInfo.account);
            Singleton<UnityLogMgr>.singleton.WriteLog("EnterBattleScene",eventStats);

            MatchingUI.CloseMsg();

            // A repeated notice for the scene already connected is ignored. A different scene
            // clears the old battle client before a new one is registered.
            if (ClientBattleNet.singleton != null)
			{
                if (ClientBattleNet.singleton.scene_id == sceneGuid)
				{
					return;
				}
				ClientBattleNet.singleton.ClearSingleton();
			}

			Singleton<SingletonMgr>.singleton.AddSingleton(new ClientBattleNet());

			ClientBattleNet client = ClientBattleNet.singleton;
			client.check_flag = check_flag;
			client.scene_id = sceneGuid;
			// The connection is attempted only when ParseIP yields a non-empty string; otherwise
			// the raw ip is reported in an error log to the server.
			string ipstr = client.ParseIP(ip);
			if (!string.IsNullOrEmpty(ipstr))
			{
                client.Connect(ipstr, port);
			}
			else
			{
				ClientNetMgr.singleton.SendClientLog(LogLevel.Error, string.Format("ParseIpError {0}", ip));
			}
		}


		/// <summary>
		/// 刷新rongToken
		/// </summary>
        public void RefreshRongTokenR(string token)
        {
            // Stores the new token and reconnects chat, repeating the connect, mute and user-info
            // steps that Init does.
            baseInfo.token = token;
            chat.Connect(baseInfo.account, baseInfo.token);
            chat.DisableMessageAlertSound(true);
            UpdateChatInfo();
        }

		/// <summary>
		///  购买返回
		/// </summary>
		public void BuyResult(bool suc,int rmb, int id, int tims,string orderStr)
        {
            // On success the amount is shown as a tip and the purchase count is recorded. The
            // payment is reported with the table price when the recharge id exists. The
            // order-return broadcast goes out whether or not it succeeded.
            if (suc)
            {
                TipMgr.singleton.ShowItem(ClientString.singleton.GetClientString(32009, rmb));
                // Negative ids or counts are not recorded in rechargeDic.
                if (id >= 0 && tims >= 0)
                {
                    data.rechargeDic[id] = tims;
                }
                Recharge_TableItem item = TableMgr.singleton.recharge_table.GetItemByID(id);
                if (item != null)
                {
                    PlatformMgr.singleton.SendRYPayment(orderStr, "ios", "cny", item.price.ToString());
                }
                else
                {
                    MyLog.LogWarning("recharge id not find:{0}", id);
                }
            }
            UIMgr.singleton.BoradCast("SendToServerOrderReturn");
        }

        public void ReceiveClientOrder(string orderRecepit)
        {
            // Drops the locally saved pending order with this receipt.
            LocalOrderMgr.singleton.RemoveLocalOrder(orderRecepit);

        }

        #region 好友
        public void ReturnRemoveFriend(Guid friendGuid)
        {
            // Only a known friend triggers removal, the FriendUI update and the broadcast.
            if (friendDic.ContainsKey(friendGuid))
            {
                friendDic.Remove(friendGuid);
                MyLog.Log("RemoveFriend friendid={0}", friendGuid);
                Window window = UIMgr.singleton.Find("FriendUI");
                if (window != null)
                {
                    FriendUI friendUI = window.view as FriendUI;
                    if (friendUI != null)
                    {
                        friendUI.DeleteMyFriend(friendGuid);
                    }
                }
                UIMgr.singleton.BoradCast("UpdateRemoveFriendStatus", friendGuid);
            }
        }

        public void AddApplyFriend(FriendInfo friend)
        {
            // Duplicate requests and requests to existing friends are ignored.
            if (!friend_Apply.ContainsKey(friend.mFriend.guid) && !friendDic.ContainsKey(friend.mFriend.guid))
            {
                friend_Apply.Add(friend.mFriend.guid, friend);

                Window window = UIMgr.singleton.Find("FriendUI");
                if (window != null)
                {
                    FriendUI friendUI = window.view as FriendUI;
                    if (friendUI != null)
                    {
                        friendUI.DeleteMyFriend(friend.mFriend.guid);
                    }
                }
                UIMgr.singleton.BoradCast("UpdateAddFriendStatus", friend.mFriend.guid);
            }
        }

        public void AddReceiveApplyFriend(FriendInfo friend)
        {
            // Only new requests from non-friends open the popup. The 3-second close timer is
            // restarted on each request, so the popup closes 3 seconds after the latest one. The
            // main UI's friend indicator and the chat unread count are then refreshed.
            if (!friend_Receive_Apply.ContainsKey(friend.mFriend.guid) && !friendDic.ContainsKey(friend.mFriend.guid))
            {
                friend_Receive_Apply.Add(friend.mFriend.guid, friend);
                UIMgr.singleton.Open("ReceiveInvite", friend);
                if (invoker != null)
                {
                    invoker.Cancel();
                }
                invoker = GameMain.singleton.invoker.Invoke(3f, delegate
                    {
                        ReceiveInviteUI inviteUI = UIMgr.singleton.FindView<ReceiveInviteUI>();
                        if (inviteUI)
                        {
                            inviteUI.Close();
                        }
                    });
                Window window = UIMgr.singleton.Find("MainUI");
                if (window != null)
                {
                    MainUI mainUI = window.view as MainUI;
                    if (mainUI!=null)
                    {
                        mainUI.ShowFriendMsg(0);
                    }
                }
                Player.Me.chat.TotalUnReadCount();
            }
        }

        public void DeleteApplyFriend(Guid friendGuid)
        {
            // Removing a missing guid is harmless; the open FriendUI row is removed either way.
            friend_Apply.Remove(friendGuid);
            Window window = UIMgr.singleton.Find("FriendUI");
            if (window != null)
            {
                FriendUI friendUI = window.view as FriendUI;
                if (friendUI != null)
                {
                    friendUI.DeleteMyFriend(friendGuid);
                }
            }
        }

        public void DeleteReceiveApplyFriend(Guid friendGuid)
        {
            // The DeleteFriendRow subscriber is called first, then FriendUI drops the row.
            friend_Receive_Apply.Remove(friendGuid);
            if (DeleteFriendRow != null)
            {
                DeleteFriendRow(friendGuid);
            }
            Window window = UIMgr.singleton.Find("FriendUI");
            if (window != null)
            {
                FriendUI friendUI = window.view as FriendUI;
                if (friendUI != null)
                {
                    friendUI.DeleteMyFriend(friendGuid);
                }
            }
        }

        /// <summary>
        /// Optional callback invoked by DeleteReceiveApplyFriend with the removed guid; it may be
        /// null.
        /// </summary>
        public DelegateT<Guid> DeleteFriendRow;

        public void AddPlayerToFriend(FriendInfo info)
        {
            // Adding an existing friend is skipped, but the refresh broadcast still goes out.
            if (!friendDic.ContainsKey(info.mFriend.guid))
            {
                friendDic.Add(info.mFriend.guid, info);
            }
            UIMgr.singleton.BoradCast("RefreshApplyPlayer", info.mFriend);
        }

        public void FriendMaxLimit()
        {
            // Shows a client string tip; no state changes.
            TipMgr.singleton.ShowItem(ClientString.singleton.GetClientString(30048));
        }

        public void InvitePlayerJoinRoom(Guid guid, string name)
        {
            
        }

        public void ReturnAllFriend(Dictionary<Guid, FriendInfo> dic)
        {

            // The entries are merged into the three dictionaries by state, overwriting same keys
            // and never removing old ones. States other than the three shown are ignored.
            foreach (var item in dic)
            {
                if (item.Value.state == FriendApplyState.IsFriend)
                {
                    friendDic[item.Key] = item.Value;
                }
                else if (item.Value.state == FriendApplyState.SelfApply)
                {
                    friend_Apply[item.Key] = item.Value;
                }
                else if (item.Value.state == FriendApplyState.OtherApply)
                {
                    friend_Receive_Apply[item.Key] = item.Value;
                }
            }
            // An open FriendUI takes precedence; InviteFriendUI is refreshed only when FriendUI is
            // not open.
            Window window = UIMgr.singleton.Find("FriendUI");
            if (window != null)
            {
                FriendUI friendUI = window.view as FriendUI;
                if (friendUI != null)
                {
                    friendUI.ShowAllFriend();
                }
                return;
            }
            window = UIMgr.singleton.Find("InviteFriendUI");
            if (window != null)
            {
                InviteFriendUI inviteFriendUI = window.view as InviteFriendUI;
                if (inviteFriendUI != null)
                {
                    inviteFriendUI.ShowAllFriend();
                }
                return;
            }
             
        }

        public void ReturnApplyFriend(Dictionary<Guid, FriendInfo> dic)
        {
            // The dictionary reference is replaced with the one received, not merged.
            friend_Receive_Apply = dic;
            Window window = UIMgr.singleton.Find("FriendUI");
            if (window != null)
            {
                FriendUI friendUI = window.view as FriendUI;
                if (friendUI != null)
                {
                    friendUI.ShowApplyFriend(dic);
                }
            }
        }

        public void ReturnRefreshFriend(Dictionary<Guid, FriendAsyncData> AsyncData)
        {
             
            Window window = UIMgr.singleton.Find("FriendUI");
            if (window != null)
            {
                FriendUI friendUI = window.view as FriendUI;
                if (friendUI != null)
                {
                    // The values are copied into a queue in dictionary enumeration order for
                    // FriendUI.
                    Game.Collections.Queue<FriendAsyncData> queue = new Game.Collections.Queue<FriendAsyncData>();
                    foreach (var async in AsyncData)
                    {
                        queue.Enqueue(async.Value);
                    }
                    
                    friendUI.ShowRefreshFriend(queue);
                }
            }
        }

        public void ReturnFindFriend(FriendPlayerInfo info)
        {
            // A null result or a failed search shows a message box and stops.
            if (info == null || !info.isSucceed)
            {
                MessageBoxMgr.singleton.ShowSimpleMsgbox(37);
                return;
            }

            Window window = UIMgr.singleton.Find("FriendUI");
            if (window != null)
            {
                FriendUI friendUI = window.view as FriendUI;
                if (friendUI != null)
                {
                    friendUI.ShowFindFriend(info);
                }
            }
        }
        /// <summary>
        /// 更新未读信息
        /// </summary>
        public void UpdateUnreadMsg(List<UnReadMsg> msg_list)
        {
            // The map is rebuilt on every call. Conversations whose uid matches no friend account
            // are removed from chat so their unread markers disappear. FriendUI is refreshed only
            // when at least one friend entry remains.
            unreadMsgDic.Clear();
            foreach (var msg in msg_list)//清除无关会话，防止小红点残留
            {
                Guid key = GetFriendGuidByUid(msg.uid);
                if(key == Guid.Empty)
                {
                    chat.RemoveConversation(msg.uid);
                    continue;
                }
                unreadMsgDic[key] = msg;
                MyLog.Log("UpdateUnreadMsg account:{0} count:{1}", msg.uid, msg.count);
            }
            if (unreadMsgDic.Count <= 0)
            {
                return;
            }
            Window window = UIMgr.singleton.Find("FriendUI");
            if (window != null)
            {
                FriendUI friendUI = window.view as FriendUI;
                if (friendUI != null)
                {
                    friendUI.UpdateFriendMsg();
                }
            }
        }
        /// <summary>
        /// 通过rongcloud的uid查询好友guid
        /// </summary>
        public Guid GetFriendGuidByUid(string uid)
        {
            // Linear scan that matches the chat uid against friend accounts, returning Guid.Empty
            // when none match.
            foreach (var item in friendDic)
            {
                if(item.Value.mFriend.account == uid)
                {
                    return item.Key;
                }
            }
            return Guid.Empty;
        }
        /// <summary>
        /// 获得未读信息的红点
        /// </summary>
        public UnReadMsg GetUnreadMsgCount(Guid guid)
        {
            // Returns null for a friend with no unread entry.
            UnReadMsg msg;
            if (!unreadMsgDic.TryGetValue(guid, out msg))
                return null;
            return msg;
        }
        /// <summary>
        /// 查看好友资料
        /// </summary>
        public void SendChatPlayerInfo(ChatPlayerInfo info)
        {
            // Opens the profile window with the given info.
            Singleton<UIMgr>.singleton.Open("configurationzhuyeUI", info);
        }

        /// <summary>
        /// 查看战内玩家资料
        /// </summary>
        public void SendBattlePlayerInfo(ChatPlayerInfo info)
        {
            // Opens the in-battle player window with the given info.
            Singleton<UIMgr>.singleton.Open("chakanwanjiaUI", info);
            
        }
        /// <summary>
        /// 收到邀请推送
        /// </summary>
        public void ReceiveApplyFriendEnterRoom(Guid guid, PlayerInfo info, int msgId, int roomId, string roomPw)
        {
            // Inside a battle scene the invite popup opens only before the battle starts, with the
            // flag true. In any other scene it opens with the flag false.
            SceneBase curScene = SceneMgr.singleton.curScene;
            if(curScene is BattleScene)
            {
                if (!curScene.battleStart)
                {
                    ReceiveInviteEnterRoom view = Singleton<UIMgr>.singleton.Open("ReceiveInviteEnterRoom", info) as ReceiveInviteEnterRoom;
                    if (view)
                    {
                        view.setInfo(msgId, roomId, roomPw, true);
                    }
                }
            }
            else
            {
                ReceiveInviteEnterRoom view = Singleton<UIMgr>.singleton.Open("ReceiveInviteEnterRoom", info) as ReceiveInviteEnterRoom;
                if (view)
                {
                    view.setInfo(msgId, roomId, roomPw, false);
                }
            }

            // The 3-second close timer is restarted even when no popup was opened; the timer then
            // finds no view and does nothing.
            if (roomInviteInvoker != null)
            {
                roomInviteInvoker.Cancel();
            }
            roomInviteInvoker = GameMain.singleton.invoker.Invoke(3f, delegate
                {
                     
                    ReceiveInviteEnterRoom inviteUI = Singleton<UIMgr>.singleton.FindView<ReceiveInviteEnterRoom>();
                    if (inviteUI)
                    {
                        inviteUI.Close();
                    }
                });

        }
        #endregion

        #region 自己信息
        /// <summary>
        /// 发送自定义玩家信息更改
        /// </summary>
        public void SendPlayerCustomizationInfo(PlayerCustomizationAsyncData info)
        {
        }
        #endregion
        public void ReceivePunish(int ntime)
        {
            // Only sets the kick flag; the ntime argument is not used.
            Me.m_bKickForTipoff = true;
            MyLog.Log("devtest receive ReceivePunish!!!");
        }

        #endregion
        #endregion
        /// <summary>
        /// Friends keyed by guid; GetFriendGuidByUid and the unread logic search it by account.
        /// </summary>
        public Dictionary<Guid, FriendInfo> friendDic = new Dictionary<Guid, FriendInfo>();
        public DateTime friendListTime = new DateTime();
        /// <summary>
        /// Requests this player has sent, keyed by the target's guid.
        /// </summary>
        public Dictionary<Guid, FriendInfo> friend_Apply = new Dictionary<Guid, FriendInfo>();
        /// <summary>
        /// Requests received from others, keyed by the sender's guid; ReturnApplyFriend replaces
        /// this dictionary reference.
        /// </summary>
        public Dictionary<Guid, FriendInfo> friend_Receive_Apply = new Dictionary<Guid, FriendInfo>();
        /// <summary>
        /// Rebuilt by UpdateUnreadMsg and read by GetUnreadMsgCount.
        /// </summary>
        public Dictionary<Guid, UnReadMsg> unreadMsgDic = new Dictionary<Guid, UnReadMsg>();
        public List<Guid> invite_List = new List<Guid>();
        public Dictionary<string, PlayerInfo> friendInfoDic = new Dictionary<string, PlayerInfo>();
    }
}
