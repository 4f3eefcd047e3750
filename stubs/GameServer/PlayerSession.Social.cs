// A stand-in for the game's game server, not the real one: the player's friends (the SendToWorldFriend relay), battle records, rankings and achievements.
// Friendships and requests are kept on both players' sessions; rankings and statistics are counted from the players' kept records.
using System;
using System.Collections.Generic;
using Game;
using Game.Data;
using Game.NetInterface;
using Game.NetObject;

namespace GameServer
{
    public partial class PlayerSession : IWorldFriendFromServer
    {
        private Game.Collections.Queue<BattleRecords> mRecords = new Game.Collections.Queue<BattleRecords>();
        private Dictionary<int, int> mBattleDatas = new Dictionary<int, int>();
        // the figures before the last round: GameresultUI, in the room, adds that round itself
        private Dictionary<int, int> mBeforeRound;
        private TranseSenderHelper mFriendRelay = new TranseSenderHelper(null);
        // the other player's guid -> the relation as this player sees it
        private Dictionary<Guid, FriendInfo> mFriends = new Dictionary<Guid, FriendInfo>();

        // a battle this player played has ended
        public void AddBattleRecord(BattleRecords record)
        {
            mRecords.Enqueue(record);
            while (mRecords.Count > TableBaseMgr.singleton.values.battlerecord_max_count)
            {
                mRecords.Dequeue();
            }
            int role = record.player_dic[record.my_number].ply_id;
            bool win = IsWin(record);
            var result = new Game.Battles.Datas.BattleResult();
            data.mBattleResult.TryGetValue(role, out result);
            if (win)
            {
                result.win++;
            }
            else
            {
                result.fail++;
            }
            data.mBattleResult[role] = result;
            mBeforeRound = new Dictionary<int, int>(mBattleDatas);
            CountBattleDatas(record, role, win);
            if (win)
            {
                RaiseExp();
            }
        }

        // a win is a point of exp; the level's victory count of them raises the level, as WinloseUI shows
        private void RaiseExp()
        {
            Rolelevel_TableItem level = TableBaseMgr.singleton._Rolelevel_Table.GetItemByID(data.baseInfo.level);
            if (level == null || TableBaseMgr.singleton._Rolelevel_Table.GetItemByID(data.baseInfo.level + 1) == null)
            {
                return;
            }
            if (++data.baseInfo.exp >= level.victory)
            {
                data.baseInfo.level++;
                data.baseInfo.exp = 0;
            }
        }

        public void SendExpLv()
        {
            client.Send("PlayerExpLv", data.baseInfo.exp, data.baseInfo.level);
        }

        // the record's winning group is the group of this player's role
        private static bool IsWin(BattleRecords record)
        {
            Player_TableItem role = TableBaseMgr.singleton._Player_Table.GetItemByID(record.player_dic[record.my_number].ply_id);
            return role != null && role.group == record.win_group;
        }

        private void AddData(BattleDataType type, int count)
        {
            int v;
            mBattleDatas.TryGetValue((int)type, out v);
            mBattleDatas[(int)type] = v + count;
        }

