/*
 * Shows a player's avatar and frame and, when clicked, asks the world for that player's chat info.
 * SetPlayerIcon stores the PlayerInfo that OnClick later reads, so a click before any accepted
 * SetPlayerIcon sends nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Game.Data;

namespace Game.UI
{
    public class CommonPlayerIcon : UIItemWidget
    {
        public RawImage Icon;
        public Image Frame;
        [IgnoreCheck]
        public DisableImage disableImage;
        PlayerInfo player_info;



        private void Start()
        {
        }

        public void SetPlayerIcon(PlayerInfo info)
        {
            // A null info keeps the previous player_info and images.
            if (info == null)
            {
                return;
            }

            player_info = info;
            Resource360StoreHelper.GetIconTexure(resources, Icon, info.icon_id, info.customIcon);

            if (Frame != null)
            {

                // The frame is looked up by frame_id in the avatar table; an unknown id leaves the
                // frame image unchanged.
                Avatar_TableItem item = TableMgr.singleton._Avatar_Table.GetItemByID(info.frame_id);
                if (item != null)
                {
                    resources.LoadImage(Frame, item.path, string.Empty);
                }
            }
        }

        public void SetGray()
        {
            if (disableImage)
            {
                disableImage.SetGray(true);
            }
        }

        public void OnClick()
        {
            if (player_info != null)
            {
                // A player with an empty guid sends no request.
                if (player_info.guid != Guid.Empty)
                    Player.Me.SendToWorld("GetChatPlayerInfo", player_info.guid);
            }
        }
    }
}
