// A stand-in for the game's game server, not the real one: a player it keeps in memory. It answers
// IPlayer on the player's ensure queue (which outlives connections) from the kept data, and
// IWorldFromClient through the SendToWorld relay. Nothing is bought: billing answers unpaid.
// Its answers are split by area into the PlayerSession.*.cs files beside it.
using System;
using System.Collections.Generic;
using Game;
using Game.Data;
using Game.NetObject;

namespace GameServer
{
    public partial class PlayerSession : IPlayer, IWorldFromClient
    {
        private GameHost mHost;
        private TranseSenderHelper mRelay = new TranseSenderHelper(null);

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
                level = host.settings.Int("start_level"),
                rmb = host.settings.Int("start_rmb"),
                token = ChatToken(host, account),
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
        #endregion
    }
}
