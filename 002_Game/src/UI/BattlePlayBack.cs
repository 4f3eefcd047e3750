/*
 * Builds a read-only replay of a finished match from the BattleRecords given to CreateImp. It
 * clears both panels and fills the header texts. It then spawns one playerItem per entry in
 * player_dic, or a single text summary when PlayersPanel is missing. Finally it walks data_list
 * and appends playBackItem log entries for each round. Round i yields a night entry, then a
 * police-election entry on the first round when the room has police enabled, then a day entry
 * numbered i+1. Texts come from the string table by numeric id, with "{0}" replaced by a seat
 * number or count; without a room for room_id, only the header is drawn.
 */
using System;
using System.Collections.Generic;
using Game;
using Game.Data;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class BattlePlayBack : View
    {
        /// <summary>
        /// Set only in CreateImp; a null value leads to a logged error and empty panels.
        /// </summary>
        public BattleRecords battleRecord;
        public Transform PlayersPanel;
        public GameObject playerItem;

        public Transform parentLogPanel;
        public GameObject playBackItem;

        public Text m_texJuName;
        public Text m_texWin;
        public Text m_texTime;
        public PlayerIcon m_headIcon;

        protected override void CreateImp(System.Object val)
        {
            // The cast uses as, so a value of another type becomes null and takes the error path.
            battleRecord = val as BattleRecords;
            RefreshView();
        }

        void Start()
        {

        }

        //Clear Playes' icons and logs
        void ClearParent(Transform parent)
        {
            // Copies the children into a list first and then destroys each one, so the Transform
            // enumeration finishes before any destruction begins.
            if (parent == null)
            {
                return;
            }
            List<Transform> delete_list = new List<Transform>();
            foreach (Transform child in parent)
            {
                delete_list.Add(child);
            }
            for (int i = 0; i < delete_list.Count; i++)
            {
                Destroy(delete_list[i].gameObject);
            }
        }

        private void RefreshView()
        {
            // Clearing happens before the null check, so a null record still leaves both panels
            // empty.
            ClearParent(PlayersPanel);
            ClearParent(parentLogPanel);

            if (battleRecord == null)
            {
                MyLog.LogError("战斗概况为空！");
                return;
            }
            //Refresh UI
            if (battleRecord.player_dic != null)
            {
                // The title uses the number of entries in player_dic, and the time uses a fixed
                // 24-hour pattern.
                m_texJuName.text = string.Format("{0}人专业局", battleRecord.player_dic.Count);
                m_texTime.text = battleRecord.date_time.ToString("yyyy-MM-dd HH:mm:ss");

                // Any win_group other than GoodMan shows the second text here, unknown values
                // included; the last round's log below tells GoodMan and Wolf apart explicitly.
                if (battleRecord.win_group == (int)PlayerGroup.GoodMan)
                {
                    m_texWin.text = "好人胜利";
                }
                else
                {
                    m_texWin.text = "狼人胜利";
                }
            }
            // The room's police setting decides whether election text appears. Without a room, the
            // method stops after the header, so no players or logs are drawn.
            ServerListSysData room = Player.Me.GetRoomById(battleRecord.room_id);
            if (room == null)
            {
                return;
            }
            if (PlayersPanel != null)
            {
                // Each key is the seat number shown on the item, and each value is that player's
                // record.
                if (battleRecord.player_dic != null)
                foreach (KeyValuePair<int, BattleRecordPlayer> pair in battleRecord.player_dic)
                {
                    GameObject player_go = null;

                    player_go = resources.CreatItemAtParent(playerItem, PlayersPanel);
                    player_go.SetActive(true);
                    PlayerIcon icon = player_go.GetComponent<PlayerIcon>();
                    icon.SetPlayerIcon(pair.Value);
                    // These FindChild paths depend on the playerItem prefab hierarchy; renaming a
                    // child object breaks the lookup.
                    Text num = player_go.transform.FindChild("shuzimianban/zuoweihao").GetComponent<Text>();
                    if (num != null)
                    {
                        num.text = pair.Key.ToString();
                    }
                    


                    RawImage head_img = player_go.transform.FindChild("Image/RawImage").GetComponent<RawImage>();
                    RawImage role_img = player_go.transform.FindChild("zhiyeIcon").GetComponent<RawImage>();

                    // The role image and short name come from the _Player_Table row for ply_id,
                    // indexed directly by that id.
                    resources.LoadImage(role_img, TableMgr.s_singleton._Player_Table[pair.Value.ply_id].icon, string.Empty);
                    Resource360StoreHelper.GetIconTexure(resources, head_img, pair.Value.icon_id, pair.Value.customIcon);

                    Text name_text = player_go.transform.FindChild("zhiyeIcon/Text").GetComponent<Text>();

                    name_text.text = ClientString.singleton.GetClientString(TableMgr.s_singleton._Player_Table[pair.Value.ply_id].simple_name);
                    // For the local player's own record, the header icon and its seat number are
                    // filled as well.
                    if (pair.Value.guid == Player.Me.guid)
                    {
                        m_headIcon.SetPlayerIcon(pair.Value);
                        Text num_my = m_headIcon.transform.FindChild("shuzimianban/zuoweihao").GetComponent<Text>();
                        if (num_my != null)
                        {
                            num_my.text = pair.Key.ToString();
                        }
                    }
                }
            }
            else
            {
                // Fallback when PlayersPanel is missing: builds one log entry listing each seat
                // label and role name, separated by two spaces. Players whose ply_id has no table
                // row are skipped.
                StringBuilder g_sb = new StringBuilder();
                foreach (KeyValuePair<int, BattleRecordPlayer> pair in battleRecord.player_dic)
                {
                    Player_TableItem ply_item = TableMgr.singleton._Player_Table.GetItemByID(pair.Value.ply_id);
                    if (ply_item == null)
                    {
                        continue;
                    }
                    g_sb.Append(ClientString.singleton.GetClientString(10052, pair.Key));
                    g_sb.Append(ClientString.singleton.GetClientString(ply_item.nameid));
                    g_sb.Append("  ");
                }

                GameObject g_go = resources.CreatItemAtParent(playBackItem, parentLogPanel);
                g_go.SetActive(true);

                Text g_t = g_go.transform.FindChild("Title").GetComponent<Text>();
                g_t.text = ClientString.singleton.GetClientString(11018);
                g_go.transform.FindChild("Des").GetComponent<Text>().text = g_sb.ToString();
            }

            // Each element of data_list is one round. The night entry is titled with i and the day
            // entry with i+1, and entries appear in creation order.
            for (int i = 0; i < battleRecord.data_list.Count; i++)
            {
                BattleData data = battleRecord.data_list[i];
                StringBuilder log_sb = new StringBuilder();

                // Night summary: a kill line, or a no-kill line when kill_number is 0. A save line
                // takes precedence over a drug line, so at most one of them appears. A guard line
                // follows when set, then a check line whose variant is chosen by is_good. For
                // example, kill_number 5 and save_number 5 give a kill line and a save line but no
                // drug line.
                if (data.kill_number > 0)
                {
                    log_sb.Append((TableMgr.s_singleton._String[11005].m_value).Replace("{0}", data.kill_number + string.Empty) + "\n");
                }
                else
                {
                    log_sb.Append(TableMgr.s_singleton._String[11006].m_value + "\n");
                }
                if (data.save_number > 0)
                {
                    log_sb.Append((TableMgr.s_singleton._String[11007].m_value).Replace("{0}", data.save_number + string.Empty) + "\n");
                }
                else if (data.drug_number > 0)
                {
                    log_sb.Append((TableMgr.s_singleton._String[11008].m_value).Replace("{0}", data.drug_number + string.Empty) + "\n");
                }
                if (data.guard_number > 0)
                {
                    log_sb.Append((TableMgr.s_singleton._String[11010].m_value).Replace("{0}", data.guard_number + string.Empty) + "\n");
                }
                if (data.check_number > 0)
                {
                    if (data.is_good)
                    {
                        log_sb.Append((TableMgr.s_singleton._String[11012].m_value).Replace("{0}", data.check_number + string.Empty) + "\n");
                    }
                    else
                    {
                        log_sb.Append((TableMgr.s_singleton._String[11013].m_value).Replace("{0}", data.check_number + string.Empty) + "\n");
                    }
                }
                GameObject work_info_go = resources.CreatItemAtParent(playBackItem, parentLogPanel);
                work_info_go.SetActive(true);

                Text work_title = work_info_go.transform.FindChild("Title").GetComponent<Text>();
                // On round 0 this title is overwritten below with a fixed string.
                work_title.text = (TableMgr.s_singleton._String[11004].m_value).Replace("{0}", i + string.Empty);
                work_info_go.transform.FindChild("Des").GetComponent<Text>().text = log_sb.ToString();
                work_info_go.transform.FindChild("DayIcon").gameObject.SetActive(false);
                work_info_go.transform.FindChild("NightIcon").gameObject.SetActive(true);


                // A fresh builder keeps the night text out of the following entries.
                log_sb = new StringBuilder();
                // Only on the first round is the police-election entry inserted, between the first
                // night and the first day, and only when room.police is 1.
                if (i == 0)
                {
                    work_title.text = TableMgr.s_singleton._String[11001].m_value;
                    if (room.police == 1)
                    {
                        if (data.apply_numbers.Count > 0)
                        {
                            string num = string.Empty;
                            // Joins the seat labels with "、"; for example, seats 2 and 7 become
                            // label(2)、label(7).
                            for (int m = 0; m < data.apply_numbers.Count; m++)
                            {
                                if (m > 0)
                                {
                                    num += "、";
                                }
                                num += ClientString.singleton.GetClientString(10052, data.apply_numbers[m]);
                            }

                            log_sb.Append(TableMgr.s_singleton._String[11015].m_value.Replace("{0}", num));
                            log_sb.Append("\n");
                        }
                        if (data.giveup_apply_numbers.Count > 0)
                        {
                            string num = string.Empty;
                            for (int m = 0; m < data.giveup_apply_numbers.Count; m++)
                            {
                                if (m > 0)
                                {
                                    num += "、";
                                }
                                num += ClientString.singleton.GetClientString(10052, data.giveup_apply_numbers[m]);
                            }
                            log_sb.Append(TableMgr.s_singleton._String[11017].m_value.Replace("{0}", num));
                            log_sb.Append("\n");
                        }
                        // A positive police_number names the elected seat; otherwise the no-police
                        // text is shown.
                        if (data.police_number > 0)
                        {
                            log_sb.Append((TableMgr.s_singleton._String[11019].m_value).Replace("{0}", data.police_number + string.Empty) + "\n");
                        }
                        else
                        {
                            log_sb.Append(TableMgr.s_singleton._String[11020].m_value + "\n");
                        }

                        GameObject police_go = resources.CreatItemAtParent(playBackItem, parentLogPanel);
                        police_go.SetActive(true);
                        police_go.transform.FindChild("Title").GetComponent<Text>().text = TableMgr.s_singleton._String[11002].m_value;
                        police_go.transform.FindChild("Des").GetComponent<Text>().text = log_sb.ToString();
                        police_go.transform.FindChild("DayIcon").gameObject.SetActive(true);
                        police_go.transform.FindChild("NightIcon").gameObject.SetActive(false);
                        // Reset so that the election text does not leak into the day entry.
                        log_sb = new StringBuilder();
                    }
                }

                // Lists the dead seats. The skill line is added only when the skill player is
                // among the dead and both skill numbers are positive.
                if (data.dead_numbers.Count > 0)
                {
                    string num = string.Empty;
                    for (int m = 0; m < data.dead_numbers.Count; m++)
                    {
                        if (m > 0)
                        {
                            num += "、";
                        }
                        num += ClientString.singleton.GetClientString(10052, data.dead_numbers[m]);
                    }
                    log_sb.Append(TableMgr.s_singleton._String[11021].m_value.Replace("{0}", num));
                    if (data.skill_player_number > 0 && data.skill_kill_number > 0 && data.dead_numbers.Contains(data.skill_player_number))
                    {
                        log_sb.Append(ClientString.singleton.GetClientString(11024, data.skill_player_number, data.skill_kill_number) + "\n");
                    }
                }
                else
                {
                    log_sb.Append(TableMgr.s_singleton._String[11022].m_value);
                }

                // Added after either death branch, because the death-list text itself ends without
                // a newline.
                log_sb.Append("\n");
                // A kill_self line takes the place of the exile lines. Otherwise an exiled seat is
                // shown, or a no-exile line on every round except the last. A skill line follows
                // when the exiled seat is the skill player.
                if (data.kill_self_number > 0)
                {
                    log_sb.Append(TableMgr.s_singleton._String[11030].m_value.Replace("{0}", data.kill_self_number + string.Empty) + "\n");
                }
                else
                {
                    if (data.out_number > 0)
                    {

                        log_sb.Append((TableMgr.s_singleton._String[11026].m_value).Replace("{0}", data.out_number + string.Empty) + "\n");
                    }
                    else if (i < battleRecord.data_list.Count - 1)    //最后一次白天不显示放逐
                    {
                        log_sb.Append(TableMgr.s_singleton._String[11027].m_value + "\n");
                    }
                    if (data.skill_player_number > 0 && data.skill_kill_number > 0 && data.out_number == data.skill_player_number)
                    {
                        log_sb.Append(ClientString.singleton.GetClientString(11024, data.skill_player_number, data.skill_kill_number) + "\n");
                    }
                }
                // A positive change_police_number names the seat that received the badge. The
                // ELET_GOODSIDE value gets its own message, and any other value adds nothing.
                if (room.police == 1)
                {
                    if (data.change_police_number > 0)
                    {
                        log_sb.Append((TableMgr.s_singleton._String[11028].m_value).Replace("{0}", data.change_police_number + string.Empty) + "\n");
                    }
                    else if (data.change_police_number == (int)ELEC_CHANGE_TYPE.ELET_GOODSIDE)    //平票，警徽流去向
                    {
                        log_sb.Append(ClientString.singleton.GetClientString(11029) + "\n");
                    }
                }
                // Only the last round appends a winner line; win_group values other than GoodMan
                // and Wolf add none.
                if (i >= battleRecord.data_list.Count - 1)  //最后
                {
                    if (battleRecord.win_group == (int)PlayerGroup.GoodMan)
                    {
                        log_sb.Append(ClientString.singleton.GetClientString(11032) + "\n");
                    }
                    else if (battleRecord.win_group == (int)PlayerGroup.Wolf)
                    {
                        log_sb.Append(ClientString.singleton.GetClientString(11031) + "\n");
                    }
                }
                // Created last, so each round reads night, then election on round 0, then day.
                GameObject info_go = resources.CreatItemAtParent(playBackItem, parentLogPanel);
                info_go.SetActive(true);
                info_go.transform.FindChild("Title").GetComponent<Text>().text = TableMgr.s_singleton._String[11003].m_value.Replace("{0}", (i + 1) + string.Empty);
                info_go.transform.FindChild("Des").GetComponent<Text>().text = log_sb.ToString();
                info_go.transform.FindChild("DayIcon").gameObject.SetActive(true);
                info_go.transform.FindChild("NightIcon").gameObject.SetActive(false);
            }
        }

        public void OnCloseClick()
        {
            UIMgr.singleton.Close(window);
        }

    }
}
