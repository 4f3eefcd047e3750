// A stand-in for the game's battle server, not the real one: the round's day. The sheriff's election
// on the first day, the night's deaths, the hunter's shot, the badge, last words, the speeches in
// the sheriff's order, the vote and its result, a wolf's self-destruction, and the end with the
// records. Bots apply for sheriff from even seats, vote the lowest candidate, and in the day vote a
// wolf votes the lowest good seat and any other the highest seat but its own.
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using Game.Data;

namespace GameServer
{
    public partial class BattleRound
    {
        // a bot's speech, in seconds
        private const float BotTalk = 3;
        // how long a shot's, a badge's or a sheriff's result shows
        private const float ResultTime = 3;
        // the speaker does not let the others cut in
        private bool mForbid;

        #region the sheriff
        private void PoliceApplyStage()
        {
            mCandidates.Clear();
            mApplied.Clear();
            Stage(LangRenSha_Stage.Stage_Police_Apply, PoliceApplyEnd);
            foreach (BattleSeat seat in Alive())
            {
                if (seat.online)
                {
                    Act(seat);
                }
            }
        }

        public void PoliceApply(BattleSeat seat, bool apply)
        {
            if (seat.dead)
            {
                return;
            }
            if (apply)
            {
                if (mStage != LangRenSha_Stage.Stage_Police_Apply || mCandidates.Contains(seat.pos))
                {
                    return;
                }
                mCandidates.Add(seat.pos);
                mApplied.Add(seat.pos);
                mDatas.Last().apply_numbers.Add(seat.pos);
            }
            else if (mCandidates.Remove(seat.pos))
            {
                mDatas.Last().giveup_apply_numbers.Add(seat.pos);
                All("PlayerPoliceGiveUp", seat.pos);
            }
        }

        // the player has answered the stage's question (ChooseUI's buttons)
        public void PlayerOpt(BattleSeat seat)
        {
            if (mStage == LangRenSha_Stage.Stage_Police_Apply && mActors.Contains(seat))
            {
                seat.acted = true;
            }
        }

        private void PoliceApplyEnd()
        {
            foreach (BattleSeat seat in Alive())
            {
                if (!seat.online && seat.pos % 2 == 0 && !mCandidates.Contains(seat.pos))
                {
                    PoliceApply(seat, true);
                }
            }
            mCandidates.Sort();
            All("PoliceList", new List<int>(mCandidates));
            if (mCandidates.Count > 1)
            {
                Talk(LangRenSha_Stage.Stage_Police_Player, mCandidates, PoliceVote);
            }
            else
            {
                PoliceResult(mCandidates.Count == 1 ? mCandidates[0] : -1);
            }
        }

        // those who never applied choose among the candidates left
        private void PoliceVote()
        {
            List<BattleSeat> voters = Alive().FindAll(s => !mApplied.Contains(s.pos));
            if (mCandidates.Count < 2 || voters.Count == 0)
            {
                PoliceResult(mCandidates.Count == 1 ? mCandidates[0] : -1);
                return;
            }
            Stage(LangRenSha_Stage.Stage_Police_Vote, PoliceVoteEnd);
            foreach (BattleSeat seat in voters)
            {
                Act(seat);
                seat.Player("PlayerVote", (int)PlayerSkillType.PoliceVote, new List<int>(mCandidates));
            }
        }

        private void PoliceVoteEnd()
        {
            List<int> result = Tally(true);
            Stage(LangRenSha_Stage.Stage_Police_Vote_Result, () => PoliceResult(result.Count == 1 ? result[0] : -1));
            All("VoteResult", mVotes, mVoteResult, true);
        }

        private void PoliceResult(int pos)
        {
            mPolice = pos;
            mDatas.Last().police_number = pos;
            Stage(LangRenSha_Stage.Stage_Police_Vote_Result, ResultTime, () => KillResult(Day));
            All("PolicePlayer", pos);
        }

        // the sheriff's badge goes on from a dead sheriff
        private void PoliceChange(Action then)
        {
            BattleSeat police = SeatAt(mPolice);
            Stage(LangRenSha_Stage.Stage_Police_Change, () =>
            {
                if (!police.acted)
                {
                    BattleSeat heir = Alive().Find(s => s != police);
                    police.choice = heir != null ? heir.pos : -1;
                }
                police.Player("SkillOptEnd");
                mDatas.Last().change_police_number = police.choice;
                mPolice = police.choice;
                mActors.Clear();
                Wait(ResultTime, then);
                All("PolicePlayer", mPolice);
            });
            Act(police);
            police.Player("PoliceChange");
        }
        #endregion

