/*
 * Represents one leaderboard row. SetData writes the name, rank, stats text, a medal for the top
 * three, the VIP badge state and the avatar. A click raises onClick, which lets the parent list
 * clear all highlights, then marks this row selected and asks the world server for the player's
 * info.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace Game.UI
{
    public class RankingWinsItem : UIItemWidget
    {
        public Text Name;
        public Text Ranking;
        public Text Datas;
        
        public Text Level;
        public RawImage Icon;
        public GameObject Select;
        public CommonPlayerIcon playerIcon;
        public DisableImage m_imaVip;

        public GameObject SplitLine;

        private PlayerRanking rank_data = null;

        public event Action onClick;


        public void SetData(RankingType type, PlayerRanking data)
        {
            // Kept so the click handlers can reach the player guid. While it is null, clicks do
            // nothing.
            rank_data = data;

            Name.text = StringHelper.ComputNameAndCook(data.info.name);
            // A rank of zero or below shows a fixed client string instead of a number.
            if (data.ranking <= 0)
                Ranking.text = Singleton<ClientString>.singleton.GetClientString(30038);
            else
                Ranking.text = data.ranking.ToString();
            
            Level.text = "lv." + data.info.level.ToString();

            // Ranking types up to RT_WINS show the win count plus the rate to one decimal on two
            // lines. Later types show only the win count.
            if(type <= RankingType.Ranking_Week_Wolf_Win)
                Datas.text = Singleton<ClientString>.singleton.GetClientString(30036, data.wins) + "\n" + Singleton<ClientString>.singleton.GetClientString(30035, data.rate.ToString("f1") + "%");
            else
                Datas.text = Singleton<ClientString>.singleton.GetClientString(30046, data.wins);

            // Only rows with an Icon show medals. Ranks 1 to 3 load the matching medal and hide
            // the rank number. Any other rank hides the icon and shows the number.
            if (Icon != null)
            {
                Ranking.gameObject.SetActive(false);
                Icon.gameObject.SetActive(true);
                if(data.ranking == 1)
                {
                    resources.LoadImage(Icon, "Image/NormalIcon/uiimg_icon_ranking_1", string.Empty);
                }
                else if(data.ranking == 2)
                {
                    resources.LoadImage(Icon, "Image/NormalIcon/uiimg_icon_ranking_2", string.Empty);
                }
                else if (data.ranking == 3)
                {
                    resources.LoadImage(Icon, "Image/NormalIcon/uiimg_icon_ranking_3", string.Empty);
                }
                else
                {
                    Ranking.gameObject.SetActive(true);
                    Icon.gameObject.SetActive(false);
                }

            }

            if (m_imaVip != null)
            {
                // The badge is in colour while the current server second is at or before
                // vip_ent_time, and grey afterwards.
                if (TimeMgr.singleton.second <= rank_data.info.vip_ent_time)
                {
                    m_imaVip.SetGray(false);
                }
                else
                {
                    m_imaVip.SetGray(true);
                }
            }

            if (playerIcon != null)
            {
                playerIcon.SetPlayerIcon(rank_data.info);
            }
        }

        /// <summary>
        /// 隐藏分割线
        /// </summary>
        public void HideSplitLine()
        {
            if (SplitLine)
            {
                SplitLine.SetActive(false);
            }
        }

        void Start()
        {
        }


        /// <summary>
        /// onClick runs first so the parent can clear every Select flag, including this row's,
        /// before this row re-marks itself. In the reverse order, no row would stay highlighted.
        /// </summary>
        public void OnClick()
        {
            if (rank_data == null)
                return;

            if(onClick != null)
            {
                onClick();
            }
            Select.SetActive(true);
            Player.Me.SendToWorld("GetChatPlayerInfo", rank_data.info.guid);


        }

        /// <summary>
        /// Behaves exactly like OnClick, for rows wired to this handler instead.
        /// </summary>
        public void OnRankWinsItemClick()
        {
            if (rank_data == null)
                return;

            if (onClick != null)
            {
                onClick();
            }
            Select.SetActive(true);
            Player.Me.SendToWorld("GetChatPlayerInfo", rank_data.info.guid);
        }

    }
}
