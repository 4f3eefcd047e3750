/*
 * Works out a player's achievement progress from the achievement table. isOver reports whether an
 * achievement id is in the player's closed quest list. isReach looks up the achievement's type and
 * target and compares one player statistic against that target. GetData returns that same
 * statistic so it can be shown as progress. isReach and GetData branch on the same types and read
 * the same source for each, so a new achievement type must be added to both for the check and the
 * shown value to agree.
 */
namespace Game
{
    /// <summary>
    /// Reached through Singleton&lt;AchievementMgr&gt; and holds no fields, so every answer is read
    /// fresh from the table and the player.
    /// </summary>
    public class AchievementMgr:Singleton<AchievementMgr>
    {
        // 已完成返回true,未完成false
        public bool isOver(int id,BasePlayer player)
        {
            // Looks only at the closed list, whatever isReach would return for the same id right
            // now.
            Game.Data.QuestData closeData = player.GetAchieveCloseList();
            return closeData.HasCompleteQuest(id);
        }

        public bool isReach(int id , BasePlayer player)
        {
            // An id missing from the achievement table counts as not reached.
            Achieve_TableItem info =  TableBaseMgr.singleton._Achieve_Table.GetItemByID(id);
            if (info == null)
            {
                return false;
            }

            // m_type picks which player statistic is compared with m_aim_value; each branch
            // returns false on a shortfall and falling through returns true. With a Rmb
            // achievement whose aim is 500, a player Rmb of 499 gives false and 500 gives true.
            int type = info.m_type;
            //元宝
            if (type == (int)AchieveType.Rmb)
            {
                if (player.GetGlobalData(ePlayerGlobalData.Rmb) < info.m_aim_value)
                {
                    return false;
                }
            }
            // 星币
            else if (type == (int)AchieveType.FaceU)
            {
                if (player.GetGlobalData(ePlayerGlobalData.FaceU) < info.m_aim_value)
                {
                    return false;
                }
            }
            //赠送过
            else if (type == (int)AchieveType.GiveGift)
            {
                if (player.GetGlobalData(ePlayerGlobalData.GiveGift) < info.m_aim_value)
                {
                    return false;
                }
            }
            //魅力值
            else if (type == (int)AchieveType.MeiLi)
            {
                if (player.GetMeiLi() < info.m_aim_value)
                {
                    return false;
                }
            }
            //魅力排名
            else if (type == (int)AchieveType.MeiLiRanking)
            {
                int ranking = player.GetGlobalData(ePlayerGlobalData.MeiLiRanking);
                // Rankings run the other way: a smaller rank is better, so the aim is the worst
                // rank that still counts, and zero or below means not on the list. With aim 10,
                // ranks 3 and 10 pass, while rank 11 and rank 0 fail.
                if ( ranking <=0 /*未入榜*/  || ranking > info.m_aim_value)
                {
                    return false;
                }
            }
            //在线时长
            else if (type == (int)AchieveType.FaceTime)
            {
                if (player.GetGlobalData(ePlayerGlobalData.FaceTime) < info.m_aim_value)
                {
                    return false;
                }
            }
            //等级排名
            else if (type == (int)AchieveType.GradeRanking)
            {
                int ranking = player.GetGlobalData(ePlayerGlobalData.GradeRanking);
                // Same rule as the charm ranking: reached only when 0 < ranking <= aim.
                if (ranking <= 0 /*未入榜*/ || ranking > info.m_aim_value)
                {
                    return false;
                }
            }
            //长生天存活胜场
            else if (type == (int)AchieveType.SeerWin)
            {
                // Win types read the player's battle record per PlayerType through GetBattleWin,
                // not the global data table.
                if (player.GetBattleWin(PlayerType.Seer) < info.m_aim_value)
                {
                    return false;
                }
            }
                //杰特卡狼人胜场
            else if (type == (int)AchieveType.WolfWin)
            {
                if (player.GetBattleWin(PlayerType.Wolf) < info.m_aim_value)
                {
                    return false;
                }
            }
                //贞德守卫士胜场
            else if (type == (int)AchieveType.GuardWin)
            {
                if (player.GetBattleWin(PlayerType.Guard) < info.m_aim_value)
                {
                    return false;
                }
            }
                //邪术师胜场
            else if (type == (int)AchieveType.WitchWin)
            {
                if (player.GetBattleWin(PlayerType.Witch) < info.m_aim_value)
                {
                    return false;
                }
            }
                //小能猎人胜场
            else if (type == (int)AchieveType.HunterWin)
            {
                if (player.GetBattleWin(PlayerType.Hunter) < info.m_aim_value)
                {
                    return false;
                }
            }
                //沙里奥农夫胜场
            else if (type == (int)AchieveType.FarmerWin)
            {
                if (player.GetBattleWin(PlayerType.Farmer) < info.m_aim_value)
                {
                    return false;
                }
            }
                //达到等级
            else if (type == (int)AchieveType.Level)
            {
                if (player.baseInfo.level < info.m_aim_value)
                {
                    return false;
                }
            }
                //好友个数
            else if (type == (int)AchieveType.Friend)
            {
                if (player.GetGlobalData(ePlayerGlobalData.AddFriend) < info.m_aim_value)
                {
                    return false;
                }
            }
                //上帝模式次数
            else if (type == (int)AchieveType.GodPlay)
            {

                // Adds the games played for every PlayerType from Seer through Guard in enum
                // order, so the roles counted depend on how PlayerType is ordered. With those
                // roles played 2, 4 and 1 times, the count is 7.
                int gameCount = 0;
                // 上帝次数压缩成参与人类阵营的次数
                for (PlayerType t = PlayerType.Seer; t <= PlayerType.Guard; t++)
                {
                    gameCount += player.GetBattleCount(t);
                }

                if (gameCount < info.m_aim_value)
                {
                    return false;
                }

            }
                //炮灰游戏次数
            else if (type == (int)AchieveType.FarmerPlay)
            {
                // Play types use GetBattleCount, while the win types above use GetBattleWin.
                if (player.GetBattleCount(PlayerType.Farmer) < info.m_aim_value)
                {
                    return false;
                }
            }
                //狼人游戏次数
            else if (type == (int)AchieveType.WolfPlay)
            {
                if (player.GetBattleCount(PlayerType.Wolf) < info.m_aim_value)
                {
                    return false;
                }
            }
                //道具制作次数
            else if (type == (int)AchieveType.CustomItem)
            {
                if (player.GetGlobalData(ePlayerGlobalData.CustomItem) < info.m_aim_value)
                {
                    return false;
                }
            }
                //赛事浴帽总次数
            else if (type == (int)AchieveType.FinishCustom)
            {
                if (player.GetGlobalData(ePlayerGlobalData.FinishCustom) < info.m_aim_value)
                {
                    return false;
                }
            }
            // Reached when the matching branch found no shortfall, and also for any m_type that
            // none of the branches names.
            return true;
        }