        #region deaths
        private void Die(int pos)
        {
            BattleSeat seat = SeatAt(pos);
            if (seat != null && !seat.dead)
            {
                seat.data.dead = true;
            }
        }

        // after deaths: a dead hunter's shot, a dead sheriff's badge, the last words, and then
        private void Deaths(List<int> dead, LangRenSha_Stage words, Action then)
        {
            Action speak = () =>
            {
                if (words != LangRenSha_Stage.Stage_Null && dead.Count > 0)
                {
                    Talk(words, dead, then);
                }
                else
                {
                    then();
                }
            };
            Action badge = () =>
            {
                BattleSeat police = SeatAt(mPolice);
                if (police != null && police.dead)
                {
                    PoliceChange(speak);
                }
                else
                {
                    speak();
                }
            };
            BattleSeat hunter = dead.Select(SeatAt).FirstOrDefault(s => s != null && s.role == (int)PlayerType.Hunter && s.pos != mPoison);
            if (hunter != null)
            {
                Shoot(hunter, badge);
            }
            else
            {
                badge();
            }
        }

        private void Shoot(BattleSeat hunter, Action then)
        {
            Stage(LangRenSha_Stage.Stage_Dead_Skill, () =>
            {
                if (!hunter.acted)
                {
                    BattleSeat aim = Alive().Find(s => s != hunter);
                    hunter.choice = aim != null ? aim.pos : -1;
                }
                hunter.Player("SkillOptEnd");
                mActors.Clear();
                if (hunter.choice <= 0)
                {
                    then();
                    return;
                }
                Die(hunter.choice);
                mDatas.Last().skill_player_number = hunter.pos;
                mDatas.Last().skill_kill_number = hunter.choice;
                Wait(ResultTime, () =>
                {
                    if (!Over())
                    {
                        then();
                    }
                });
                All("DeadList", new List<int> { hunter.choice });
            });
            Act(hunter);
            hunter.Player("StartHunter");
            Others(hunter, "WaitHunterSkill");
        }

        // a wolf gives itself up during a speech: the day ends
        public void KillSelf(BattleSeat seat)
        {
            if (seat.dead || seat.role != (int)PlayerType.Wolf
                || (mStage != LangRenSha_Stage.Stage_Police_Player && mStage != LangRenSha_Stage.Stage_Player_Talk))
            {
                return;
            }
            mSpeakers.Clear();
            Die(seat.pos);
            mDatas.Last().kill_self_number = seat.pos;
            All("PlayerKillSelf", seat.pos);
            Stage(LangRenSha_Stage.Stage_Kill_Self, () =>
            {
                if (Over())
                {
                    return;
                }
                Action night = () => Deaths(new List<int> { seat.pos }, LangRenSha_Stage.Stage_Null, Night);
                if (mNightShown)
                {
                    night();
                }
                else
                {
                    KillResult(night);
                }
            });
        }
        #endregion

        #region speeches
        private void Talk(LangRenSha_Stage stage, List<int> speakers, Action then)
        {
            Stage(stage, 0, null);
            mSpeakers = new Queue<int>(speakers);
            mAfterTalk = then;
            NextSpeaker();
        }

        private void NextSpeaker()
        {
            mSpeaker = -1;
            mForbid = false;
            if (mSpeakers.Count == 0)
            {
                mAfterTalk();
                return;
            }
            BattleSeat seat = SeatAt(mSpeakers.Dequeue());
            mSpeaker = seat.pos;
            float time = seat.online ? Time(mStage) : BotTalk;
            All("PlayerTalk", seat.pos, time * mScale, mSpeakers.Count > 0 ? mSpeakers.Peek() : -1);
            Wait(time, NextSpeaker);
        }

        public void TalkEnd(BattleSeat seat)
        {
            if (seat.pos == mSpeaker && mOnEnd != null)
            {
                Advance();
            }
        }

