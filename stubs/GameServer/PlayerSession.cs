// A stand-in for the game's game server, not the real one: a player it keeps in memory. It answers
// IPlayer on the player's ensure queue (which outlives connections) from the kept data, and
// IWorldFromClient through the SendToWorld relay. Nothing is bought: billing answers unpaid.
// Rooms, friends and battles answer "none" until the stand-in serves them.
using System;
using System.Collections.Generic;
using Game;
using Game.Data;
using Game.NetObject;

namespace GameServer
{
    public class PlayerSession : IPlayer, IWorldFromClient
    {
        private GameHost mHost;
        private TranseSenderHelper mRelay = new TranseSenderHelper(null);
        private Game.Collections.Queue<BattleRecords> mRecords = new Game.Collections.Queue<BattleRecords>();
        private Dictionary<int, int> mBattleDatas = new Dictionary<int, int>();

        public PlayerAsyncData data;
        public NetQueueBaseObject queue;
        public IMessageSender client;
        public GameConn conn;

        public PlayerSession(GameHost host, string account, int userId, string name, string customIcon, int iconId)
        {
            mHost = host;
            data = new PlayerAsyncData();
            data.baseInfo = new PlayerInfo
            {
                account = account,
                guid = Guid.NewGuid(),
                name = name,
                user_id = userId,
                customIcon = customIcon ?? string.Empty,
                icon_id = iconId,
                level = 1,
                token = string.Empty,
                drabeviaid = string.Empty,
                m_sAddress = host.settings["player_address"],
            };
            data.giftPack = new GiftPackData { nextGiftPack = -1 };
            data.ServerOpenTime = DateTime.Now;
            data.isFirstJoinGame = true;
            data.shareURL = host.settings["share_url"];
            data.customizationdata.m_sDeclaration = string.Empty;
        }

        public Guid guid { get { return data.baseInfo.guid; } }

        public void NewQueue(IArrayPool<byte> pool)
        {
            queue = new NetQueueBaseObject(pool, eNetQueueType.Ensure);
            queue.AddReciver(typeof(IPlayer), this);
            client = queue.CreateSender(typeof(IClientPlayer));
        }

        private Dictionary<int, int> Items(GameItemType type)
        {
            Dictionary<int, int> items;
            if (!data.itemsDic.TryGetValue((int)type, out items))
            {
                items = new Dictionary<int, int>();
                data.itemsDic[(int)type] = items;
            }
            return items;
        }

        private ChatPlayerInfo ChatInfo()
        {
            return new ChatPlayerInfo
            {
                info = data.baseInfo,
                custom_info = data.customizationdata,
                battle_result = data.mBattleResult,
                receive_gifts = data.mReceiveGift,
            };
        }

        #region IPlayer
        public void SendToWorld(Guid guid, SysBuffer buff)
        {
            client.Send("WorldResult", guid, mRelay.Call(this, true, buff));
        }

        public void SendToWorldFriend(Guid guid, SysBuffer buff)
        {
            client.Send("WorldFriendResult", guid, new SysBuffer());
        }

        public void SetIcon(int icon, string customIcon)
        {
            data.baseInfo.icon_id = icon;
            data.baseInfo.customIcon = customIcon ?? string.Empty;
        }

        public void QuickJoinRoom(int roomid)
        {
            client.Send("QuicklySearchNotFind");
        }

        public void CreateRoom(int roomid)
        {
            client.Send("JoinRoomError", EnterRoomResult.NotFindTeam);
        }

        public void JoinRoom(int roomid, string code)
        {
            client.Send("JoinRoomError", EnterRoomResult.NotFindTeam);
        }

        public List<Announcement> GetAnnouncement()
        {
            var list = new List<Announcement>();
            if (mHost.settings["announcement_title"].Length > 0)
            {
                list.Add(new Announcement
                {
                    guid = "1",
                    title = mHost.settings["announcement_title"],
                    content = mHost.settings["announcement_text"],
                    anType = AnnouncementType.General,
                    startTime = DateTime.Today,
                    endTime = DateTime.Today.AddDays(1),
                });
            }
            return list;
        }

        public Game.Collections.Queue<BattleRecords> GetBattleRecords()
        {
            return mRecords;
        }

        public ChatPlayerInfo GetPlayerInfo()
        {
            return ChatInfo();
        }

        public void ExitQuicklyBattle()
        {
        }

        public List<PlayerRankData> AskBattleDataRinking(int type)
        {
            return new List<PlayerRankData>();
        }

        public Dictionary<int, int> GetBattleDatas()
        {
            return mBattleDatas;
        }

        public void SetArea(int id)
        {
        }

        public PlayerRankData GetPlayerRankData(int type)
        {
            return new PlayerRankData { name = data.baseInfo.name };
        }

        public List<PlayerRanking> AskRinking(int type)
        {
            return new List<PlayerRanking>();
        }

        public PlayerRanking GetPlayerRanking(int type)
        {
            return new PlayerRanking { info = data.baseInfo };
        }

        public void ChangePlayerName(string name)
        {
            bool ok = mHost.CheckName(name, this) == eCreatePlayerResult.Success;
            if (ok)
            {
                data.baseInfo.name = name;
            }
            client.Send("PlayerNameChange", ok, data.baseInfo.name);
        }

