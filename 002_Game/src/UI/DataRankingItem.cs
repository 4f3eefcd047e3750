/*
 * Shows one battle statistic as a label and a value, with a marker when the statistic is ranked,
 * and opens the small ranking view for that statistic on click.
 */
namespace Game.UI
{
    using Game;
    using UnityEngine.UI;

    public class DataRankingItem : UIItemWidget
    {
        public Text Name;
        public Text Data;
        public UnityEngine.GameObject Ranking;
        /// <summary>
        /// Table id of the statistic. It is -1 until SetData runs, and it is passed to the ranking
        /// view on click.
        /// </summary>
        private int type = -1;

        public void OnClick()
        {
            Singleton<UIMgr>.singleton.Open("RankingSamllUI", this.type);
        }

        public void SetData(BattleData_TableItem res, string data)
        {
            this.type = res.id;
            // The label comes from the client string table entry textid, with the value given as
            // its format argument.
            this.Name.text = Singleton<ClientString>.singleton.GetClientString(res.textid, new object[] { data });
            this.Data.text = data;
            // The marker shows only when the table's ranking field equals 1.
            if (res.ranking == 1)
            {
                this.Ranking.SetActive(true);
            }
            else
            {
                this.Ranking.SetActive(false);
            }
        }
    }
}
