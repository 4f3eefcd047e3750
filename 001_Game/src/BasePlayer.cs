/*
 * Declares an abstract player contract with no state of its own: subclasses supply the player info
 * and guid, the completed-achievement quest data, global data values, ranking position, and
 * per-role battle wins and battle counts.
 */
using System;
using Game.Data;

namespace Game
{
    public abstract class BasePlayer
    {
        public abstract Data.PlayerInfo baseInfo { get; }

        public abstract Guid guid { get; }
        //完成的成就列表
        public abstract Game.Data.QuestData GetAchieveCloseList();
        public abstract int GetGlobalData(ePlayerGlobalData gData);

        public abstract int GetMeiLi();

        //取的排行位置
        public abstract int GetMyRankingPos(RankingType type);

        //取得某种角色战斗胜利数
        public abstract int GetBattleWin(PlayerType role_id);

        //取得某种角色战斗场次数
        public abstract int GetBattleCount(PlayerType role_id);
    }
}
