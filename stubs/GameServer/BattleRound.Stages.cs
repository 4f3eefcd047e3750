// A stand-in for the game's battle server, not the real one: the round's stages. Once every player
// in the seats is ready it deals the roles from the room table's list and runs the stages in the
// LangRenSha_Stage order BattleMainUI.BattleStage follows, each for its process-table time (times
// battle_time_percent), or until every seat it waits for has acted. Bots, and players who left or
// lost their link, act by a fixed simple rule; the night's deaths, the votes' results and the winner
// come from the choices made.
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using Game.Data;

namespace GameServer
{
    public partial class BattleRound
    {
        private Random mRandom;
        private float mScale;
        private LangRenSha_Stage mStage = LangRenSha_Stage.Stage_Begin_Ready;
        private int mDay;
        private DateTime mStageStart;
        private DateTime mStageEnd;
        // what the stage leads to when its time is up or all of mActors have acted
        private Action mOnEnd;
        private List<BattleSeat> mActors = new List<BattleSeat>();
        private int mPolice = -1;
        // the night
        private int mKill = -1;
        private int mGuard = -1;
        private int mLastGuard = -1;
        private int mPoison = -1;
        private bool mSaved;
        private bool mSaveUsed;
        private bool mDrugUsed;
        // the witch has been offered the poison tonight
        private bool mWitchDrug;
        private bool mNightShown;
        private List<int> mNightDead = new List<int>();
        private List<int> mChecked = new List<int>();
        // the sheriff's election
        private List<int> mCandidates = new List<int>();
        private List<int> mApplied = new List<int>();
        // speeches
        private Queue<int> mSpeakers = new Queue<int>();
        private int mSpeaker = -1;
        private Action mAfterTalk;
        private int mTalkOrder = 1;
        // the last vote, which ShowVote shows again
        private Dictionary<int, List<int>> mVotes;
        private List<int> mVoteResult;
        private bool mVotePolice;
        // the record, a BattleData a day (the night before it and the day) with seat numbers
        private List<BattleData> mDatas;
        // who left during the round, and their seats
        private Dictionary<PlayerSession, int> mLeft = new Dictionary<PlayerSession, int>();

        // each loop of the server
        public void Update()
        {
            CreateLater();
            if (!started)
            {
                Seat();
                if (mSeats.Exists(s => s.player != null) && mSeats.TrueForAll(s => s.player == null || (s.online && s.data.is_ready)))
                {
                    Start();
                }
                return;
            }
            DateTime now = DateTime.UtcNow;
            if (mOnEnd != null && (now >= mStageEnd
                || (mActors.Count > 0 && now >= mStageStart.AddSeconds(1) && mActors.TrueForAll(a => a.acted || !a.online))))
            {
                Advance();
            }
        }

        private void Advance()
        {
            Action next = mOnEnd;
            mOnEnd = null;
            next();
        }

        private float Time(LangRenSha_Stage stage)
        {
            Process_TableItem item = TableBaseMgr.singleton._Process_Table.GetItemByID((int)stage);
            return item != null ? item.time : 5;
        }

        private void Stage(LangRenSha_Stage stage, Action onEnd)
        {
            Stage(stage, Time(stage), onEnd);
        }

        private void Stage(LangRenSha_Stage stage, float seconds, Action onEnd)
        {
            mStage = stage;
            mActors.Clear();
            All("BattleStage", (int)stage, mDay);
            Wait(seconds, onEnd);
        }

        private void Wait(float seconds, Action onEnd)
        {
            mStageStart = DateTime.UtcNow;
            mStageEnd = mStageStart.AddSeconds(seconds * mScale);
            mOnEnd = onEnd;
        }

        // a seat the stage waits for
        private void Act(BattleSeat seat)
        {
            seat.acted = false;
            seat.choice = -1;
            mActors.Add(seat);
        }

        private List<BattleSeat> Alive()
        {
            return mSeats.FindAll(s => !s.dead);
        }

        private int Group(int role)
        {
            Player_TableItem item = TableBaseMgr.singleton._Player_Table.GetItemByID(role);
            return item != null ? item.group : (role == (int)PlayerType.Wolf ? (int)PlayerGroup.Wolf : (int)PlayerGroup.GoodMan);
        }

