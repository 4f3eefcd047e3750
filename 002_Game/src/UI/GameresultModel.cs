/*
 * Singleton that holds the last battle's result: the winning side, a table of integer-keyed
 * counters, and the players keyed by an integer. IsGoodPeople reads a player's group number from
 * the player table by the player's ply_id.
 */
using System.Collections.Generic;
using Game.Data;

namespace Game.UI
{
    public class GameresultModel : CSingleton<GameresultModel>
    {
        public EVictory victoryType;
        public Dictionary<int, int> m_dic = new Dictionary<int, int>();
        public Dictionary<int, BattlePlayerInfo> mPlayerDic = new Dictionary<int, BattlePlayerInfo>();



        /// <summary>
        /// Returns the group column of the player table row, which GameresultUI treats as 1 or 2;
        /// any other value is returned unchanged.
        /// </summary>
        public int IsGoodPeople(BattlePlayerInfo info)
        {
            Player_TableItem _data = TableMgr.singleton._Player_Table.GetItemByID(info.ply_id);
            return _data.group;
        }
    }
}
