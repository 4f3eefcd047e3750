/*
 * Floating notice for a gift or face sent to a player. It starts at a count of one and is
 * identified by gift id and player guid. AddGiftNum raises the count and restarts the send
 * animation. Update removes the object once the icon's alpha reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Data;

namespace Game.UI
{
    public class GiftPopUI : UIItemWidget
    {
        public Text Num;
        public RawImage Icon;
        public Animator AnimUI;

        private PlayerInfo ply_info;
        /// <summary>
        /// Stays -1 until one of the setters runs.
        /// </summary>
        private int gift_id = -1;
        private int gift_num = 1;

        public void SetGiftData(PlayerInfo info , int _gift_id)
        {
             ply_info = info;
            gift_id = _gift_id;

            Gift_TableItem gift = TableMgr.singleton.gift_table.GetItemByID(gift_id);
            if (gift == null)
            {
                return;
            }

            // The count is not reset here, so rebinding keeps the current total.
            Num.text = "X" + gift_num;
            resources.LoadImage(Icon, gift.path, string.Empty);
        }


        public void SetMengYanData(PlayerInfo info , int _gift_id)
        {
            ply_info = info;
            gift_id = _gift_id;
            FaceUConfig face = TableMgr.singleton._FaceU_Config.GetItemByID(gift_id);
            if (face == null)
            {
                return;
            }

            Num.text = "X" + gift_num;
            resources.LoadImage(Icon, face.icon, string.Empty);
        }

        public int GetGiftId()
        {
            return gift_id;
        }

        public System.Guid GetPlyGuid()
        {
            // Needs a setter to have run first, since ply_info is only assigned there.
            return ply_info.guid;
        }

        public void AddGiftNum()
        {
            gift_num += 1;
            Num.text = "X" + gift_num;
            // Restarts the animation on layer 0 at normalized time 0, so repeated gifts replay it
            // from the beginning.
            AnimUI.Play("liwusongchudonghua", 0, 0f);
        }

        private void Update()
        {
            //自动删除自己
            if (Icon.color.a <= 0)
            {
                // The animation is expected to fade the icon. When alpha reaches 0 or below, the
                // notice deletes its own instance.
                resources.DeleteInstance(gameObject, false);
            }
        }
    }
}
