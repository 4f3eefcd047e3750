/*
 * Remaining free-draw cooldown in seconds, by the same formula as ChoujiangUI; IsCanChou is true
 * at zero or less, e.g. a 3600 cooldown with 3600 elapsed gives 0.
 */
using UnityEngine;
using Game.UI;

namespace Game.UI
{
    public class ChoujiangModel :CSingleton<ChoujiangModel>
    {

        public float GetTime()
        {
             return TableMgr.singleton.values.free_draw_cd_time - (TimeMgr.singleton.secondL - Player.Me.data.mLastFreeDrawTime);
        }
        public bool IsCanChou()
        {
            if(GetTime() > 0)
            {
                return false;
            }
            return true;
        }
    }
}
