/*
 * Drives the seat icons of a battle screen. Every public method maps a 1-based seat position onto
 * icon_list, so seat n is icon_list[n-1], and toggles talk, police, owner, kill, menu or choose
 * markers on each BattlePlayerIcon. Skill targeting runs in order: SetChoosePos and SetPlayerPos
 * store the eligible seats and the local seat. SetChoose(skill) then loads the skill row and marks
 * eligible seats through UpdateOptIcon. OnClick highlights the picked seat and either sends
 * UseSkill at once or waits for the ChooseUI right button. The fields skill_res, choose_list,
 * not_choose_pos, my_pos and opt_pos are shared across these steps, so they must be set before
 * SetChoose reads them.
 */
using Game.Data;
using Game.Net;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game.UI
{
    public class BattleIcons : MonoBehaviour
    {
        public Transform left_grid;
        public Transform right_grid;

        /// <summary>
        /// Entry i stands for seat i+1 in every loop below, so the order of this list defines seat
        /// numbering.
        /// </summary>
        public List<BattlePlayerIcon> icon_list = new List<BattlePlayerIcon>();

        /// <summary>
        /// Gate for OnClick: while false, clicks are ignored. SetChoose(int) sets it from skill
        /// &gt;= 0, so passing -1 turns targeting off.
        /// </summary>
        bool choose;

        public ChooseUI choose_ui;
        private Skill_TableItem skill_res;
        /// <summary>
        /// Seat excluded from Defene targeting. The value -1 means no seat is excluded, because
        /// seats start at 1.
        /// </summary>
        private int not_choose_pos = -1;
        /// <summary>
        /// Seats allowed for Vote and PoliceVote. SetChoosePos replaces this reference with the
        /// caller's list rather than copying it.
        /// </summary>
        private List<int> choose_list = new List<int>();

        /// <summary>
        /// Local player's seat, -1 until SetPlayerPos runs. It blocks self-targeting when self_use
        /// is 0 and hides the Badge option on the local seat.
        /// </summary>
        private int my_pos = -1;

        /// <summary>
        /// Seat accepted by the last valid click, kept so that OnConfirmClick can send it later.
        /// </summary>
        private int opt_pos = -1;
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void SetPlayerPos(int pos)
        {
            my_pos = pos;
        }

        /// <summary>
        /// Keeps a single speaker: seat pos gets the talk marker with time, and every other icon is
        /// cleared. For example, pos 3 lights icon_list[2]; a pos of 0 or one past the count clears
        /// all icons.
        /// </summary>
        public void PlayerTalk(int pos, float time)
        {
            for (int i = 0; i < icon_list.Count; i++)
            {
                if (i == pos - 1)
                {
                    icon_list[i].SetTalk(true, time);
                }
                else
                {
                    icon_list[i].SetTalk(false, 0);
                }
            }
        }
        /// <summary>
        /// Same single-speaker rule, applied to the offline talk marker.
        /// </summary>
        public void PlayerOfflineTalk(int pos, float time)
        {
            for (int i = 0; i < icon_list.Count; i++)
            {
                if (i == pos - 1)
                {
                    icon_list[i].PlayerOfflineTalk(true, time);
                }
                else
                {
                    icon_list[i].PlayerOfflineTalk(false, 0);
                }
            }
        }

        public void PlayerTalkEnd()
        {
            for (int i = 0; i < icon_list.Count; i++)
            {
                icon_list[i].SetTalk(false, 0);
            }
        }
        /// <summary>
        /// Unlike the timed overload, this touches only seat pos and leaves the other icons as they
        /// are.
        /// </summary>
        public void PlayerTalk(int pos, bool show)
        {
            for (int i = 0; i < icon_list.Count; i++)
            {
                if (i == pos - 1)
                {
                    icon_list[i].SetTalk(show, 0);
                }
            }
        }

        public void PlayerWaitTalk(int pos, bool show)
        {
            for (int i = 0; i < icon_list.Count; i++)
            {
                if (i == pos - 1)
                {
                    icon_list[i].SetWaitTalk(show);
                }
            }
        }

        /// <summary>
        /// Moves the police marker to seat pos and clears the apply-police flag on every icon, the
        /// new holder included.
        /// </summary>
        public void PlayerPolice(int pos)
        {
            for (int i = 0; i < icon_list.Count; i++)
            {
                if (i == pos - 1)
                {
                    icon_list[i].SetPolice(true);
                }
                else
                {
                    icon_list[i].SetPolice(false);
                }
                icon_list[i].SetApplyPolice(false);
            }
        }
        public void PlayerOwner(int pos)
        {
            for (int i = 0; i < icon_list.Count; i++)
            {
                if (i == pos - 1)
                {
                    icon_list[i].SetOwner(true);
                }
                else
                {
                    icon_list[i].SetOwner(false);
                }
            }
        }

        /// <summary>
        /// Order matters: ResetIcon wipes the previous option, choose and menu markers before the
        /// new skill row is loaded and drawn. If the lookup yields null, no option icons appear and
        /// OnClick ignores clicks.
        /// </summary>
        public void SetChoose(int skill, int not_pos = -1)
        {
            SetChoose(skill >= 0);
            not_choose_pos = not_pos;
            ResetIcon();
            skill_res = TableMgr.singleton._Skill_Table.GetItemByID(skill);
            UpdateOptIcon();
        }

        /// <summary>
        /// Only turns option icons on; clearing is left to ResetIcon. Vote and PoliceVote mark only
        /// seats in choose_list. Seer skips icons whose Role object is active. Defene skips
        /// not_choose_pos, Badge skips my_pos, and any other skill marks every seat.
        /// </summary>
        private void UpdateOptIcon()
        {
            if (skill_res == null)
            {
                return;
            }
            for (int i = 0; i < icon_list.Count; i++)
            {
                // A continue skips SetOptIcon for this seat; a break falls through to marking it.
                switch ((PlayerSkillType)skill_res.id)
                {
                    case PlayerSkillType.PoliceVote:
                    case PlayerSkillType.Vote:
                        if (!choose_list.Contains(i + 1))
                        {
                            continue;
                        }
                        break;
                    case PlayerSkillType.Seer:
                        if (icon_list[i].Role.gameObject.activeSelf)
                        {
                            continue;
                        }
                        break;
                    case PlayerSkillType.Defene:
                        if (i + 1 == not_choose_pos)
                        {
                            continue;
                        }
                        break;
                    case PlayerSkillType.Badge:
                        if (i + 1 == my_pos)
                        {
                            continue;
                        }
                        break;
                }
                icon_list[i].SetOptIcon(true, skill_res);
            }
        }

        public void SetChoose(bool _choose)
        {
            choose = _choose;
        }

        public void SetChoosePos(List<int> pos_list)
        {
            choose_list = pos_list;
        }

        /// <summary>
        /// Clears the option, choose and menu markers only; talk, police, owner and kill markers
        /// stay as they are.
        /// </summary>
        public void ResetIcon()
        {
            for (int i = 0; i < icon_list.Count; i++)
            {
                icon_list[i].SetOptIcon(false, null);
                icon_list[i].SetChoose(false, string.Empty);
                icon_list[i].SetMenu(false);
            }
        }

        public void ClearKill()
        {
            for (int i = 0; i < icon_list.Count; i++)
            {
                icon_list[i].SetKill(-1);
            }
        }

        public void RoleIcon(bool show)
        {
            for (int i = 0; i < icon_list.Count; i++)
            {
                icon_list[i].RoleRoot.SetActive(show);
            }
        }
        /// <summary>
        /// Keeps the police marker only on seat police and clears the draw and apply-police flags
        /// everywhere. A value of 0 or -1 therefore removes every police marker.
        /// </summary>
        public void ClearApplyPolice(int police)
        {
            for (int i = 0; i < icon_list.Count; i++)
            {
                if (i + 1 != police)
                {
                    icon_list[i].SetPolice(false);
                }
                icon_list[i].SetDraw(false);
                icon_list[i].SetApplyPolice(false);
            }
        }

        /// <summary>
        /// A click is dropped when choosing is off, when no skill is loaded, when it targets the
        /// local seat of a skill with self_use 0, or when a Seer click hits an icon whose Role is
        /// active. Otherwise the click highlights the seat, plays the sound, stores opt_pos and
        /// sends or waits.
        /// </summary>
        public void OnClick(int pos)
        {
            if (!choose)
            {
                return;
            }

            if (skill_res == null)
            {
                return;
            }

            if (skill_res.self_use == 0 && pos == my_pos)
            {
                return;
            }

            if (skill_res.id == (int)PlayerSkillType.Seer)//查验选项规则
            {
                int index = pos - 1;
                // The bounds check is needed because the index is used directly here; out-of-range
                // seats fall through to the loop, which matches no icon.
                if (index >= 0 && index < icon_list.Count && icon_list[index].Role.gameObject.activeSelf)
                {
                    return;
                }
            }
            for (int i = 0; i < icon_list.Count; i++)
            {
                if (i == pos - 1)
                {
                    icon_list[pos - 1].SetChoose(true, skill_res.opt_eff);
                }
                else
                {
                    icon_list[i].SetChoose(false, string.Empty);
                }
            }
            // Re-applies the option icons after the choose markers have changed.
            UpdateOptIcon();
            // A negative opt_sound means the skill has no sound.
            if (skill_res.opt_sound >= 0)
            {
                AudioManager.singleton.PlayAudio(skill_res.opt_sound);
            }

            choose_ui.EnableRightButton(true);
            opt_pos = pos;
            // When confirm is 1, the send waits for the right button. The handler is removed
            // before it is added, so repeated clicks leave one subscription and only the latest
            // opt_pos is sent. Any other value sends at once.
            if (choose_ui != null && choose_ui.ui_res != null && choose_ui.ui_res.confirm == 1)
            {
                choose_ui.OnRightBtnClick -= OnConfirmClick;
                choose_ui.OnRightBtnClick += OnConfirmClick;
            }
            else
            {
                SendUseSkill(opt_pos);
            }
        }

        /// <summary>
        /// Opens the menu on seat pos only and closes it on all other icons.
        /// </summary>
        public void OnOwnerClick(int pos)
        {
            for (int i = 0; i < icon_list.Count; i++)
            {
                if (i == pos - 1)
                {
                    icon_list[i].SetMenu(true);
                }
                else
                {
                    icon_list[i].SetMenu(false);
                }
            }
        }

        /// <summary>
        /// Detaches itself first, so a later right-button press does not send the skill again.
        /// </summary>
        private void OnConfirmClick()
        {
            if (choose_ui != null)
            {
                choose_ui.OnRightBtnClick -= OnConfirmClick;
            }
            SendUseSkill(opt_pos);
        }

        /// <summary>
        /// Sends the skill id and the seat number. Nothing is sent when no current scene exists.
        /// </summary>
        void SendUseSkill(int pos)
        {
            if (Game.Battles.Scenes.SceneMgr.singleton.curScene != null)
            {
                Game.Battles.Scenes.SceneMgr.singleton.curScene.player.SendR("UseSkill", skill_res.id, pos);
            }
        }
    }
}
