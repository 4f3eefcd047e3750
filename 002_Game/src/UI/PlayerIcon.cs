/*
 * Shows a player's portrait with an optional name, frame, owner marker and ready marker, and turns
 * a click into one of three actions. A click goes to onClickItem if it is set, otherwise to the
 * onClick event, otherwise to a world-server request for chat info about the player last given
 * through the BattleRecordPlayer overload. Table portraits load by id through the widget's
 * resource manager. Player portraits load through the store helper, which also receives the
 * player's custom icon path.
 */
namespace Game.UI
{
    using Game;
    using Game.Commands;
    using Game.Data;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class PlayerIcon : UIItemWidget
    {
        [IgnoreCheck]
        public RawImage Frame;
        [IgnoreCheck]
        public Text Name;
        [IgnoreCheck]
        public GameObject Owner;
        /// <summary>
        /// Handed back to onClickItem on click; nothing in this class assigns it.
        /// </summary>
        public headIcon _headIcon;
        /// <summary>
        /// Set only by SetPlayerIcon(BattleRecordPlayer); the last fallback of OnClick reads its
        /// guid.
        /// </summary>
        private BattleRecordPlayer player_info;
        public Action<PlayerIcon, headIcon> onClickItem;
        public RawImage Icon;
        public GameObject Ready;

        public event Action onClick;

        public void ClearIcon()
        {
            // Unity's object truth test is false for an unassigned or destroyed reference, so
            // optional parts such as Name may be missing from a prefab.
            if (this.Name)
            {
                this.Name.text = string.Empty;
            }
            // Loads the fixed empty portrait image in place of any earlier one.
            base.resources.LoadImage(this.Icon, "Image/HeadIcon/empty", string.Empty);
            if (this.Ready)
            {
                this.Ready.SetActive(false);
            }
        }

        public void OnClick()
        {
            // Only the first handler found runs: onClickItem, then onClick, then the server
            // request.
            if (this.onClickItem != null)
            {
                this.onClickItem(this, this._headIcon);
            }
            else if (this.onClick != null)
            {
                this.onClick();
            }
            else if ((this.player_info != null) && (this.player_info.guid != Guid.Empty))
            {
                Player.Me.SendToWorld("GetChatPlayerInfo", new object[] { this.player_info.guid });
            }
        }

        public void SetByIcon(int icon_id)
        {
            headIcon itemByID = TableMgr.singleton._headIcon.GetItemByID(icon_id);
            // An id missing from the table leaves both the image and the name unchanged.
            if (itemByID != null)
            {
                base.resources.LoadImage(this.Icon, itemByID.path, string.Empty);
                if (this.Name)
                {
                    this.Name.text = string.Empty;
                }
            }
        }

        public void SetOwner(bool is_owner)
        {
            if (this.Owner)
            {
                this.Owner.SetActive(is_owner);
            }
        }

        public void SetPlayerIcon(PlayerInfo info)
        {
            if (info != null)
            {
                Resource360StoreHelper.GetIconTexure(base.resources, this.Icon, info.icon_id, info.customIcon);
                if (this.Name)
                {
                    this.Name.text = StringHelper.ComputNameAndCook(info.name);
                }
                // Only this overload sets a frame. An unknown frame_id leaves the previous frame
                // image in place.
                if (this.Frame != null)
                {
                    Avatar_TableItem itemByID = TableMgr.singleton._Avatar_Table.GetItemByID(info.frame_id);
                    if (itemByID != null)
                    {
                        base.resources.LoadImage(this.Frame, itemByID.path, string.Empty);
                    }
                }
            }
        }

        public void SetPlayerIcon(BattleRecordPlayer info)
        {
            if (info != null)
            {
                // Stored so a later click without handlers can ask the server for this player's
                // chat info.
                this.player_info = info;
                Resource360StoreHelper.GetIconTexure(base.resources, this.Icon, info.icon_id, info.customIcon);
                if (this.Name)
                {
                    this.Name.text = StringHelper.ComputNameAndCook(info.name);
                }
            }
        }

        public void SetReady(bool is_ready)
        {
            if (this.Ready)
            {
                this.Ready.SetActive(is_ready);
            }
        }
    }
}
