/*
 * Shows one compact leaderboard row: name, rank and score. A rank of zero or below shows a fixed
 * client string instead of the number.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class RankingsSmallItem : UIItemWidget
    {
        public Text Name;
        public Text Ranking;
        public Text Score;

        public void SetData(PlayerRankData data)
        {
            Name.text = StringHelper.ComputNameAndCook(data.name);
            if (data.ranking <= 0)
                Ranking.text = Singleton<ClientString>.singleton.GetClientString(30038);
            else
                Ranking.text = data.ranking.ToString();
            Score.text = data.score.ToString();
        }

        public void OnClick()
        {
            
        }
    }
}