        // the statistics DatasRankingUI shows: games and wins, in all, by room size, by side and by role
        private void CountBattleDatas(BattleRecords record, int role, bool win)
        {
            int w = win ? 1 : 0;
            AddData(BattleDataType.Join_Game_All_Times, 1);
            AddData(BattleDataType.Join_Game_Win_Times, w);
            AddData(BattleDataType.Join_Game_Lose_Times, 1 - w);
            // 68 and 69: the 9- and 12-player wins, which DatasRankingUI's rates divide by the games
            if (record.player_dic.Count == 9)
            {
                AddData(BattleDataType.Join_9_Game_Times, 1);
                AddData((BattleDataType)68, w);
            }
            else if (record.player_dic.Count == 12)
            {
                AddData(BattleDataType.Join_12_Game_Times, 1);
                AddData((BattleDataType)69, w);
            }
            int streak;
            mBattleDatas.TryGetValue((int)BattleDataType.Continuous_Win, out streak);
            streak = win ? streak + 1 : 0;
            mBattleDatas[(int)BattleDataType.Continuous_Win] = streak;
            int max;
            mBattleDatas.TryGetValue((int)BattleDataType.Continuous_Max_Win, out max);
            mBattleDatas[(int)BattleDataType.Continuous_Max_Win] = Math.Max(max, streak);
            AddData(role == (int)PlayerType.Wolf ? BattleDataType.Wolf_Game_Win_Times : BattleDataType.GoodMan_Game_Win_Times, w);
            switch ((PlayerType)role)
            {
                case PlayerType.Farmer: AddData(BattleDataType.Farmer_Game_Times, 1); AddData(BattleDataType.Farmer_Win_Times, w); break;
                case PlayerType.Wolf: AddData(BattleDataType.Wolf_Game_Times, 1); AddData(BattleDataType.Wolf_Win_Times, w); break;
                case PlayerType.Seer: AddData(BattleDataType.Seer_Game_Times, 1); AddData(BattleDataType.Seer_Win_Times, w); break;
                case PlayerType.Witch: AddData(BattleDataType.Witch_Game_Times, 1); AddData(BattleDataType.Witch_Win_Times, w); break;
                case PlayerType.Hunter: AddData(BattleDataType.Hunter_Game_Times, 1); AddData(BattleDataType.Hunter_Win_Times, w); break;
                case PlayerType.Guard: AddData(BattleDataType.Gruad_Game_Times, 1); AddData(BattleDataType.Gruad_Win_Times, w); break;
            }
        }

        public void SendToWorldFriend(Guid guid, SysBuffer buff)
        {
            client.Send("WorldFriendResult", guid, mFriendRelay.Call(this, true, buff));
        }

        public Game.Collections.Queue<BattleRecords> GetBattleRecords()
        {
            return mRecords;
        }

        public List<PlayerRankData> AskBattleDataRinking(int type)
        {
            var list = new List<PlayerRankData>();
            foreach (PlayerSession p in RankBattleData(type))
            {
                list.Add(p.GetPlayerRankData(type));
            }
            return list;
        }

        public Dictionary<int, int> GetBattleDatas()
        {
            return mBeforeRound != null && mHost.rooms.RoomOf(this) != null ? mBeforeRound : mBattleDatas;
        }

        public PlayerRankData GetPlayerRankData(int type)
        {
            int score;
            mBattleDatas.TryGetValue(type, out score);
            return new PlayerRankData { name = data.baseInfo.name, ranking = RankBattleData(type).IndexOf(this) + 1, score = score };
        }

        // the players with the statistic, most first
        private List<PlayerSession> RankBattleData(int type)
        {
            List<PlayerSession> players = mHost.Players().FindAll(p => p.mBattleDatas.ContainsKey(type));
            players.Sort((a, b) => b.mBattleDatas[type].CompareTo(a.mBattleDatas[type]));
            return players;
        }

        public List<PlayerRanking> AskRinking(int type)
        {
            var list = new List<PlayerRanking>();
            foreach (PlayerSession p in Rank((RankingType)type))
            {
                list.Add(p.GetPlayerRanking(type));
                if (list.Count >= TableBaseMgr.singleton.values.RankingMaxPlayerCount)
                {
                    break;
                }
            }
            return list;
        }

        public PlayerRanking GetPlayerRanking(int type)
        {
            int wins, games;
            CountRecords((RankingType)type, out wins, out games);
            return new PlayerRanking
            {
                info = data.baseInfo,
                ranking = Rank((RankingType)type).IndexOf(this) + 1,
                wins = wins,
                rate = games > 0 ? wins * 100f / games : 0f,
            };
        }

        // the players who played games of the ranking's kind, most wins first, then the better rate
        private List<PlayerSession> Rank(RankingType type)
        {
            var ranked = new List<KeyValuePair<PlayerSession, int[]>>();
            foreach (PlayerSession p in mHost.Players())
            {
                int wins, games;
                p.CountRecords(type, out wins, out games);
                if (games > 0)
                {
                    ranked.Add(new KeyValuePair<PlayerSession, int[]>(p, new[] { wins, games }));
                }
            }
            ranked.Sort((a, b) => a.Value[0] != b.Value[0] ? b.Value[0].CompareTo(a.Value[0]) : (b.Value[0] * a.Value[1]).CompareTo(a.Value[0] * b.Value[1]));
            return ranked.ConvertAll(kv => kv.Key);
        }