        public void AddTalkTime(BattleSeat seat)
        {
            if (seat.pos != mSpeaker)
            {
                return;
            }
            int time = TableBaseMgr.singleton.values.player_talk_time;
            mStageEnd = mStageEnd.AddSeconds(time * mScale);
            All("AddPlayerTalkTime", seat.pos, seat.pos, (int)(time * mScale));
        }

        // the speaker lets the others cut in, or not
        public void ForbidTalk(BattleSeat seat, bool is_forbid)
        {
            if (seat.pos == mSpeaker)
            {
                mForbid = is_forbid;
                All("ForbidPlayerTalk", seat.pos, is_forbid);
            }
        }

        // a player's voice out of turn: push-to-talk in the waiting room, or cutting into a speech
        public void Audio(BattleSeat seat, bool play)
        {
            if (!play)
            {
                All("StopAudio", seat.data.info.guid);
            }
            else if (!mForbid || seat.pos == mSpeaker)
            {
                All("PlayAudio", seat.data.info.guid, TimeMgr.singleton.second + TableBaseMgr.singleton.values.player_talk_time);
            }
        }

        // the living speak, from the sheriff's side in the order it chose, or from seat 1
        private void Day()
        {
            BattleSeat police = SeatAt(mPolice);
            mTalkOrder = 1;
            if (police == null || police.dead)
            {
                Speeches();
                return;
            }
            Stage(LangRenSha_Stage.Stage_Talk_Order, Speeches);
            Act(police);
        }

        public void TalkOrder(BattleSeat seat, int order)
        {
            if (mStage != LangRenSha_Stage.Stage_Talk_Order || seat.pos != mPolice || seat.acted)
            {
                return;
            }
            mTalkOrder = order < 0 ? -1 : 1;
            seat.acted = true;
            All("TalkOrder", mTalkOrder);
        }

        private void Speeches()
        {
            List<int> order = Alive().ConvertAll(s => s.pos);
            int i = order.IndexOf(mPolice);
            if (i >= 0)
            {
                if (mTalkOrder < 0)
                {
                    order.Reverse();
                    i = order.IndexOf(mPolice);
                }
                order = order.Skip(i + 1).Concat(order.Take(i + 1)).ToList();
            }
            Talk(LangRenSha_Stage.Stage_Player_Talk, order, Vote);
        }
        #endregion

        #region the vote
        private void Vote()
        {
            Stage(LangRenSha_Stage.Stage_Player_Vote, VoteEnd);
            List<int> targets = Alive().ConvertAll(s => s.pos);
            foreach (BattleSeat seat in Alive())
            {
                Act(seat);
                seat.Player("PlayerVote", (int)PlayerSkillType.Vote, new List<int>(targets));
            }
        }

        private void VoteEnd()
        {
            List<int> result = Tally(false);
            Stage(LangRenSha_Stage.Stage_Vote_Result, () => VoteOut(result.Count == 1 ? result[0] : -1));
            All("VoteResult", mVotes, mVoteResult, false);
        }

        // who voted whom (0: no one), and the most voted; the sheriff's vote counts one and a half
        private List<int> Tally(bool police)
        {
            Dictionary<int, List<int>> votes = new Dictionary<int, List<int>>();
            Dictionary<int, float> counts = new Dictionary<int, float>();
            foreach (BattleSeat seat in mActors)
            {
                if (!seat.acted)
                {
                    BotVote(seat, police);
                }
                int key = seat.choice > 0 ? seat.choice : 0;
                List<int> voters;
                if (!votes.TryGetValue(key, out voters))
                {
                    voters = new List<int>();
                    votes.Add(key, voters);
                }
                voters.Add(seat.pos);
                if (key > 0)
                {
                    float count;
                    counts.TryGetValue(key, out count);
                    counts[key] = count + (!police && seat.pos == mPolice ? 1.5f : 1f);
                }
            }
            float top = counts.Count > 0 ? counts.Values.Max() : 0;
            mVotes = votes;
            mVoteResult = counts.Where(c => c.Value == top).Select(c => c.Key).OrderBy(p => p).ToList();
            mVotePolice = police;
            return mVoteResult;
        }

        private void BotVote(BattleSeat seat, bool police)
        {
            BattleSeat aim;
            if (police)
            {
                aim = SeatAt(mCandidates.FirstOrDefault());
            }
            else if (seat.role == (int)PlayerType.Wolf)
            {
                aim = Alive().Find(s => s.role != (int)PlayerType.Wolf);
            }
            else
            {
                aim = Alive().FindLast(s => s != seat);
            }
            seat.choice = aim != null ? aim.pos : -1;
            seat.acted = true;
        }

