/*
 * Quick-message panel for chat during a battle. CreateImp attaches click handlers to the preset
 * icon lists and shows only the seat numbers and roles the room uses. Picking a message loads its
 * WolfTalk table row. Depending on the row's number and role flags, the player then picks a seat,
 * a role or both. The choice is sent as a "WolfTalk" request, with any unused part left at -1.
 * AddWolfTalk turns a received message into a new text line, filling in seat, target and role name
 * by the same flags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Game.Battles.Scenes;

namespace Game.UI
{
    public class WolfTalkUI : View
    {
        public Transform icon_panel;
        public Transform number_panel;
        public Transform role_panel;
        public Transform text_panel;
        public GameObject talk_back;
        public GameObject canvas;
        public List<WolfTalkIcon> number_list = new List<WolfTalkIcon>();
        public List<WolfTalkIcon> role_list = new List<WolfTalkIcon>();
        public List<WolfTalkIcon> icon_list = new List<WolfTalkIcon>();

        private int talk_id = -1;
        private int pos_id = -1;
        private int ply_id = -1;
        private WolfTalk_TableItem wt_res = null;
        protected override void CreateImp(object val)
        {
            // val must be a boxed int room id; if the room is unknown, no handlers are added.
            int roomId = (int)val;
            ServerListSysData room_res = Player.Me.GetRoomById(roomId);
            if (room_res == null)
            {
                return;
            }
            foreach (var item in icon_list)
            {
                if (item == null)
                {
                    continue;
                }
                item.OnIconClick += OnIconClick;
            }

            // Shows one seat button for each player in the room, up to the number of buttons
            // prepared.
            for(int i = 0; i < room_res.player_count && i < number_list.Count; ++i)
            {
                var icon = number_list[i];
                if (icon == null)
                {
                    continue;
                }            
                icon.OnIconClick += OnNumberClick;
                icon.gameObject.SetActive(true);
            }


            // role_list entry i belongs to role table id i + 1, the same index as players.
            for (int id = 0; id < room_res.players.Length; ++id)
            {
                var count = room_res.players[id];
                if (count <= 0)
                {
                    continue;
                }
                var ply_res = TableMgr.singleton._Player_Table.GetItemByID(id + 1);
                if (ply_res == null)
                {
                    continue;
                }
                var icon = role_list[id];
                if (icon == null)
                {
                    continue;
                }
                icon.OnIconClick += OnRoleClick;
                icon.gameObject.SetActive(true);
            }
        }

        private void OnIconClick(int id)
        {
            talk_id = id;
            wt_res = TableMgr.singleton._WolfTalk_Table.GetItemByID(id);
            if (wt_res == null)
            {
                return;
            }
            // Picking a new message clears the earlier seat and role choices so an old choice is
            // not sent again.
            pos_id = -1;
            ply_id = -1;
            // The number flag comes first. A row with both flags opens the seat panel, and
            // OnNumberClick then moves on to roles. A row with neither flag opens no panel and
            // sends nothing.
            if (wt_res.number == 1)
            {
                number_panel.gameObject.SetActive(true);
                role_panel.gameObject.SetActive(false);
            }
            else if (wt_res.role == 1)
            {
                role_panel.gameObject.SetActive(true);
                number_panel.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Runs after OnIconClick has set wt_res for the chosen message.
        /// </summary>
        private void OnNumberClick(int id)
        {
            pos_id = id;

            // If the message also needs a role, switch to the role panel; otherwise send now with
            // ply_id still -1.
            if (wt_res.role == 1)
            {
                number_panel.gameObject.SetActive(false);
                role_panel.gameObject.SetActive(true);
            }
            else
            {
                SendWolfTalk();
                number_panel.gameObject.SetActive(false);
                role_panel.gameObject.SetActive(false);
            }
        }

        private void OnRoleClick(int id)
        {
            // The seat kept from OnNumberClick, or -1, is sent along with the clicked role id.
            ply_id = id;
            SendWolfTalk();
            number_panel.gameObject.SetActive(false);
            role_panel.gameObject.SetActive(false);
        }

        private void SendWolfTalk()
        {
            if (Singleton<SceneMgr>.singleton.curScene != null)
            {
                // Sent through the current scene's player; if there is no current scene, nothing
                // is sent.
                Singleton<SceneMgr>.singleton.curScene.player.SendR("WolfTalk", talk_id, pos_id, ply_id);
            }
        }

        /// <summary>
        /// The talk_id parameter and the local wt_res hide the fields of the same name, so the
        /// player's pending choice is not changed.
        /// </summary>
        public void AddWolfTalk(int ply_pos, int talk_id, int target_id, int role_id)
        {
            var wt_res = TableMgr.singleton._WolfTalk_Table.GetItemByID(talk_id);
            if (wt_res == null)
            {
                return;
            }
            GameObject go = resources.AddGameInstanceAsSubObject("UI/zhandou/WolfTalkText", text_panel);
            if(go == null)
            {
                return;
            }
            var text = go.GetComponent<Text>();
            if(text == null)
            {
                return;
            }
            var name = string.Empty;
            // If role_id is unknown, the name stays empty.
            var role = TableMgr.singleton._Player_Table.GetItemByID(role_id);
            if(role != null)
            {
                name = Singleton<ClientString>.singleton.GetClientString(role.nameid);
            }
            // With both flags the format gets (seat, target, name), for example seat 3 about seat
            // 5 plus a role name. With only number it gets (seat, target); with only role it gets
            // (seat, name). A row with neither flag leaves the new text as the prefab had it.
            if (wt_res.number == 1 && wt_res.role == 1)
            {
                text.text = Singleton<ClientString>.singleton.GetClientString(wt_res.textid, ply_pos, target_id, name);
            }
            else if (wt_res.number == 1)
            {
                text.text = Singleton<ClientString>.singleton.GetClientString(wt_res.textid, ply_pos, target_id);
            }
            else if (wt_res.role == 1)
            {
                text.text = Singleton<ClientString>.singleton.GetClientString(wt_res.textid, ply_pos, name);
            }
            // The text background is shown whenever a table row and a Text component were found.
            talk_back.SetActive(true);
        }

        public void OnSwitchClick()
        {
            canvas.SetActive(!canvas.activeSelf);
        }
    }
}
