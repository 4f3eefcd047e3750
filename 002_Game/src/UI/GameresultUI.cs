/*
 * Builds the end-of-battle screen from GameresultModel. Start splits the players into group 1 and
 * group 2 and records which group the local player is in. It shows the banner for the winning side
 * and fills the two lists by cloning the m_objItem template. It then derives this battle's win
 * rate and streak from the stored counters and writes them to the labels. The I-see button closes
 * the view by name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Game.UI
{
    public class GameresultUI : View
    {
        public Text m_texLianWin;

        public Text m_texWinPre;

        public Image m_imaGoodManWin;
        public Image m_imaWolfWin;
        public Text m_texLosr;

        public GameObject m_objWinList;
        public GameObject m_objLoseList;
        public GameObject m_objItem;

        public Button m_btnISee;

        /// <summary>
        /// Copied from GameresultModel in Start. It decides which banner is shown and which parent
        /// each group is placed under.
        /// </summary>
        EVictory victoryType;
           void Start()
        {
            // Marks the guide as continuing and sets the FirstBattle key once, so the guide can
            // tell that a first battle has finished.
            GuideModel.Instance.Start = 1;//继续引导1
            if (!GuideModel.Instance.IsExit("FirstBattle"))
            {
                GuideModel.Instance.SetKey("FirstBattle");
            }

            m_btnISee.onClick.AddListener(IseeOnClick);

            //显示双方玩家信息
            List<BattlePlayerInfo> m_playWinList = new List<BattlePlayerInfo>();
            List<BattlePlayerInfo> m_playLoseList = new List<BattlePlayerInfo>();


            // Defaults to group 1 if no entry's guid matches the local player.
            int myGroup = 1;

            // Players in groups other than 1 or 2 are not listed, but they can still set myGroup.
            foreach (KeyValuePair<int, BattlePlayerInfo> _kvp in GameresultModel.Instance.mPlayerDic)
            {
                int _group = GameresultModel.Instance.IsGoodPeople(_kvp.Value);

                if (_group == 1)
                {
                    m_playWinList.Add(_kvp.Value);
                }
                else if (_group == 2)
                {
                    m_playLoseList.Add(_kvp.Value);
                }

                if (_kvp.Value.info.guid == Player.Me.guid)
                {
                    myGroup = _group;
                }
            }

            victoryType = GameresultModel.Instance.victoryType;

            if (victoryType == EVictory.GoodManVictory)
            {
                m_imaGoodManWin.gameObject.SetActive(true);
                m_imaWolfWin.gameObject.SetActive(false);
                m_texLosr.text = Singleton<ClientString>.singleton.GetClientString(60011);

                // When the good side wins, group 1 goes under the win parent and group 2 under the
                // lose parent. The else branch swaps the parents, so the winning group always
                // appears in the win list.
                CreateList(m_playWinList, m_objWinList.transform, 1);
                CreateList(m_playLoseList, m_objLoseList.transform, 2);
            }
            else
            {
                m_imaGoodManWin.gameObject.SetActive(false);
                m_imaWolfWin.gameObject.SetActive(true);
                m_texLosr.text = Singleton<ClientString>.singleton.GetClientString(60009);


                CreateList(m_playWinList, m_objLoseList.transform, 1);
                CreateList(m_playLoseList, m_objWinList.transform, 2);

            }
            // The template is hidden only after both lists are cloned. Each clone is activated
            // explicitly in CreateList, so the clones do not depend on the template's state.
            m_objItem.SetActive(false);





            // Counters from m_dic: key 12 is the streak, key 1 is the win count and key 0 is the
            // battle total. TryGetValue leaves 0 when a key is missing, which is why the if bodies
            // are empty.
            int lain = 0;
            if (GameresultModel.Instance.m_dic.TryGetValue(12, out lain))
            {
            }

            int curWin = 0;
            if (GameresultModel.Instance.m_dic.TryGetValue(1, out curWin))
            {
            }

            int allBattle = 0;
            if (GameresultModel.Instance.m_dic.TryGetValue(0, out allBattle))
            {
            }

            // The stored totals do not yet include this battle, so it is added here, and the win
            // and streak are added below.
            allBattle++;

            // The local player's group minus one is compared with the integer value of the victory
            // enum. A match counts as a win and extends the streak; otherwise the streak resets to
            // 0.
            if (myGroup - 1 == (int)victoryType)
            {
                curWin++;
                lain++;
            }
            else
            {
                lain = 0;
            }
            float pre = 0;
            if (curWin != 0)
            {
                // Truncates the percentage to two decimals. Example: 3 wins in 7 battles gives
                // 42.857…, x = 4285, and the label shows 42.85%. With no wins the rate stays 0.
                pre = curWin / (float)allBattle * 100;
                int x = (int)(pre * 100);
                pre = x / 100f;
            }

            m_texWinPre.text = Singleton<ClientString>.singleton.GetClientString(30035, pre + "%");
            m_texLianWin.text = string.Format("连胜{0}场", lain);
        }

        /// <summary>
        /// Each clone is attached to parent and then gets local position zero and scale one. This
        /// resets any offset that SetParent keeps from world space. The clone receives the caller's
        /// group number, not the table value.
        /// </summary>
        void CreateList(List<BattlePlayerInfo> list, Transform parent, int group)
        {
            for (int i = 0; i < list.Count; i++)
            {
                GameObject _obj = Instantiate(m_objItem);
                _obj.transform.SetParent(parent);
                _obj.transform.localPosition = Vector3.zero;
                _obj.transform.localScale = Vector3.one;
                GameresultItemUI _data = _obj.transform.GetComponent<GameresultItemUI>();
                GameresultItemData _itemGata = new GameresultItemData();
                _itemGata.pos = list[i].pos;
                _itemGata.group = group;
                _itemGata.info = list[i].info;
                _itemGata.roldId = list[i].ply_id;
                _data.SetData(_itemGata);

                // Dead players are listed with a greyed icon.
                if (list[i].dead)
                {
                    _data.playerIcon.SetGray();
                }
                _obj.SetActive(true);


            }
        }

        void IseeOnClick()
        {
            Singleton<UIMgr>.singleton.Close("GameresultUI");
        }

    }

}