        private int Race(int role)
        {
            Player_TableItem item = TableBaseMgr.singleton._Player_Table.GetItemByID(role);
            if (item != null)
            {
                return item.race;
            }
            return role == (int)PlayerType.Farmer ? (int)PlayerRace.Farm : role == (int)PlayerType.Wolf ? (int)PlayerRace.Wolf : (int)PlayerRace.God;
        }

        private BattleSeat Role(PlayerType role)
        {
            return mSeats.Find(s => s.role == (int)role && !s.dead);
        }

        #region start
        private void Start()
        {
            Room_TableItem row = mRoom.row;
            List<int> roles = new List<int>();
            for (int i = 0; row != null && i < row.players.Length; i++)
            {
                for (int n = 0; n < row.players[i]; n++)
                {
                    roles.Add(i + 1);
                }
            }
            while (roles.Count < mSeats.Count)
            {
                roles.Add((int)PlayerType.Farmer);
            }
            roles = roles.OrderBy(r => mRandom.Next()).ToList();
            mDatas = new List<BattleData>();
            foreach (BattleSeat seat in mSeats)
            {
                seat.data.ply_id = roles[seat.pos - 1];
                seat.data.dead = false;
            }
            mDay = 0;
            mPolice = -1;
            mLastGuard = -1;
            mSaveUsed = mDrugUsed = false;
            mChecked.Clear();
            mLeft.Clear();
            mVotes = null;
            All("BattleStart");
            Stage(LangRenSha_Stage.Stage_Buy_Role, CharRandom);
            foreach (BattleSeat seat in mSeats)
            {
                if (seat.player != null)
                {
                    seat.Player("ShowBuyRole", roles[mRandom.Next(roles.Count)]);
                }
            }
        }

        // during Stage_Buy_Role a player buys a role from another seat with the rmb it has
        public void BuyRole(BattleSeat seat, int role_id)
        {
            Player_TableItem item = TableBaseMgr.singleton._Player_Table.GetItemByID(role_id);
            BattleSeat other = mSeats.Find(s => s.role == role_id && s != seat);
            if (mStage != LangRenSha_Stage.Stage_Buy_Role || item == null || other == null || seat.player == null
                || seat.player.data.baseInfo.rmb < item.price)
            {
                return;
            }
            seat.player.data.baseInfo.rmb -= item.price;
            seat.player.client.Send("UpdatePlayerRmb", seat.player.data.baseInfo.rmb);
            other.data.ply_id = seat.role;
            seat.data.ply_id = role_id;
        }

        // every seat's role: the client shows its own and, to a wolf, the wolves'
        private void CharRandom()
        {
            Stage(LangRenSha_Stage.Stage_Char_Random, Night);
            Dictionary<int, int> chars = new Dictionary<int, int>();
            foreach (BattleSeat seat in mSeats)
            {
                chars[seat.pos] = seat.role;
            }
            All("PlayerChars", chars);
        }

        // the wolves' night talk goes to the other wolves
        public void WolfTalk(BattleSeat seat, int talk_id, int target_id, int role_id)
        {
            if (seat.role != (int)PlayerType.Wolf)
            {
                return;
            }
            foreach (BattleSeat wolf in mSeats.FindAll(s => s.role == (int)PlayerType.Wolf))
            {
                wolf.Player("WolfTalk", seat.pos, talk_id, target_id, role_id);
            }
        }
        #endregion

        #region the night
        private void Night()
        {
            Stage(LangRenSha_Stage.Stage_Day_To_Night, NightBefore);
        }

        // the wolves, the guard and the seer choose
        private void NightBefore()
        {
            mKill = mGuard = mPoison = -1;
            mSaved = false;
            mNightShown = false;
            mNightDead.Clear();
            mDatas.Add(new BattleData());
            Room_TableItem row = mRoom.row;
            Stage(LangRenSha_Stage.Stage_Night_Before, row != null && row.night_time > 0 ? row.night_time : Time(LangRenSha_Stage.Stage_Night_Before), NightAfter);
            int wolfTime = (int)((row != null && row.wolf_time > 0 ? row.wolf_time : Time(LangRenSha_Stage.Stage_Night_Before)) * mScale);
            foreach (BattleSeat seat in Alive())
            {
                switch ((PlayerType)seat.role)
                {
                    case PlayerType.Wolf:
                        Act(seat);
                        seat.Player("StartWolfKill", wolfTime);
                        break;
                    case PlayerType.Guard:
                        Act(seat);
                        seat.Player("StartGuard", mLastGuard);
                        break;
                    case PlayerType.Seer:
                        Act(seat);
                        seat.Player("StartSeer");
                        break;
                }
            }
        }

