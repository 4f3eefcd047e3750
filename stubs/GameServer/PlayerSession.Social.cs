// A stand-in for the game's game server, not the real one: the player's friends (the SendToWorldFriend relay), battle records, rankings and achievements.
using System;
using System.Collections.Generic;
using Game;
using Game.Data;

namespace GameServer
{
    public partial class PlayerSession
    {
        private Game.Collections.Queue<BattleRecords> mRecords = new Game.Collections.Queue<BattleRecords>();
        private Dictionary<int, int> mBattleDatas = new Dictionary<int, int>();

        // a battle this player played has ended
        public void AddBattleRecord(BattleRecords record)
        {
            mRecords.Enqueue(record);
        }

        public void SendToWorldFriend(Guid guid, SysBuffer buff)
        {
            client.Send("WorldFriendResult", guid, new SysBuffer());
        }

        public Game.Collections.Queue<BattleRecords> GetBattleRecords()
        {
            return mRecords;
        }

        public List<PlayerRankData> AskBattleDataRinking(int type)
        {
            return new List<PlayerRankData>();
        }

        public Dictionary<int, int> GetBattleDatas()
        {
            return mBattleDatas;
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

        public bool ReceiveAchieve(int achieve_id)
        {
            return false;
        }
    }
}
