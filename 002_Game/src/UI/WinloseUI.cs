/*
 * Battle result screen. A boxed bool picks the win or the lose panel, and a win also shows level
 * progress from the role level table. ShowWinInfo adds one to the current experience and compares
 * it with the current level's victory threshold. It then shows either the next level reached, with
 * a new title if the level name changes, or how many more are needed. ShowNoExp hides the progress
 * texts and the golden object and shows the no-experience marker.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class WinloseUI : View
    {
        public GameObject win;
        public GameObject lose;
        public Text uplv;
        public Text level;
        public Text title;
        public GameObject golden;
        public GameObject back;
        public GameObject no_exp;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        protected override void CreateImp(object val)
        {
            // val must be a boxed bool.
            if ((bool)val)
            {
                win.SetActive(true);
                lose.SetActive(false);
                ShowWinInfo();
            }
            else
            {
                win.SetActive(false);
                lose.SetActive(true);
            }
        }

        private void ShowWinInfo()
        {
            var level_res = TableMgr.singleton._Rolelevel_Table.GetItemByID(Player.Me.baseInfo.level);
            if (level_res == null)
            {
                return;
            }
            var next_level = TableMgr.singleton._Rolelevel_Table.GetItemByID(Player.Me.baseInfo.level + 1);
            // Stops if there is no row for the next level, so at the top level no progress text
            // appears.
            if (next_level == null)
            {
                return;
            }
            // The plus one counts this win. With victory 10, exp 9 becomes 10 and shows the
            // level-up text; exp 5 becomes 6 and shows string 30032 with 4 remaining.
            int exp = Player.Me.baseInfo.exp + 1;
            if (exp >= level_res.victory)
            {
                level.text = Singleton<ClientString>.singleton.GetClientString(30033, next_level.id);
                level.gameObject.SetActive(true);
                if (level_res.nameid != next_level.nameid)
                {
                    title.text = Singleton<ClientString>.singleton.GetClientString(30034, next_level.nameid);
                    // The title text's parent holds the title panel, and that parent is what gets
                    // shown.
                    title.transform.parent.gameObject.SetActive(true);
                }
            }
            else
            {
                uplv.text = Singleton<ClientString>.singleton.GetClientString(30032, level_res.victory - exp, next_level.id);
                uplv.gameObject.SetActive(true);
            }
        }

        public void ShowNoExp()
        {
            no_exp.SetActive(true);
            golden.SetActive(false);
            uplv.gameObject.SetActive(false);
            title.transform.parent.gameObject.SetActive(false);
            level.gameObject.SetActive(false);
        }
    }
}
