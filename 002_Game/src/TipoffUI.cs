using System.Collections.Generic;

using UnityEngine;

using DG.Tweening;

using Game;
using Game.Battles;
using Game.Data;
using Game.Battles.Scenes;
using Game.UI;
using static Game.MyLog;


namespace Game
{
    /// <summary>
    /// Dialog for reporting a player during a battle. The creation value supplies a PlayerInfo, and
    /// setPlayerIndex records the position index. onReasonClick highlights one reason.
    /// onCommitTipoff sends the position and reason through the scene player's SendR request, then
    /// closes.
    /// </summary>
    public class TipoffUI : Game.UI.View
    {
        [SerializeField]
        private List<GameObject> ReasonArray;

        [SerializeField]
        private List<GameObject> ChosenShadowList;

        [SerializeField]
        private List<GameObject> ChosenButtonList;

        /// <summary>
        /// -1 means unset. CreateImp resets the first two, while nCurSelect is set by
        /// onReasonClick.
        /// </summary>
        int nBeTipoffReason = -1;
        int nPosindex = -1;
        int nCurSelect = -1;
        Game.Data.PlayerInfo player_info;

        protected override void CreateImp(object val)
        {
            nPosindex = -1;
            nBeTipoffReason = -1;

            player_info = val as Game.Data.PlayerInfo;
            // Preselects reason 0 on open so a reason is chosen before commit, provided
            // ChosenShadowList is not empty.
            onReasonClick(0);
        }

        public void setPlayerIndex(int nIndex)
        {
            nPosindex = nIndex;
        }

        public void onCommitTipoff()
        {
            // Stops once the player's complaint count reaches the table limit, showing client
            // string 60107 as a tip.
            if (Player.Me.data.baseInfo.complain >= TableBaseMgr.singleton.values.complain_times)
            {
                TipMgr.singleton.ShowItem(ClientString.singleton.GetClientString(60107));
                return;
            }
            // Returns without closing when the battle has not started, so the dialog stays open.
            if (!SceneMgr.singleton.curScene.battleStart)
            {
                return;
            }
            // Only positions above 0 are sent. Index 0 and the unset -1 skip the request but still
            // close the dialog.
            if (nPosindex > 0 && SceneMgr.singleton.curScene != null)
            {
                // The reply is only logged as an int. The dialog closes right away without waiting
                // for it.
                SceneMgr.singleton.curScene.player.SendR("TipoffVictim", nPosindex, nCurSelect).OnResult += (ret) =>
                {
                    int nErrcode = (int)ret;
                    Log.Invoke("samtest ret is {0} ", nErrcode);
                };
            }
            Close();
        }

        public void onReasonClick(int index)
        {
            // Loops over ChosenShadowList's count, so ReasonArray and ChosenButtonList need at
            // least as many entries. An index outside the range hides every row and leaves
            // nCurSelect unchanged.
            for (int i = 0; i < ChosenShadowList.Count; i++)
            {
                if (i == index)
                {
                    nCurSelect = index;
                    ReasonArray[i].SetActive(true);
                    ChosenButtonList[i].SetActive(true);
                    ChosenShadowList[i].SetActive(true);
                }
                else
                {
                    ReasonArray[i].SetActive(false);
                    ChosenButtonList[i].SetActive(false);
                    ChosenShadowList[i].SetActive(false);
                }
            }
            Log.Invoke("samtexst onReasonClick i is {0}", index);
        }

    }
}