        // the wolves' kill is known; the witch saves or poisons
        private void NightAfter()
        {
            foreach (BattleSeat seat in mActors)
            {
                if (!seat.acted)
                {
                    BotNight(seat);
                }
                seat.Player("SkillOptEnd");
            }
            List<int> picks = mSeats.FindAll(s => s.role == (int)PlayerType.Wolf && !s.dead && s.choice > 0).ConvertAll(s => s.choice);
            mKill = picks.Count == 0 ? -1 : picks.GroupBy(p => p).OrderByDescending(g => g.Count()).ThenBy(g => g.Key).First().Key;
            BattleSeat guard = Role(PlayerType.Guard);
            mGuard = guard != null ? guard.choice : -1;
            mLastGuard = mGuard;
            mDatas.Last().kill_number = mKill;
            Stage(LangRenSha_Stage.Stage_Night_After, NightEnd);
            BattleSeat witch = Role(PlayerType.Witch);
            mWitchDrug = mSaveUsed;
            if (witch != null && (!mSaveUsed || !mDrugUsed))
            {
                Act(witch);
                if (!mWitchDrug)
                {
                    witch.Player("StartWitchSave", mKill);
                }
                else
                {
                    witch.Player("StartWitchDrug");
                }
            }
        }

        private void NightEnd()
        {
            BattleSeat witch = Role(PlayerType.Witch);
            if (witch != null && mActors.Contains(witch))
            {
                if (!witch.acted)
                {
                    BotNight(witch);
                }
                witch.Player("SkillOptEnd");
            }
            if (mKill > 0 && !mSaved && mKill != mGuard)
            {
                mNightDead.Add(mKill);
            }
            if (mPoison > 0 && !mNightDead.Contains(mPoison))
            {
                mNightDead.Add(mPoison);
            }
            mNightDead.Sort();
            mDay++;
            Stage(LangRenSha_Stage.Stage_Night_To_Day, Morning);
        }

        private void Morning()
        {
            if (mDay == 1 && mRoom.row != null && mRoom.row.police == 1)
            {
                PoliceApplyStage();
            }
            else
            {
                KillResult(Day);
            }
        }

        // the night's deaths are told; then the dead's shots, badge and last words, and then
        private void KillResult(Action then)
        {
            mNightShown = true;
            Stage(LangRenSha_Stage.Stage_Kill_Result, () =>
            {
                if (!Over())
                {
                    Deaths(new List<int>(mNightDead), mDay == 1 ? LangRenSha_Stage.Stage_Dead_Talk : LangRenSha_Stage.Stage_Null, then);
                }
            });
            foreach (int pos in mNightDead)
            {
                Die(pos);
            }
            mDatas.Last().dead_numbers.AddRange(mNightDead);
            All("DeadList", new List<int>(mNightDead));
        }