        /// <summary>
        /// Returns the raw statistic that isReach compares, for use as a progress figure. It
        /// returns 0 when the id is not in the table or the type has no branch.
        /// </summary>
        public int GetData(int achieveId , BasePlayer player)
        {
            int retData = 0;

            Achieve_TableItem info = TableBaseMgr.singleton._Achieve_Table.GetItemByID(achieveId);
            if (info == null)
            {
                return retData;
            }

            int type = info.m_type;
            //元宝
            if (type == (int)AchieveType.Rmb)
            {
                retData = player.GetGlobalData(ePlayerGlobalData.Rmb);
            }
            // 星币
            else if (type == (int)AchieveType.FaceU)
            {
                retData = player.GetGlobalData(ePlayerGlobalData.FaceU);
            }
            //赠送过
            else if (type == (int)AchieveType.GiveGift)
            {
                retData = player.GetGlobalData(ePlayerGlobalData.GiveGift);
            }
            //魅力值
            else if (type == (int)AchieveType.MeiLi)
            {
                retData = player.GetMeiLi();
            }
            //魅力排名
            else if (type == (int)AchieveType.MeiLiRanking)
            {
                // Returned as the raw rank, so zero or below means not ranked and a smaller number
                // is better, unlike the count-style values.
                retData = player.GetGlobalData(ePlayerGlobalData.MeiLiRanking);
            }
            //在线时长
            else if (type == (int)AchieveType.FaceTime)
            {
                retData = player.GetGlobalData(ePlayerGlobalData.FaceTime);
            }
            //等级排名
            else if (type == (int)AchieveType.GradeRanking)
            {
                retData = player.GetGlobalData(ePlayerGlobalData.GradeRanking);
            }
            //长生天存活胜场
            else if (type == (int)AchieveType.SeerWin)
            {
                retData = player.GetBattleWin(PlayerType.Seer);
            }
                //杰特卡狼人胜场
            else if (type == (int)AchieveType.WolfWin)
            {
                retData = player.GetBattleWin(PlayerType.Wolf);
            }
                //贞德守卫士胜场
            else if (type == (int)AchieveType.GuardWin)
            {
                retData = player.GetBattleWin(PlayerType.Guard);
            }
                //邪术师胜场
            else if (type == (int)AchieveType.WitchWin)
            {
                retData = player.GetBattleWin(PlayerType.Witch);
            }
                //小能猎人胜场
            else if (type == (int)AchieveType.HunterWin)
            {
                retData = player.GetBattleWin(PlayerType.Hunter);
            }
                //沙里奥农夫胜场
            else if (type == (int)AchieveType.FarmerWin)
            {
                retData = player.GetBattleWin(PlayerType.Farmer);
            }
                //达到等级
            else if (type == (int)AchieveType.Level)
            {
                retData = player.baseInfo.level;
            }
                //好友个数
            else if (type == (int)AchieveType.Friend)
            {
                retData = player.GetGlobalData(ePlayerGlobalData.AddFriend);
            }
                //上帝模式次数
            else if (type == (int)AchieveType.GodPlay)
            {

                // Same Seer-through-Guard sum as isReach, so both report the same number.
                retData = 0;
                // 上帝次数压缩成参与人类阵营的次数
                for (PlayerType t = PlayerType.Seer; t <= PlayerType.Guard; t++)
                {
                    retData += player.GetBattleCount(t);
                }
            }
                //炮灰游戏次数
            else if (type == (int)AchieveType.FarmerPlay)
            {
                retData = player.GetBattleCount(PlayerType.Farmer);
            }
                //狼人游戏次数
            else if (type == (int)AchieveType.WolfPlay)
            {
                retData = player.GetBattleCount(PlayerType.Wolf);
            }
                //道具制作次数
            else if (type == (int)AchieveType.CustomItem)
            {
                retData = player.GetGlobalData(ePlayerGlobalData.CustomItem);
            }
                //赛事浴帽总次数
            else if (type == (int)AchieveType.FinishCustom)
            {
                retData = player.GetGlobalData(ePlayerGlobalData.FinishCustom);
            }
            return retData;
        }
    }
}