        // this player's games and wins among the kept records that the ranking type counts
        private void CountRecords(RankingType type, out int wins, out int games)
        {
            wins = games = 0;
            foreach (BattleRecords record in mRecords)
            {
                if (type >= RankingType.Ranking_Week_Win && type <= RankingType.Ranking_Week_Wolf_Win && record.date_time < DateTime.Now.AddDays(-7))
                {
                    continue;
                }
                int role = record.player_dic[record.my_number].ply_id;
                bool counted;
                switch (type)
                {
                    case RankingType.Ranking_All_Win:
                    case RankingType.Ranking_Week_Win: counted = true; break;
                    case RankingType.Ranking_Week_Farmer_Win: counted = role == (int)PlayerType.Farmer; break;
                    case RankingType.Ranking_Week_God_Win: counted = role >= (int)PlayerType.Seer && role <= (int)PlayerType.Guard; break;
                    case RankingType.Ranking_Week_Wolf_Win: counted = role == (int)PlayerType.Wolf; break;
                    case RankingType.Ranking_Six_Win: counted = record.player_dic.Count == 6; break;
                    case RankingType.Ranking_Nine_Win: counted = record.player_dic.Count == 9; break;
                    case RankingType.Ranking_Twelve_Win: counted = record.player_dic.Count == 12; break;
                    default: counted = false; break;
                }
                if (counted)
                {
                    games++;
                    wins += IsWin(record) ? 1 : 0;
                }
            }
        }

        public bool ReceiveAchieve(int achieve_id)
        {
            var me = new SessionPlayer(this);
            Achieve_TableItem item = TableBaseMgr.singleton._Achieve_Table.GetItemByID(achieve_id);
            if (item == null || AchievementMgr.singleton.isOver(achieve_id, me) || !AchievementMgr.singleton.isReach(achieve_id, me))
            {
                return false;
            }
            data.achieve.quest.CompleteQuest(achieve_id);
            if (item.m_prizetype == (int)AchievePrizeType.Rmb)
            {
                data.baseInfo.rmb += item.m_number;
                client.Send("UpdatePlayerRmb", data.baseInfo.rmb);
            }
            client.Send("UpdateAchieve", achieve_id);
            return true;
        }

        #region IWorldFriendFromServer
        // the relation as the other player sees it, with both players' current info
        private FriendInfo Relation(PlayerSession other)
        {
            FriendInfo info = mFriends[other.guid];
            info.mFriend = other.data.baseInfo;
            info.isOnline = other.conn != null;
            info.customInfo = other.data.customizationdata;
            return info;
        }

        private void Relate(PlayerSession other, FriendApplyState state)
        {
            DateTime now = DateTime.Now;
            mFriends[other.guid] = new FriendInfo { dbId = Guid.NewGuid(), createTime = now, state = state };
            FriendInfo back = FriendInfo.ChangeFriend(data.baseInfo, mFriends[other.guid]);
            other.mFriends[guid] = back;
        }

        private FriendApplyState StateWith(Guid other)
        {
            FriendInfo info;
            return mFriends.TryGetValue(other, out info) ? info.state : FriendApplyState.None;
        }

        private int FriendCount()
        {
            int count = 0;
            foreach (FriendInfo info in mFriends.Values)
            {
                count += info.state == FriendApplyState.IsFriend ? 1 : 0;
            }
            return count;
        }

        public void GetFriendsToClient(Guid guid)
        {
            var dic = new Dictionary<Guid, FriendInfo>();
            foreach (Guid key in new List<Guid>(mFriends.Keys))
            {
                PlayerSession other = mHost.FindPlayer(key);
                if (other != null)
                {
                    dic[key] = Relation(other);
                }
            }
            client.Send("ReturnAllFriend", dic);
        }

        public void RemoveFriend(Guid guid, Guid friend_guid)
        {
            PlayerSession other = mHost.FindPlayer(friend_guid);
            if (other == null || StateWith(friend_guid) != FriendApplyState.IsFriend)
            {
                return;
            }
            mFriends.Remove(friend_guid);
            other.mFriends.Remove(this.guid);
            client.Send("ReturnRemoveFriend", friend_guid);
            other.client.Send("ReturnRemoveFriend", this.guid);
        }