        public void UseSkill(BattleSeat seat, int id, int target)
        {
            if (!mActors.Contains(seat) || seat.acted || seat.dead && id != (int)PlayerSkillType.DeadKill && id != (int)PlayerSkillType.Badge)
            {
                return;
            }
            BattleSeat aim = SeatAt(target);
            switch ((PlayerSkillType)id)
            {
                case PlayerSkillType.Kill:
                    if (mStage != LangRenSha_Stage.Stage_Night_Before || seat.role != (int)PlayerType.Wolf || aim == null || aim.dead)
                    {
                        return;
                    }
                    foreach (BattleSeat wolf in mSeats.FindAll(s => s.role == (int)PlayerType.Wolf))
                    {
                        wolf.Player("KillPlayer", seat.pos, target);
                    }
                    break;
                case PlayerSkillType.Seer:
                    if (mStage != LangRenSha_Stage.Stage_Night_Before || seat.role != (int)PlayerType.Seer || aim == null || aim == seat)
                    {
                        return;
                    }
                    Check(seat, aim);
                    break;
                case PlayerSkillType.Defene:
                    if (mStage != LangRenSha_Stage.Stage_Night_Before || seat.role != (int)PlayerType.Guard || (aim != null && target == mLastGuard))
                    {
                        return;
                    }
                    if (aim != null)
                    {
                        mDatas.Last().guard_number = target;
                    }
                    break;
                case PlayerSkillType.Save:
                    if (mStage != LangRenSha_Stage.Stage_Night_After || seat.role != (int)PlayerType.Witch || mWitchDrug)
                    {
                        return;
                    }
                    if (target > 0 && target == mKill && (target != seat.pos || mDay == 0))
                    {
                        Save(seat);
                        break;
                    }
                    if (!mDrugUsed)
                    {
                        // no save: the poison is offered next
                        mWitchDrug = true;
                        seat.Player("StartWitchDrug");
                        return;
                    }
                    break;
                case PlayerSkillType.Drug:
                    if (mStage != LangRenSha_Stage.Stage_Night_After || seat.role != (int)PlayerType.Witch || !mWitchDrug)
                    {
                        return;
                    }
                    if (aim != null && !aim.dead)
                    {
                        Poison(seat, target);
                    }
                    break;
                case PlayerSkillType.DeadKill:
                    if (mStage != LangRenSha_Stage.Stage_Dead_Skill || seat.role != (int)PlayerType.Hunter || (aim != null && aim.dead))
                    {
                        return;
                    }
                    break;
                case PlayerSkillType.Badge:
                    if (mStage != LangRenSha_Stage.Stage_Police_Change || seat.pos != mPolice || (aim != null && aim.dead))
                    {
                        return;
                    }
                    break;
                case PlayerSkillType.Vote:
                    if (mStage != LangRenSha_Stage.Stage_Player_Vote)
                    {
                        return;
                    }
                    break;
                case PlayerSkillType.PoliceVote:
                    if (mStage != LangRenSha_Stage.Stage_Police_Vote || (aim != null && !mCandidates.Contains(target)))
                    {
                        return;
                    }
                    break;
                default:
                    return;
            }
            seat.choice = aim != null ? target : -1;
            seat.acted = true;
        }

        private void Check(BattleSeat seer, BattleSeat aim)
        {
            mChecked.Add(aim.pos);
            mDatas.Last().check_number = aim.pos;
            mDatas.Last().is_good = Group(aim.role) == (int)PlayerGroup.GoodMan;
            seer.Player("PlayerGroup", aim.pos, Group(aim.role));
        }

        private void Save(BattleSeat witch)
        {
            mSaved = true;
            mSaveUsed = true;
            mDatas.Last().save_number = mKill;
        }

        private void Poison(BattleSeat witch, int target)
        {
            mPoison = target;
            mDrugUsed = true;
            mDatas.Last().drug_number = target;
        }

        // the bots' night: wolves follow a living player wolf's pick of this night or kill the lowest good seat; the guard
        // guards the lowest seat it did not guard last; the seer checks the lowest unchecked seat;
        // the witch saves the first kill that is not her own and keeps her poison
        private void BotNight(BattleSeat seat)
        {
            switch ((PlayerType)seat.role)
            {
                case PlayerType.Wolf:
                    BattleSeat led = mSeats.Find(s => s.role == (int)PlayerType.Wolf && mActors.Contains(s) && s.online && s.acted && s.choice > 0);
                    BattleSeat prey = Alive().Find(s => s.role != (int)PlayerType.Wolf);
                    seat.choice = led != null ? led.choice : prey != null ? prey.pos : -1;
                    break;
                case PlayerType.Guard:
                    BattleSeat ward = Alive().Find(s => s.pos != mLastGuard);
                    seat.choice = ward != null ? ward.pos : -1;
                    if (ward != null)
                    {
                        mDatas.Last().guard_number = ward.pos;
                    }
                    break;
                case PlayerType.Seer:
                    BattleSeat aim = Alive().Find(s => s != seat && !mChecked.Contains(s.pos));
                    if (aim != null)
                    {
                        Check(seat, aim);
                    }
                    break;
                case PlayerType.Witch:
                    if (!mSaveUsed && !mWitchDrug && mKill > 0 && mKill != seat.pos)
                    {
                        Save(seat);
                    }
                    break;
            }
            seat.acted = true;
        }
        #endregion
    }
}
