/*
 * Shows a compact leaderboard for one ranking type, passed in as the view's argument. Two
 * independent requests go out: one for the ranked list and one for the player's own entry. Each
 * reply is drawn when it arrives, so their order does not matter.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using Network;
using UI;
using UnityEngine;

namespace Game.UI
{
    public class RankingSamllUI : View
    {
        public Transform content;
        public RankingsSmallItem my_ranking;
        private List<PlayerRankData> mRankingDatas;

        protected override void CreateImp(object val)
        {
            // The argument must be a boxed int, because the unboxing cast throws for anything
            // else.
            int type = (int)val;

            Player.Me.SendR("AskBattleDataRinking", type).OnResult = (obj)=>{
                mRankingDatas = obj as List<PlayerRankData>;
                if (mRankingDatas == null) return;

                ShowDate();
            };

            Player.Me.SendR("GetPlayerRankData", type).OnResult = (obj) => {
                PlayerRankData data = obj as PlayerRankData;
                if (data == null) return;

                my_ranking.SetData(data);
            };
        }

        /// <summary>
        /// Appends one RankingsSmallItem per entry under content without clearing it first. A row
        /// whose instance or component fails to load is skipped.
        /// </summary>
        void ShowDate()
        {
            foreach (var v in mRankingDatas)
            {
                var obj = resources.AddGameInstanceAsSubObject("UI/Main/RankingsSmallItem", content);
                if (obj == null) continue;

                var temp = obj.GetComponent<RankingsSmallItem>();
                if (temp == null) continue;

                temp.SetData(v);
            }
        }

        public void OnBtnClick()
        {

        }
    }
}