        public void ChangeGameMode(int type)
        {
            data.baseInfo.game_mode = type;
        }

        public void SetCustomizationSex(int nSex)
        {
            data.customizationdata.m_nSex = nSex;
            client.Send("SynchronizeCustomDataSex", nSex);
        }

        public void SetCustomizationAge(int nAge)
        {
            data.customizationdata.m_nAge = nAge;
            client.Send("SynchronizeCustomDataAge", nAge);
        }

        public UseItemResult SetCustomizationAddress(string sAddress)
        {
            data.baseInfo.m_sAddress = sAddress;
            client.Send("SynchronizeCustomDataAddress", sAddress);
            return UseItemResult.UseItemResult_Success;
        }

        public UseItemResult SetCustomizationData(GameItemType type, int nId)
        {
            switch (type)
            {
                case GameItemType.JoinEff:
                    data.customizationdata.m_nEnterRoomEffectId = nId;
                    break;
                case GameItemType.Paopao:
                    data.customizationdata.m_nPapawId = nId;
                    break;
                case GameItemType.RoleFrame:
                    data.customizationdata.m_nHomePageId = nId;
                    break;
                case GameItemType.Mic:
                    data.customizationdata.m_nMicrophoneId = nId;
                    break;
                case GameItemType.HeadFrame:
                    data.baseInfo.frame_id = nId;
                    break;
            }
            client.Send("SynchronizeCustomData", type, nId);
            return UseItemResult.UseItemResult_Success;
        }

        public UseItemResult SetCustomizationmDeclaration(string sDeclaration)
        {
            data.customizationdata.m_sDeclaration = sDeclaration;
            client.Send("SynchronizeCustomDataDeclaration", sDeclaration);
            return UseItemResult.UseItemResult_Success;
        }

        public bool ReceiveAchieve(int achieve_id)
        {
            return false;
        }

        public void AddDetectFaceTime(int time)
        {
        }

        public void OpenCustomUI()
        {
        }

        public void RefreshRongToken()
        {
        }

        public Dictionary<int, int> GetReceiveGift()
        {
            return data.mReceiveGift;
        }

        public GiftPackData OpenGiftPacks()
        {
            return data.giftPack;
        }

        public bool GivePlayerGift(Guid ply_guid, int gift_id)
        {
            return false;
        }

        public Dictionary<int, int> GetPlayerGift()
        {
            return Items(GameItemType.Gift);
        }

        public Dictionary<int, int> GetItemByType(int type)
        {
            return Items((GameItemType)type);
        }

        public int GiveItemC2S(Guid ply_guid, int type, int gift_id)
        {
            return (int)ByItemRetResult.RetResult_NotOwned;
        }

        public List<Guid> GetPlayerDrabeViaInfo()
        {
            return new List<Guid>();
        }

        public int SupportAnchor(Guid id)
        {
            return 0;
        }

        public bool CostItem(int item_id)
        {
            return false;
        }

        public Dictionary<int, int> GetPlayerItem()
        {
            return Items(GameItemType.Item);
        }

        public bool UseFaceU(int face_id)
        {
            return false;
        }

        public Dictionary<int, int> GetPlayerFaceU()
        {
            return Items(GameItemType.MengYan);
        }

        public bool GivePlayerFaceU(Guid ply_guid, int face_id)
        {
            return false;
        }

        public List<DrawData> DrawBox(int draw_id)
        {
            return new List<DrawData>();
        }

        public Dictionary<int, int> GetPlayerCustomData(GameItemType type)
        {
            return Items(type);
        }

        public int BuyCustomizationItem(int item_id)
        {
            return (int)ByItemRetResult.RetResult_MoneyNotEnough;
        }

        public void ClearPunishTime()
        {
        }

        public int CostClearPunishTime()
        {
            return -1;
        }

        public int CheckPunishtime()
        {
            return 0;
        }

        public BuyMengyanRes ByFaceUItem(int item_id)
        {
            return new BuyMengyanRes { res = ByItemRetResult.RetResult_MoneyNotEnough, mengyanDic = Items(GameItemType.MengYan), rmb = data.baseInfo.rmb };
        }
        #endregion

        #region IWorldFromClient
        public void GetChatPlayerInfo(Guid plyid)
        {
            PlayerSession other = mHost.FindPlayer(plyid);
            if (other != null)
            {
                client.Send("SendChatPlayerInfo", other.ChatInfo());
            }
        }

        public List<AnchorInfo> GetAnchorInfoList()
        {
            return new List<AnchorInfo>();
        }

        public bool DateIsValid()
        {
            return true;
        }

        public string GetActivityDesc()
        {
            return string.Empty;
        }

        public void GetPlayerCustomizationInfo(Guid plyid)
        {
        }

        public void BuyRecharge(Guid sendGuid, int platid, string orderRecepit, int productid, Guid guid)
        {
            client.Send("BuyResult", false, data.baseInfo.rmb, productid, 0, string.Empty);
        }

        public void GetBattlePlayerInfo(Guid plyid)
        {
            PlayerSession other = mHost.FindPlayer(plyid);
            if (other != null)
            {
                client.Send("SendBattlePlayerInfo", other.ChatInfo());
            }
        }

        public string GetWeChatShareUrl()
        {
            return data.shareURL;
        }
        #endregion
    }
}
