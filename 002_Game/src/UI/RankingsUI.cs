/*
 * Runs the leaderboard window, with three room-size tabs. ClickTypeBtn maps a tab id to a category
 * index. OnBtnListClick shows that category's sub-button group and picks its default ranking type.
 * OnSmallBtnClick requests that type and highlights its sub-button. The replies rebuild the list
 * and the player's own row.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using Network;
using UI;
using UnityEngine;

namespace Game.UI
{
    public class RankingsUI : View
    {
        public Transform content;
        public RankingWinsItem my_ranking;
        public GameObject no_ranking;
        public ScrollRect scroll;
        private List<PlayerRanking> mRankingDatas;
        /// <summary>
        /// The callbacks read this field when the replies arrive, so it always holds the most
        /// recently requested type. A late reply to an earlier request of another type is
        /// ignored.
        /// </summary>
        private RankingType rank_type;

        public List<GameObject> btn_list = new List<GameObject>();

        public ButtonItem sixBtnItem;
        public ButtonItem nineBtnItem;
        public ButtonItem twelveBtnItem;

        /// <summary>
        /// Tab ids are the keys of btnDic. They differ from the RankingBigType indices that
        /// ClickTypeBtn converts them into.
        /// </summary>
        private const int SIX_ID = 1;
        private const int NINE_ID = 2;
        private const int TWELVE_ID = 3;
        private Dictionary<int, ButtonItem> btnDic = new Dictionary<int, ButtonItem>();

        /// <summary>
        /// 大分类按钮
        /// </summary>
        public List<SelectImage> big_btn_list = new List<SelectImage>();

        /// <summary>
        /// 小分类按钮
        /// </summary>
        public List<SelectImage> small_btn_list = new List<SelectImage>();

        /// <summary>
        /// Holds the rows built by ShowRanking, so OnItemSelect can clear every highlight.
        /// </summary>
        List<RankingWinsItem> mRankingWinsItems = new List<RankingWinsItem>();

        protected override void CreateImp(object val)
        {
            // Dictionary.Add throws on a duplicate key, so CreateImp must run only once per
            // instance.
            btnDic.Add(SIX_ID, sixBtnItem);
            btnDic.Add(NINE_ID, nineBtnItem);
            btnDic.Add(TWELVE_ID, twelveBtnItem);

            // Opens on the six-player tab by default.
            ClickTypeBtn(SIX_ID);
        }

        void GetRankingData(RankingType type)
        {
            rank_type = type;
            Player.Me.SendR("AskRinking", (int)type).OnResult = (obj) =>
            {
                if (type != rank_type) return;
                mRankingDatas = obj as List<PlayerRanking>;
                if (mRankingDatas == null) return;

                ShowRanking();
            };

            // The player's own entry goes into my_ranking with its split line hidden.
            Player.Me.SendR("GetPlayerRanking", type).OnResult = (obj) =>
            {
                if (type != rank_type) return;
                PlayerRanking data = obj as PlayerRanking;
                if (data == null) return;

                my_ranking.SetData(rank_type, data);
                my_ranking.HideSplitLine();
            };
        }

        /// <summary>
        /// Empties the tracked-row list and deletes every row under content, returning the scroll
        /// view to the top when there were rows.
        /// </summary>
        void ClearContent()
        {
            mRankingWinsItems.Clear();

            RankingWinsItem[] items = content.GetComponentsInChildren<RankingWinsItem>();
            for (int i = 0; i < items.Length; i++)
            {
                resources.DeleteInstance(items[i].gameObject, false);
                scroll.verticalNormalizedPosition = 1;
            }
        }

        void ShowRanking()
        {
            // Cleared before filling, so each reply replaces the previous rows instead of adding
            // to them.
            ClearContent();

            foreach (var v in mRankingDatas)
            {
                var obj = resources.AddGameInstanceAsSubObject("UI/Main/RankingsItem", content);
                if (obj == null) continue;

                var temp = obj.GetComponent<RankingWinsItem>();
                if (temp == null) continue;

                temp.SetData(rank_type, v);
                // Each row reports clicks here so all highlights can be cleared before the clicked
                // row marks itself.
                temp.onClick += OnItemSelect;

                mRankingWinsItems.Add(temp);

            }
        }

        private void OnItemSelect()
        {
            foreach (var v in mRankingWinsItems)
            {
                v.Select.SetActive(false);
            }
        }

        public void OnBtnListClick(int type)
        {
            // Walks only as far as the shorter of the two lists, showing the sub-button group at
            // index type and hiding the rest.
            for (int i = 0; i < big_btn_list.Count && i < btn_list.Count; i++)
            {
                if (i == type)
                {
                    if (btn_list[i])
                    {
                        btn_list[i].SetActive(true);
                    }
                }
                else
                {
                    if (btn_list[i])
                    {
                        btn_list[i].SetActive(false);
                    }
                }
            }

            switch (type)
            {
                case (int)RankingBigType.SIX: // 新手六人场
                    {
                        OnSmallBtnClick((int)RankingType.Ranking_Six_Win);
                        break;
                    }
                case (int)RankingBigType.NINE: // 狼人场
                    {
                        OnSmallBtnClick((int)RankingType.Ranking_Nine_Win);
                        break;
                    }
                case (int)RankingBigType.TWELVE: // 十二人场
                    {
                        OnSmallBtnClick((int)RankingType.Ranking_Twelve_Win);
                        break;
                    }
                // Any other index, including the -1 ClickTypeBtn produces for an unknown tab id,
                // empties the list and shows the no_ranking placeholder.
                default:
                    ClearContent();
                    no_ranking.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Compares each button's list position with the RankingType value, so small_btn_list must
        /// be ordered by the enum values.
        /// </summary>
        public void OnSmallBtnClick(int type)
        {
            GetRankingData((RankingType)type);

            for (int i = 0; i < small_btn_list.Count; i++)
            {
                if (i == type)
                {
                    small_btn_list[i].SetSelect(true);
                }
                else
                {
                    small_btn_list[i].SetSelect(false);
                }
            }
        }

        /// <summary>
        /// Enables only the chosen tab's button, then routes the tab id to its category index.
        /// </summary>
        public void ClickTypeBtn(int type)
        {
            foreach(var v in btnDic)
            {
                v.Value.SetEnable(v.Key == type);
            }

            int index = -1;
            switch (type)
            {
                //新手六人场
                case SIX_ID:
                    index = (int)RankingBigType.SIX;
                    break;
                //九人狼人场
                case NINE_ID:
                    index = (int)RankingBigType.NINE;
                    break;
                //十二人场
                case TWELVE_ID:
                    index = (int)RankingBigType.TWELVE;
                    break;
            }
            OnBtnListClick(index);
        }

      

    }

    
}
