/*
 * Room size button that unlocks at a required player level.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class RoomBtnItem : UIItemWidget
    {

        [SerializeField]
        private Button btn;
        [SerializeField]
        private GameObject tipObj;
        [SerializeField]
        private Text tipTxt;

        public void SetShow(int level)
        {
            this.tipTxt.text = ClientString.singleton.GetClientString(60104,level);
            // With a requirement of level 10, a level 9 player sees the tip and a disabled button;
            // level 10 enables it.
            this.tipObj.SetActive(Player.Me.data.baseInfo.level < level);
            this.btn.interactable = Player.Me.data.baseInfo.level >= level;
        }
    }
}
