// A stand-in for the game's game server, not the real one: a player's kept data as 001's AchievementMgr reads a player.
using System;
using Game;
using Game.Data;

namespace GameServer
{
    public class SessionPlayer : BasePlayer
    {
        private PlayerSession mSession;

        public SessionPlayer(PlayerSession session)
        {
            mSession = session;
        }

        public override PlayerInfo baseInfo { get { return mSession.data.baseInfo; } }

        public override Guid guid { get { return mSession.guid; } }

        public override QuestData GetAchieveCloseList()
        {
            return mSession.data.achieve.quest;
        }

        public override int GetGlobalData(ePlayerGlobalData gData)
        {
            return mSession.data.achieve.mGlobalDatas.Get(gData);
        }

        // the charm of the gifts received
        public override int GetMeiLi()
        {
            int sum = 0;
            foreach (var item in mSession.data.mReceiveGift)
            {
                Gift_TableItem gift = TableBaseMgr.singleton.gift_table.GetItemByID(item.Key);
                if (gift != null)
                {
                    sum += gift.charm * item.Value;
                }
            }
            return sum;
        }

        public override int GetMyRankingPos(RankingType type)
        {
            return 0;
        }

        public override int GetBattleWin(PlayerType role_id)
        {
            Game.Battles.Datas.BattleResult count;
            return mSession.data.mBattleResult.TryGetValue((int)role_id, out count) ? count.win : 0;
        }

        public override int GetBattleCount(PlayerType role_id)
        {
            Game.Battles.Datas.BattleResult count;
            return mSession.data.mBattleResult.TryGetValue((int)role_id, out count) ? count.win + count.fail : 0;
        }
    }
}
