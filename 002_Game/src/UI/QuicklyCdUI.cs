/*
 * Counts down the quick-buy cooldown: CreateImp takes the remaining whole seconds from the
 * player's cooldown end minus the current second, and Update takes one off per elapsed second and
 * closes the view at zero.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Data;

namespace Game.UI
{
    //快速购买物品冷却ui，
    //ui一旦显示，就开始冷却时间，过了冷却时间就自动关闭，
    //但是在冷却时间内不能关闭
    public class QuicklyCdUI : View
    {
        public Text CDTime;

        int cd_time;
        float pass_time = 0;

        protected override void CreateImp(object val)
        {
            // E.g. quicklyCDTime 105 and second 100 gives 5 and "5s"; zero or less closes the view
            // on the first Update.
            cd_time = Player.Me.quicklyCDTime - TimeMgr.singleton.second;
            CDTime.text = cd_time.ToString() + "s";
        }

        void Update()
        {
            if (cd_time > 0)
            {
                pass_time += Time.deltaTime;
                if (pass_time >= 1)
                {
                    // Subtracting 1 instead of zeroing keeps the leftover fraction, so frame times
                    // don't drift the count.
                    pass_time -= 1;
                    cd_time -= 1;
                    CDTime.text = cd_time.ToString() + "s";
                }
            }
            else
            {
                Close();
            }

        }
    }
}