        private void VoteOut(int pos)
        {
            List<int> dead = new List<int>();
            if (pos > 0)
            {
                dead.Add(pos);
                Die(pos);
                mDatas.Last().out_number = pos;
            }
            Stage(LangRenSha_Stage.Stage_Vote_Out, () =>
            {
                if (Over())
                {
                    return;
                }
                if (dead.Count > 0)
                {
                    Deaths(dead, LangRenSha_Stage.Stage_End_Talk, () => Stage(LangRenSha_Stage.Stage_End_Talk_Over, Night));
                }
                else
                {
                    Night();
                }
            });
            All("DeadList", dead);
        }

        // the last vote's result again, for the player who shows the ballot
        public void ShowVote(BattleSeat seat)
        {
            if (mVotes != null)
            {
                seat.Player("ShowVoteResult", mVotes, mVoteResult, mVotePolice);
            }
        }
        #endregion

        #region the end
        // no wolf left: the good win; no farmer or no god left: the wolves win
        private bool Over()
        {
            List<BattleSeat> alive = Alive();
            int win = 0;
            if (!alive.Exists(s => Group(s.role) == (int)PlayerGroup.Wolf))
            {
                win = (int)PlayerGroup.GoodMan;
            }
            else
            {
                foreach (int race in new[] { (int)PlayerRace.Farm, (int)PlayerRace.God })
                {
                    if (mSeats.Exists(s => Race(s.role) == race) && !alive.Exists(s => Race(s.role) == race))
                    {
                        win = (int)PlayerGroup.Wolf;
                    }
                }
            }
            if (win == 0)
            {
                return false;
            }
            End(win);
            return true;
        }

        private void End(int win)
        {
            mSpeakers.Clear();
            Dictionary<int, BattleRecordPlayer> players = new Dictionary<int, BattleRecordPlayer>();
            foreach (BattleSeat seat in mSeats)
            {
                PlayerInfo info = seat.data.info;
                players[seat.pos] = new BattleRecordPlayer
                {
                    ply_id = seat.role,
                    icon_id = info.icon_id,
                    name = info.name,
                    dead = seat.dead,
                    customIcon = info.customIcon,
                    guid = info.guid,
                    frame_id = info.frame_id,
                };
            }
            Stage(LangRenSha_Stage.Stage_Battle_End, Ready);
            foreach (BattleSeat seat in mSeats)
            {
                BattleRecords record = Record(win, players, seat.pos);
                seat.Scene("BattleOver", win, record);
                if (seat.player != null)
                {
                    seat.player.AddBattleRecord(record);
                }
            }
            // who left during the round has the record at home
            foreach (KeyValuePair<PlayerSession, int> left in mLeft)
            {
                BattleRecords record = Record(win, players, left.Value);
                left.Key.AddBattleRecord(record);
                left.Key.SendExpLv();
                left.Key.client.Send("BattleEndRecord", record);
                if (mHost.rooms.RoomOf(left.Key) == mRoom)
                {
                    mHost.rooms.Leave(left.Key);
                }
            }
            mLeft.Clear();
        }

        private BattleRecords Record(int win, Dictionary<int, BattleRecordPlayer> players, int pos)
        {
            return new BattleRecords
            {
                data_list = mDatas.ToList(),
                player_dic = players,
                my_number = pos,
                date_time = DateTime.Now,
                win_group = win,
                room_id = mRoom.roomId,
            };
        }

        // the room waits for the next round
        private void Ready()
        {
            mDay = 0;
            mPolice = -1;
            foreach (BattleSeat seat in mSeats)
            {
                seat.data.dead = false;
                seat.data.is_ready = seat.player == null;
                if (seat.player != null)
                {
                    seat.player.SendExpLv();
                }
            }
            // who left after the round's end had the record in the scene; it leaves the room now
            foreach (PlayerSession left in mLeft.Keys)
            {
                left.SendExpLv();
                if (mHost.rooms.RoomOf(left) == mRoom)
                {
                    mHost.rooms.Leave(left);
                }
            }
            mLeft.Clear();
            Stage(LangRenSha_Stage.Stage_Begin_Ready, 0, null);
        }

        #endregion
    }
}
