/*
 * Shows the team room the player is in: room id, code, per-character counts and one icon slot per
 * member. UpdateRoomData looks up the room settings by the team's game_type and creates the player
 * and character icons once. Member changes from UpdatePlayerReady, RemoveTeamPlayer and
 * AddTeamPlayer edit team_data.players and refresh the existing player_icons in place. The start
 * and exit buttons send their request and close the window; ExitRoom only drops team_data and
 * closes.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Game.UI
{
    public class CreateRoomUI : View
    {
        public Text room_name;
        public Text room_id;
        public Text room_code;
        public Text player_count;

        public List<Transform> char_list = new List<Transform>();
        public List<Transform> icon_list = new List<Transform>();

        List<PlayerIcon> player_icons = new List<PlayerIcon>();

        TeamData team_data;

        protected override void CreateImp(object val)
        {
            // A value that is not a TeamData leaves team_data null, and UpdateRoomData then shows
            // nothing.
            team_data = val as TeamData;

            UpdateRoomData();
        }

        void UpdateRoomData()
        {
            if (team_data == null)
            {
                return;
            }
            ServerListSysData data = Player.Me.GetRoomById(team_data.game_type);
            if (data == null)
            {
                return;
            }
            room_id.text = team_data.id.ToString();
            room_code.text = team_data.code.ToString();
            player_count.text = "x" + data.player_count;

            // Builds one PlayerIcon per slot. The first failed instantiation or missing component
            // stops the loop, so later slots get no icon and are not tracked in player_icons.
            for (int i = 0; i < icon_list.Count; i++)
            {
                GameObject goIcon = resources.AddGameInstanceAsSubObject("UI/Main/PlayerIcon", icon_list[i]);
                if (goIcon == null)
                {
                    break;
                }

                PlayerIcon icon = goIcon.GetComponent<PlayerIcon>();
                if (icon == null)
                {
                    break;
                }

                player_icons.Add(icon);

                if (i < team_data.players.Count)
                {
                    icon.SetPlayerIcon(team_data.players[i].player_info);

                    // The room name shows the name of the member whose guid matches owner_id; with
                    // no match it keeps its previous text.
                    if (team_data.players[i].player_info.guid == team_data.owner_id)
                    {
                        room_name.text = team_data.players[i].player_info.name;
                    }
                }
                else
                {
                    icon.ClearIcon();
                }

            }


            // Index i is a character row id minus one, and char_list[i] is that row's slot, so
            // roles with count 0 leave their slot empty. For example, players {2,0,1} puts row 1
            // with 2 in slot 0 and row 3 with 1 in slot 2.
            for (int i = 0; i < data.players.Length && i < char_list.Count; i++)
            {
                if (data.players[i] <= 0)
                {
                    continue;
                }
                Player_TableItem charInfo = TableMgr.singleton._Player_Table.GetItemByID(i + 1);
                if (charInfo == null)
                {
                    // A missing table row ends the whole method, so later characters get no icon.
                    return;
                }

                GameObject goIcon = resources.AddGameInstanceAsSubObject("UI/Main/CharacterIconSmall", char_list[i]);
                if (goIcon == null)
                {
                    break;
                }

                CharIcon icon = goIcon.GetComponent<CharIcon>();
                if (icon == null)
                {
                    break;
                }

                icon.SetCharIcon(charInfo.icon, data.players[i], charInfo.nameid);
            }

        }

        public void OnStartClick()
        {
            Player.Me.SendR("TeamStart");

            UIMgr.singleton.Close(window);
        }

        public void OnExieClick()
        {
            Player.Me.SendR("TeamExit");

            UIMgr.singleton.Close(window);
        }
        public void OnSetClick()
        {
            UIMgr.singleton.Open("RoomSetUI");
        }

        public void UpdatePlayerReady(Guid guid, bool ready)
        {
            // Each entry is read into a local, changed if its guid matches, and stored back at the
            // same index. Every entry with a matching guid is updated.
            for (int i = 0; i < team_data.players.Count; i++)
            {
                TeamPlayerSysData player = team_data.players[i];
                if (player.player_info.guid == guid)
                {
                    player.is_ready = ready;
                }
                team_data.players[i] = player;
            }

            UpdatePlayerIcon();
        }

        public void RemoveTeamPlayer(Guid guid)
        {
            for (int i = 0; i < team_data.players.Count; i++)
            {
                if (team_data.players[i].player_info.guid == guid)
                {
                    // Only the first member with this guid is removed.
                    team_data.players.RemoveAt(i);
                    break;
                }
            }

            UpdatePlayerIcon();
        }

        public void AddTeamPlayer(TeamPlayerSysData info)
        {
            team_data.players.Add(info);

            UpdatePlayerIcon();

        }

        /// <summary>
        /// Reuses the slots built by UpdateRoomData: slot i shows member i, or is cleared when
        /// there are fewer members. Members beyond the slot count are not shown.
        /// </summary>
        void UpdatePlayerIcon()
        {
            for (int i = 0; i < player_icons.Count; i++)
            {
                if (i < team_data.players.Count)
                {
                    player_icons[i].SetPlayerIcon(team_data.players[i].player_info);
                }
                else
                {
                    player_icons[i].ClearIcon();
                }
            }
        }

        public void ExitRoom()
        {
            team_data = null;
            UIMgr.singleton.Close(window);

        }
    }
}
