/*
 * Shows a team matching room and keeps it in step with the team's member list. CreateImp reads the
 * TeamData and uses Player.Me.GetRoomById to get the room's icon and mode. It builds one small
 * character icon per positive entry in the room's players array and one PlayerIcon slot per
 * player_count, then fills those slots from team_data.players. UpdatePlayerReady, AddTeamPlayer
 * and RemoveTeamPlayer change team_data.players in place and redraw the slots through
 * UpdatePlayerIcon. UpdateQuicklyTeamData starts a countdown that FixedUpdate ticks once per whole
 * second, closing the view at zero. On destroy, the player is asked to be removed from the team
 * unless a button or the quick-match path cleared isAutoExitTeam.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class MatchingUI : View
    {
        public Transform icon_grid;
        public Transform char_grid;
        public GameObject ready_btn;
        public GameObject exit_btn;
        public GameObject createteam_btn;
        public Text time_text;
        public RawImage room_icon;
        public Text room_mode;
        public Text room_number;
        public Text room_code;

        private TeamData team_data;
        private bool is_ready;
        /// <summary>
        /// Seconds left on the countdown; zero or less means no countdown is running, so
        /// FixedUpdate only cancels audio.
        /// </summary>
        private float wait_time;
        /// <summary>
        /// Collects frame time until a whole second has passed; the part over one second is kept
        /// rather than dropped.
        /// </summary>
        private float pass_time;
        /// <summary>
        /// Keeps PlayerAudio from being started more than once per view.
        /// </summary>
        private bool isPlayerAudio = false;
        /// <summary>
        /// Timer event from TimeMgr.AddEvent; ClosePlayerAudio cancels it and sets it back to null.
        /// </summary>
        private TimeBaseMgr.IEventHandle playHandle = null;

        /// <summary>
        /// Set from team_data.game_type and used as the key for the room lookup.
        /// </summary>
        private int room_id = -1;
        private List<CharIcon> char_icon_list = new List<CharIcon>();
        private List<PlayerIcon> player_icon_list = new List<PlayerIcon>();
        private bool is_createteam = true;
        /// <summary>
        /// Starts true so that closing the view sends FormTeamRemovePlayer; the start, exit and
        /// quick-match paths set it to false.
        /// </summary>
        private bool isAutoExitTeam = true;
        /// <summary>
        /// Ticks the countdown. For example, with wait_time at 10, once pass_time reaches 1.02 it
        /// drops to 0.02, wait_time becomes 9 and the label is redrawn.
        /// </summary>
        void FixedUpdate()
        {
            if (wait_time > 0)
            {
                pass_time += Time.deltaTime;
                if (pass_time >= 1)
                {
                    pass_time -=1;
                    --wait_time;
                    time_text.text = Singleton<ClientString>.singleton.GetClientString(10023, wait_time);
                    // The tick sound plays only while the ready button is still showing, so it
                    // stops once the player clicks ready.
                    if(ready_btn.activeSelf)
                        Singleton<AudioManager>.singleton.PlayAudio((int)SoundEffectSysKey.ENTER_COUNTDOWN);
                }
                // wait_time starts as an int difference and drops in steps of one, so it lands
                // exactly on 0 and the view closes.
                if (wait_time == 0)
                {
                    Close();
                }
            }
            // When the time left falls within the table's ready_time, the match audio timer is
            // started once.
            if (wait_time > 0 && wait_time <= TableMgr.singleton.values.ready_time && !isPlayerAudio)
            {
                isPlayerAudio = true;
                PlayerAudio();
            }
            // Runs every frame while idle. It costs nothing once playHandle is null.
            if (wait_time <= 0)
            {
                ClosePlayerAudio();
            }

        }

        /// <summary>
        /// Cancels the pending audio event and clears the handle so that PlayerAudio could register
        /// a new one.
        /// </summary>
        void ClosePlayerAudio()
        {
            if (playHandle != null)
            {
                playHandle.Cancle();
                playHandle = null;
            }
        }
        /// <summary>
        /// Registers a TimeMgr event with argument 1; each time it fires it plays MATCH_SUCESS. The
        /// null check stops a second registration.
        /// </summary>
        void PlayerAudio()
        {
            if (playHandle == null)
            {
                playHandle = TimeMgr.singleton.AddEvent(1, delegate(TimeInfo time)
                {
                    Singleton<AudioManager>.singleton.PlayAudio((int)SoundEffectSysKey.MATCH_SUCESS);
                });
            }
        }
        protected override void CreateImp(object val)
        {
            team_data = val as TeamData;
            // If val is not a TeamData, the view stays empty; the other methods assume team_data
            // has been set here.
            if (team_data == null)
            {
                return;
            }
            room_id = team_data.game_type;
            var itemTable = Player.Me.GetRoomById(room_id);
            if (itemTable == null)
            {
                return;
            }
            resources.LoadImage(room_icon, itemTable.icon, string.Empty);
            if (itemTable.game_mode == (int)RoomMode.Single)
            {
                room_mode.text = Singleton<ClientString>.singleton.GetClientString(10015);
            }
            else if (itemTable.game_mode == (int)RoomMode.Many)
            {
                room_mode.text = Singleton<ClientString>.singleton.GetClientString(10016);
            }

            // Index i of the room's players array maps to Player table id i + 1, and entries of
            // zero or less get no icon. For example, players = {0, 2} gives one icon for id 2,
            // with 2 passed as its second argument.
            for (int i = 0; i < itemTable.players.Length; ++i)
            {
                if (itemTable.players[ i] <= 0)
                    continue;

                Player_TableItem table_data = TableMgr.singleton._Player_Table.GetItemByID(i + 1);
                if (table_data == null)
                    continue;
                GameObject c_icon = resources.AddGameInstanceAsSubObject("UI/Main/CharacterIconSmall", char_grid);
                if (c_icon == null)
                    continue;
                CharIcon char_icon = c_icon.GetComponent<CharIcon>();
                if (char_icon == null)
                    continue;
                char_icon.SetCharIcon(table_data.icon, itemTable.players[i], table_data.nameid);
            }

            // Instances that fail to load are skipped, so player_icon_list can hold fewer than
            // player_count slots.
            for (int i = 0; i < itemTable.player_count; ++i)
            {
                var obj = resources.AddGameInstanceAsSubObject("UI/Main/PlayerIcon", icon_grid);
                if (obj == null)
                    continue;
                player_icon_list.Add(obj.GetComponent<PlayerIcon>());
            }
            // Fills only the slots that have a team member; the rest stay as they were created.
            for (int i = 0; i < player_icon_list.Count && i < team_data.players.Count; ++i )
            {
                if (i < team_data.players.Count)
                {
                    player_icon_list[i].SetPlayerIcon(team_data.players[i].player_info);
                    player_icon_list[i].SetReady(team_data.players[i].is_ready);
                }
                else
                {
                    player_icon_list[i].ClearIcon();
                }
            }
        }
        /// <summary>
        /// Switches to the joined-team layout. The exit button is shown, only the team owner sees
        /// create-team, the ready button is hidden, and the team id and code are written out. The
        /// first slot whose player is the owner gets the owner mark.
        /// </summary>
        public void UpdateJoinTeam()
        {
            exit_btn.SetActive(true);
            if (team_data.owner_id == Player.Me.guid)
            {
                createteam_btn.SetActive(true);
            }
            else
            {
                createteam_btn.SetActive(false);
            }
            ready_btn.SetActive(false);
            room_number.text = Singleton<ClientString>.singleton.GetClientString(10027, team_data.id);
            room_code.text = Singleton<ClientString>.singleton.GetClientString(10028, team_data.code);
                
            for (int i = 0; i < player_icon_list.Count && i < team_data.players.Count; ++i)
            {
                if( team_data.owner_id == team_data.players[i].player_info.guid)
                {
                    player_icon_list[i].SetOwner(true);
                    break;
                }
            }
        }
        public static void CloseMsg()
        {
            Singleton<MessageBoxMgr>.singleton.CloseMsg((int)MessgeBoxRequestID.TEAM_INVITE);
            Singleton<MessageBoxMgr>.singleton.CloseMsg((int)MessgeBoxRequestID.TEAM_INVITE_OK);
        }
        /// <summary>
        /// True when the team's owner_id equals the local player's guid.
        /// </summary>
        public bool PlayerIsOwner()
        {
            if(team_data.owner_id == Player.Me.guid)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Countdown length is the table maximum minus the time given. For example, a maximum of 30
        /// and time 5 leave 25 seconds. Switches to ready mode with "--" in place of the room
        /// number and code. Clearing isAutoExitTeam means closing the view sends no removal
        /// request.
        /// </summary>
        public void UpdateQuicklyTeamData(int time)
        {
            wait_time = TableMgr.singleton.values.create_room_start_ready_max_time - time;
            time_text.text = Singleton<ClientString>.singleton.GetClientString(10023, wait_time);
            time_text.gameObject.SetActive(true);
            exit_btn.SetActive(false);
            createteam_btn.SetActive(false);
            ready_btn.SetActive(true);
            is_createteam = false;
            room_number.text = Singleton<ClientString>.singleton.GetClientString(10027, "--");
            room_code.text = Singleton<ClientString>.singleton.GetClientString(10028, "--");
            isAutoExitTeam = false;
        }

        /// <summary>
        /// Sends the ready state and hides the button, which also silences the per-second tick in
        /// FixedUpdate.
        /// </summary>
        public void OnReadyClick()
        {
            Player.Me.SendToWorldPlayer("TeamReady", Player.Me.guid, true);
            ready_btn.SetActive(false);
        }

        /// <summary>
        /// Clears isAutoExitTeam so DestroyImp does not also send FormTeamRemovePlayer after the
        /// start request.
        /// </summary>
        public void OnStartClick()
        {
            isAutoExitTeam = false;
            Player.Me.SendToWorldPlayer("TeamStart", Player.Me.guid);
        }
        /// <summary>
        /// Sends TeamExit itself, then closes the window with the auto-exit message turned off so
        /// only one exit goes out.
        /// </summary>
        public void OnExieClick()
        {
            isAutoExitTeam = false;
            Player.Me.SendToWorldPlayer("TeamExit", Player.Me.guid);
            Singleton<UIMgr>.singleton.Close(window);
        }

        /// <summary>
        /// Stops at the first matching guid. An unknown guid changes nothing but still redraws the
        /// slots.
        /// </summary>
        public void UpdatePlayerReady(Guid guid, bool ready)
        {
            for(int i = 0; i < team_data.players.Count; ++i)
            {
                TeamPlayerSysData data = team_data.players[i];
                if (data.player_info.guid == guid)
                {
                    // The element is copied into a local, changed and stored back at the same
                    // index, which keeps the change if TeamPlayerSysData is a value type.
                    data.is_ready = ready;
                    team_data.players[i] = data;
                    break;
                }
                else
                {
                    team_data.players[i] = data;
                }
            }
            UpdatePlayerIcon();
        }
        /// <summary>
        /// Removes only the first match. Later members move down one index, so the redraw shifts
        /// them into the earlier slots.
        /// </summary>
        public void RemoveTeamPlayer(Guid guid)
        {
            for(int i = 0; i < team_data.players.Count; ++i)
            {
                if (team_data.players[i].player_info.guid == guid )
                {
                    team_data.players.RemoveAt(i);
                    break;
                }
            }
            UpdatePlayerIcon();
        }
        /// <summary>
        /// Appends with no duplicate check. Members beyond the number of slots are kept in the list
        /// but not shown.
        /// </summary>
        public void AddTeamPlayer(TeamPlayerSysData info)
        {
            team_data.players.Add(info);
            UpdatePlayerIcon();
        }

        /// <summary>
        /// Slot i shows member i with its ready state, or is cleared when there is no member i.
        /// Every slot is rewritten, so removals leave no stale icons.
        /// </summary>
        void UpdatePlayerIcon()
        {
            for (int i = 0; i < player_icon_list.Count; ++i)
            {
                if (i < team_data.players.Count)
                {
                    player_icon_list[i].SetPlayerIcon(team_data.players[i].player_info);
                    player_icon_list[i].SetReady(team_data.players[i].is_ready);
                }
                else
                {
                    player_icon_list[i].ClearIcon();
                }
            }
        }
        public void ExitRoom()
        {
            Singleton<UIMgr>.singleton.Close(window);
        }

        /// <summary>
        /// team_data is set to null after the removal request, so later calls on this view must not
        /// use it.
        /// </summary>
        protected override void DestroyImp()
        {
            base.DestroyImp();
            if (isAutoExitTeam && team_data != null && Player.Me != null)
            {
                Player.Me.SendToWorldPlayer("FormTeamRemovePlayer", team_data.id, Player.Me.data.baseInfo.guid);
            }
            team_data = null;
        }

        /// <summary>
        /// Cancels the audio timer so MATCH_SUCESS stops playing once the view is gone.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            ClosePlayerAudio();
        }
    }
}
