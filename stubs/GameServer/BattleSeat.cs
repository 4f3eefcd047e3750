// A stand-in for the game's battle server, not the real one: one seat of a round, a player's or a bot's.
// A player's seat answers IServerBattlePlayer on its own ensure queue (the client's PlayerObj queue talks
// to it), which is the battle connection's Next while the player is in the scene.
using System;
using Game;
using Game.Battles.Datas;
using Game.NetObject;

namespace GameServer
{
    public class BattleSeat : IServerBattlePlayer
    {
        private BattleRound mRound;

        public PlayerBattleAsyncData data;
        // null for a bot
        public PlayerSession player;
        public BattleConn conn;
        public NetQueueBaseObject queue;
        public IMessageSender toPlayer;
        public IMessageSender toScene;
        // the night's or vote's choice: a seat, or -1 for none; acted once it is made
        public int choice = -1;
        public bool acted;

        public BattleSeat(BattleRound round, PlayerBattleAsyncData _data, PlayerSession _player)
        {
            mRound = round;
            data = _data;
            player = _player;
        }

        public int pos { get { return data.pos; } }
        public int role { get { return data.ply_id; } }
        public bool dead { get { return data.dead; } }
        // a seat whose player plays it from the scene; the others the round plays by the bots' rule
        public bool online { get { return player != null && conn != null; } }

        public void Open(IArrayPool<byte> pool)
        {
            queue = new NetQueueBaseObject(pool, eNetQueueType.Ensure);
            queue.AddReciver(typeof(IServerBattlePlayer), this);
            toPlayer = queue.CreateSender(typeof(IClientBattlePlayer));
            toScene = queue.CreateSender(typeof(IClientBattleScene));
        }

        public void Scene(string funName, params object[] args)
        {
            if (toScene != null)
            {
                toScene.Send(funName, args);
            }
        }

        public void Player(string funName, params object[] args)
        {
            if (toPlayer != null)
            {
                toPlayer.Send(funName, args);
            }
        }

        #region IServerBattlePlayer
        public void PoliceApply()
        {
            mRound.PoliceApply(this, true);
        }

        public void PoliceGiveUp()
        {
            mRound.PoliceApply(this, false);
        }

        public void TalkOrder(int order)
        {
            mRound.TalkOrder(this, order);
        }

        public void UseSkill(int id, int target_pos)
        {
            mRound.UseSkill(this, id, target_pos);
        }

        public void CreateVideoRoomResult(string roomid)
        {
            mRound.VideoRoom(this, roomid);
        }

        public void CreateVideoRoomResultError(string msg)
        {
        }

        public void JoinVideoSuccessResult(string sn)
        {
            mRound.VideoJoined(this, sn);
        }

        public void TalkEnd()
        {
            mRound.TalkEnd(this);
        }

        public void KillSelf()
        {
            mRound.KillSelf(this);
        }

        public void WolfTalk(int talk_id, int target_id, int role_id)
        {
            mRound.WolfTalk(this, talk_id, target_id, role_id);
        }

        public bool ExitBattle()
        {
            return mRound.ExitBattle(this);
        }

        public void PlayAudio()
        {
            mRound.Audio(this, true);
        }

        public void StopAudio()
        {
            mRound.Audio(this, false);
        }

        public void ShowVote()
        {
            mRound.ShowVote(this);
        }

        public void BattleReady(bool ready)
        {
            mRound.BattleReady(this, ready);
        }

        public void RemovePlayer(int pos)
        {
            mRound.RemovePlayer(this, pos);
        }

        public void BattleStartMatch(bool start)
        {
            mRound.StartMatch(this, start);
        }

        public void PlayerChangeGameMode(int mode)
        {
            mRound.ChangeGameMode(this, mode);
        }

        public void AddTalkTime()
        {
            mRound.AddTalkTime(this);
        }

        public void PlayerOpt()
        {
            mRound.PlayerOpt(this);
        }

        public void ForbidTalk(bool is_forbid)
        {
            mRound.ForbidTalk(this, is_forbid);
        }

        public int TipoffVictim(int pos, int nReason)
        {
            return mRound.Tipoff(this, pos, nReason);
        }

        public void BuyRole(int role_id)
        {
            mRound.BuyRole(this, role_id);
        }

        public void Test(int i)
        {
        }
        #endregion
    }
}
