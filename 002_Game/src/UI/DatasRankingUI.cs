/*
 * Shows the player's match statistics as a column of expandable cards, where each card can open a
 * ranked list of detailed stats. In CreateImp, the serialized all_data card comes first, followed
 * by one card instantiated per row of the player table. The battle-data dictionary is then
 * requested. When the reply arrives, Init fills each card's counts and rates through GetBattleData
 * and only then subscribes the card clicks. Because of that order, a card cannot be expanded
 * before mBattleDatas exists. OnBtnClick points the shared content/scroll fields at the clicked
 * card before ShowData rebuilds that card's rows.
 */
using UI;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Game.UI
{
    public class DatasRankingUI : View
    {
        /// <summary>
        /// OnBtnClick finds the clicked card by comparing its position in this list with the type
        /// the card reports. A card therefore expands only when its type equals its index here.
        /// </summary>
        private List<ZhiyeDatas> data_list = new List<ZhiyeDatas>();
        public ZhiyeDatas all_data;

        public Transform data_content;
        public ScrollRect data_scroll;

        /// <summary>
        /// These refer to the list and scroll view inside whichever card was expanded last. Both
        /// are null until the first expansion, and ShowData always works on them.
        /// </summary>
        private Transform content;
        private ScrollRect scroll;

        /// <summary>
        /// Maps a counter id to its value, exactly as the server returned it. It stays null until
        /// GetBattleDatas answers, and the lookups below read it without a null check.
        /// </summary>
        private Dictionary<int, int> mBattleDatas;

        private bool need_resize = false;

        protected override void CreateImp(object val)
        {
            // Added first so the all_data card sits at index 0, which Init fills with the player's
            // own avatar, level and overall totals.
            data_list.Add(all_data);
            foreach(var v in TableMgr.singleton._Player_Table.getEnumeratorT())
            {
                // Creates one card per player-table row. The card takes the row's head image, name
                // and id, and hides its level, which only the overall card shows.
                var obj = resources.AddGameInstanceAsSubObject("UI/Main/zhiyeshujuitem", data_content);
                // A failed instance or a missing component is skipped. Every card after it then
                // moves up one index in data_list, which shifts which counters Init assigns to it.
                if (obj == null) continue;

                var card = obj.GetComponent<ZhiyeDatas>();
                if (card == null) continue;

                resources.LoadImage(card.Icon, v.head, string.Empty);
                card.Level.gameObject.SetActive(false);
                card.Title.text = Singleton<ClientString>.singleton.GetClientString(v.nameid);
                card.type = v.id;
                data_list.Add(card);
            }
            // The callback continues only if the reply is a Dictionary<int, int>. With any other
            // reply, the cards keep empty texts and never get click handlers.
            Player.Me.SendR("GetBattleDatas").OnResult = (obj) => 
            {
                mBattleDatas = obj as Dictionary<int, int>;
                if (mBattleDatas == null) return;

                Init();
            };

        }

        /// <summary>
        /// Wires every card's click and fills texts by fixed list index: 0 is overall, and 1 to 6
        /// each use their own COUNT/WIN/WIN_RATE counter triple. Cards past index 6 become
        /// clickable but keep empty stats.
        /// </summary>
        private void Init()
        {
            for (int i = 0; i < data_list.Count; i++)
            {
                data_list[i].onClick += OnBtnClick;
                if (i == 0)
                {
                    Resource360StoreHelper.GetIconTexure(resources, data_list[i].Icon, Player.Me.baseInfo.icon_id, Player.Me.baseInfo.customIcon);

                    data_list[i].Level.text = "Lv." + Player.Me.baseInfo.level.ToString();

                    data_list[i].GameCount.text = GetBattleData(BattleDataType.Join_Game_All_Times);
                    data_list[i].WinCount.text = GetBattleData(BattleDataType.Join_Game_Win_Times);
                    data_list[i].WinRate.text = GetBattleData(BattleDataType.Join_Game_Win_Rate);
                }
                else if (i == 1)
                {
                    data_list[i].GameCount.text = GetBattleData(BattleDataType.Farmer_Game_Times);
                    data_list[i].WinCount.text = GetBattleData(BattleDataType.Farmer_Win_Times);
                    data_list[i].WinRate.text = GetBattleData(BattleDataType.Farmer_Win_Rate);
                }
                else if (i == 2)
                {
                    data_list[i].GameCount.text = GetBattleData(BattleDataType.Wolf_Game_Times);
                    data_list[i].WinCount.text = GetBattleData(BattleDataType.Wolf_Win_Times);
                    data_list[i].WinRate.text = GetBattleData(BattleDataType.Wolf_Win_Rate);
                }
                else if (i == 3)
                {
                    data_list[i].GameCount.text = GetBattleData(BattleDataType.Seer_Game_Times);
                    data_list[i].WinCount.text = GetBattleData(BattleDataType.Seer_Win_Times);
                    data_list[i].WinRate.text = GetBattleData(BattleDataType.Seer_Win_Rate);
                }
                else if (i == 4)
                {
                    data_list[i].GameCount.text = GetBattleData(BattleDataType.Witch_Game_Times);
                    data_list[i].WinCount.text = GetBattleData(BattleDataType.Witch_Win_Times);
                    data_list[i].WinRate.text = GetBattleData(BattleDataType.Witch_Win_Rate);
                }
                else if (i == 5)
                {
                    data_list[i].GameCount.text = GetBattleData(BattleDataType.Hunter_Game_Times);
                    data_list[i].WinCount.text = GetBattleData(BattleDataType.Hunter_Win_Times);
                    data_list[i].WinRate.text = GetBattleData(BattleDataType.Hunter_Win_Rate);
                }
                else if (i == 6)
                {
                    data_list[i].GameCount.text = GetBattleData(BattleDataType.Gruad_Game_Times);
                    data_list[i].WinCount.text = GetBattleData(BattleDataType.Gruad_Win_Times);
                    data_list[i].WinRate.text = GetBattleData(BattleDataType.Gruad_Win_Rate);
                }
            }
        }

        /// <summary>
        /// Rebuilds the expanded card's ranking rows for one card type, first deleting the rows
        /// already under content. The rows come from the battle-data table entry keyed by
        /// player_id.
        /// </summary>
        void ShowData(int player_id)
        {
            DataRankingItem[] items = content.GetComponentsInChildren<DataRankingItem>();
            for (int i = 0; i < items.Length; i++)
            {
                resources.DeleteInstance(items[i].gameObject, false);
                // Returns the card's list to the top. This only runs when there were old rows to
                // delete.
                scroll.verticalNormalizedPosition = 1;
            }

            Dictionary<int, BattleData_TableItem> datas;
            if (TableMgr.singleton._BattleData_Table.data_dic.TryGetValue(player_id, out datas) == false)
                return;

            // Walks keys 1 to Count, so rows are keyed from 1 without gaps. With a gap, the
            // missing key is skipped and a key above Count is never reached.
            for(int j = 1; j <= datas.Count; j++)
            {
                
                BattleData_TableItem v;
                if (datas.TryGetValue(j, out v) == false) continue;

                var obj = resources.AddGameInstanceAsSubObject("UI/Main/DataRankingItem", content);
                if (obj == null) continue;

                var row = obj.GetComponent<DataRankingItem>();
                if (row == null) continue;

                // The row id doubles as a BattleDataType, so each row shows its formatted counter
                // value.
                row.SetData(v, GetBattleData((BattleDataType)v.id));
            }
        }

        /// <summary>
        /// Turns one counter into display text. Rate types divide a pair of counter ids through
        /// GetBattleRate; for example, GOUJIN_WIN_RATE uses GOUJIN_WIN over GOUJIN_COUNT. Every
        /// other type prints its raw counter, or "0" when the counter is absent.
        /// </summary>
        string GetBattleData(BattleDataType type)
        {
            switch (type)
            {
                case BattleDataType.Join_Game_Win_Rate:
                    return GetBattleRate((int)BattleDataType.Join_Game_Win_Times, (int)BattleDataType.Join_Game_All_Times);
                case BattleDataType.Join_9_Game_Rate:
                    return GetBattleRate((int)BattleDataType.Win_9_Game_Times, (int)BattleDataType.Join_9_Game_Times);
                case BattleDataType.Join_12_Game_Rate:
                    return GetBattleRate((int)BattleDataType.Win_12_Game_Times, (int)BattleDataType.Join_12_Game_Times);
                case BattleDataType.GoodMan_Game_Win_Rate:
                    // This rate divides wins by the total minus a third counter, and a missing
                    // third counter counts as 0. For example, wins 3, total 10 and third 4 give 3
                    // / 6 × 100 = 50, shown as "50%".
                    int speaker_wins;
                    if (mBattleDatas.TryGetValue((int)BattleDataType.GoodMan_Game_Win_Times, out speaker_wins) == false)
                        return "0%";
                    int speaker_count;
                    if (mBattleDatas.TryGetValue((int)BattleDataType.Join_Game_All_Times, out speaker_count) == false)
                        return "0%";
                    int speaker_victory;

                    if (mBattleDatas.TryGetValue((int)BattleDataType.Wolf_Game_Times, out speaker_victory) == false)
                        speaker_victory = 0;
                    if (speaker_count == 0 || speaker_count - speaker_victory == 0)
                        return "0%";
                    else
                    {
                        float speaker_rate = (speaker_wins * 1f) / ((speaker_count - speaker_victory) * 1f) * 100;
                        // A whole-number rate prints without decimals, and any fraction prints one
                        // decimal. For example, 2 / 3 gives 66.67, shown as "66.7%".
                        if((speaker_rate - (int)speaker_rate) > 0)
                        {
                            return speaker_rate.ToString("f1") + "%";
                        }
                        else
                        {
                            return ((int)speaker_rate).ToString() + "%";
                        }
                        
                    }
                case BattleDataType.Wolf_Game_Win_Rate:
                    return GetBattleRate((int)BattleDataType.Wolf_Game_Win_Times, (int)BattleDataType.Wolf_Game_Times);
                case BattleDataType.Farmer_Win_Rate:
                    return GetBattleRate((int)BattleDataType.Farmer_Win_Times, (int)BattleDataType.Farmer_Game_Times);
                case BattleDataType.Farmer_Vote_Wolf_Rate:
                    int fate_wins;
                    if (mBattleDatas.TryGetValue(20, out fate_wins) == false)
                        return "0%";
                    int fate_count;
                    if (mBattleDatas.TryGetValue(19, out fate_count) == false)
                        return "0%";
                    int fate_victory;

                    if (mBattleDatas.TryGetValue(22, out fate_victory) == false)
                        fate_victory = 0;
                    if (fate_count == 0 || fate_count - fate_victory == 0)
                        return "0%";
                    else
                    {
                        // Same formula as the rate above, using a different triple of counters:
                        // wins over total minus the third counter.
                        float fate_rate = (fate_wins * 1f) / ((fate_count - fate_victory) * 1f) * 100;
                        if ((fate_rate - (int)fate_rate) > 0)
                        {
                            return fate_rate.ToString("f1") + "%";
                        }
                        else
                        {
                            return ((int)fate_rate).ToString() + "%";
                        }

                    }
                case BattleDataType.Farmer_Vote_Police_Rate:
                    return GetBattleRate((int)BattleDataType.Farmer_Vote_Police, (int)BattleDataType.Farmer_Vote_Police_All_Times);
                case BattleDataType.Wolf_Win_Rate:
                    return GetBattleRate((int)BattleDataType.Wolf_Win_Times, (int)BattleDataType.Wolf_Game_Times);
                case BattleDataType.Seer_Win_Rate:
                    return GetBattleRate((int)BattleDataType.Seer_Win_Times, (int)BattleDataType.Seer_Game_Times);
                case BattleDataType.Seer_Get_Police_Rate:
                    return GetBattleRate((int)BattleDataType.Seer_Get_Police, (int)BattleDataType.Seer_Game_Times);
                case BattleDataType.Seer_Check_Wolf_Rate:
                    return GetBattleRate((int)BattleDataType.Seer_Check_Wolf, (int)BattleDataType.Seer_Check_All);
                case BattleDataType.Witch_Win_Rate:
                    return GetBattleRate((int)BattleDataType.Witch_Win_Times, (int)BattleDataType.Witch_Game_Times);
                case BattleDataType.Witch_Drug_Wolf_Rate:
                    return GetBattleRate((int)BattleDataType.Witch_Drug_Wolf, (int)BattleDataType.Witch_Drug_All);
                case BattleDataType.Witch_Save_God_Rate:
                    return GetBattleRate((int)BattleDataType.Witch_Save_God, (int)BattleDataType.Witch_Save_All);
                case BattleDataType.Hunter_Win_Rate:
                    return GetBattleRate((int)BattleDataType.Hunter_Win_Times, (int)BattleDataType.Hunter_Game_Times);
                case BattleDataType.Hunter_Kill_Wolf_Rate:
                    return GetBattleRate((int)BattleDataType.Hunter_Kill_Wolf, (int)BattleDataType.Hunter_Kill_All);
                case BattleDataType.Gruad_Win_Rate:
                    return GetBattleRate((int)BattleDataType.Gruad_Win_Times, (int)BattleDataType.Gruad_Game_Times);
                case BattleDataType.Gruad_Defene_Save_Rate:
                    return GetBattleRate((int)BattleDataType.Gruad_Defene_Save, (int)BattleDataType.Gruad_Defene_All);

                // Non-rate counters print as plain integers.
                default:
                    int data;
                    if (mBattleDatas.TryGetValue((int)type, out data))
                        return data.ToString();
                    break;
            }

            return "0";

        }

        /// <summary>
        /// Computes win / count × 100 from two counter ids. It returns "0%" when either counter is
        /// missing or the count is 0. For example, 1 and 4 give "25%", and 1 and 3 give "33.3%".
        /// </summary>
        string GetBattleRate(int type1, int type2)
        {
            int win;
            if (mBattleDatas.TryGetValue(type1, out win) == false)
                return "0%";

            int count;
            if (mBattleDatas.TryGetValue(type2, out count) == false)
                return "0%";
            if (count == 0)
                return "0%";
            else
            {
                float v = (win * 1f) / (count * 1f) * 100;
                if(v - (int)v > 0)
                {
                    return v.ToString("f1") + "%";
                }
                else
                {
                    return ((int)v).ToString() + "%";
                }
                
            }
        }

        /// <summary>
        /// Works like an accordion. The clicked card toggles between collapsed (360 high) and
        /// expanded (915 high), and every other open card collapses. Switching a card's GameObject
        /// off and on after resizing makes the enclosing layout pick up the new height.
        /// </summary>
        public void OnBtnClick(int type)
        {
            for (int i = 0; i < data_list.Count; i++)
            {
                if (i == type)
                {
                    if (data_list[i].Ranking.activeSelf)
                    {
                        data_list[i].Ranking.SetActive(false);
                        data_list[i].rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 360);
                        data_list[i].gameObject.SetActive(false);
                        data_list[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        // The shared fields are switched before ShowData because ShowData clears
                        // and fills whatever they point to.
                        content = data_list[i].content;
                        scroll = data_list[i].scroll;

                        data_list[i].Ranking.SetActive(true);
                        data_list[i].rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 915);
                        ShowData(type);
                        data_list[i].gameObject.SetActive(false);
                        data_list[i].gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (data_list[i].Ranking.activeSelf)
                    {
                        data_list[i].Ranking.SetActive(false);
                        data_list[i].rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 360);
                        data_list[i].gameObject.SetActive(false);
                        data_list[i].gameObject.SetActive(true);
                    }


                    data_list[i].Ranking.SetActive(false);
                }
            }

            // After the last card is clicked, the outer list scrolls to the bottom after a short
            // delay, which lets the resized layout settle first.
            if(type == (data_list.Count -1))
            {
                need_resize = true;
                GameMain.singleton.invoker.Invoke(0.01f, () => {
                    data_scroll.verticalNormalizedPosition = 0;
                });
            }
        }

    }
}
