/*
 * Reports whether the local player has any achievement that is reached but not yet marked over. It
 * does this by scanning every row of the achievement table and checking each one through
 * AchievementMgr.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.UI;

namespace Game.UI
{
    public class AchievementModel:global::CSingleton<AchievementModel>
    {
        public bool IsHas()
        {
            Dictionary<int, int> dic = new Dictionary<int, int>();
            foreach (var item in TableMgr.singleton._Achieve_Table.getEnumeratorT())
            {
                if (!Singleton<AchievementMgr>.singleton.isOver(item.m_id, Player.Me))
                {
                    if (Singleton<AchievementMgr>.singleton.isReach(item.m_id, Player.Me))
                    {

                        // The dictionary only counts matches here. Add throws if the table repeats
                        // an m_id among qualifying rows.
                        dic.Add(item.m_id, item.m_type);

                    }
                }
            }
            if (dic.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