        // players to befriend: those with no relation yet and a level near this player's
        public void RefreshFriend(Guid guid)
        {
            var dic = new Dictionary<Guid, FriendAsyncData>();
            foreach (PlayerSession p in mHost.Players())
            {
                if (p != this && !mFriends.ContainsKey(p.guid) && dic.Count < TableBaseMgr.singleton.values.friend_match_count
                    && Math.Abs(p.data.baseInfo.level - data.baseInfo.level) < TableBaseMgr.singleton.values.friend_match_range)
                {
                    dic[p.guid] = new FriendAsyncData { info = p.data.baseInfo, customInfo = p.data.customizationdata };
                }
            }
            client.Send("ReturnRefreshFriend", dic);
        }

        public void FindFriendByUserId(Guid guid, int usurid)
        {
            FindFriend(mHost.Players().Find(p => p.data.baseInfo.user_id == usurid));
        }

        public void FindFriendByName(Guid guid, string name)
        {
            FindFriend(mHost.Players().Find(p => p.data.baseInfo.name == name));
        }

        private void FindFriend(PlayerSession found)
        {
            client.Send("ReturnFindFriend", new FriendPlayerInfo
            {
                isSucceed = found != null,
                playInfo = found != null ? found.data.baseInfo : null,
                CustomInfo = found != null ? found.data.customizationdata : null,
            });
        }

        public void ApplyFriend(Guid guid, Guid friend_guid)
        {
            PlayerSession other = mHost.FindPlayer(friend_guid);
            if (other == null || other == this || StateWith(friend_guid) != FriendApplyState.None)
            {
                return;
            }
            Relate(other, FriendApplyState.SelfApply);
            client.Send("AddApplyFriend", Relation(other));
            other.client.Send("AddReceiveApplyFriend", other.Relation(this));
        }

        public void FriendAgree(Guid guid, Guid friendGuid)
        {
            PlayerSession other = mHost.FindPlayer(friendGuid);
            if (other == null || StateWith(friendGuid) != FriendApplyState.OtherApply)
            {
                return;
            }
            int max = TableBaseMgr.singleton.values.max_friend_count;
            if (FriendCount() >= max || other.FriendCount() >= max)
            {
                client.Send("FriendMaxLimit");
                return;
            }
            Relate(other, FriendApplyState.IsFriend);
            client.Send("DeleteReceiveApplyFriend", friendGuid);
            client.Send("AddPlayerToFriend", Relation(other));
            other.client.Send("DeleteApplyFriend", this.guid);
            other.client.Send("AddPlayerToFriend", other.Relation(this));
            AddFriendAchieve();
            other.AddFriendAchieve();
        }

        // the friends made, which the friend achievements count
        private void AddFriendAchieve()
        {
            data.achieve.mGlobalDatas.Add(ePlayerGlobalData.AddFriend, 1);
            var values = new Dictionary<int, int>();
            values[(int)ePlayerGlobalData.AddFriend] = data.achieve.mGlobalDatas.Get(ePlayerGlobalData.AddFriend);
            client.Send("SynchroAchieveGlobalData", values);
        }

        public void FriendIgnore(Guid guid, Guid friendGuid)
        {
            PlayerSession other = mHost.FindPlayer(friendGuid);
            if (other == null || StateWith(friendGuid) != FriendApplyState.OtherApply)
            {
                return;
            }
            mFriends.Remove(friendGuid);
            other.mFriends.Remove(this.guid);
            client.Send("DeleteReceiveApplyFriend", friendGuid);
            other.client.Send("DeleteApplyFriend", this.guid);
        }

        // not sent by the client
        SysBuffer IWorldFriendFromServer.CallMethod(Guid player_guid, SysBuffer buffer) { throw new NotSupportedException(); }
        void IWorldFriendFromServer.Start(int server_id) { throw new NotSupportedException(); }
        void IWorldFriendFromServer.AddPlayerToFriend(Guid guid) { throw new NotSupportedException(); }
        bool IWorldFriendFromServer.InviteFriend(Guid friendGuid) { throw new NotSupportedException(); }
        void IWorldFriendFromServer.InviteFriendAll() { throw new NotSupportedException(); }
        #endregion
    }
}
