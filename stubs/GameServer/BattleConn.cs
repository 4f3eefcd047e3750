// A stand-in for the game's battle server, not the real one: one client's battle connection. It
// answers IServerBattlePlayerNet on the connection's own queue: a verified player is sent the scene
// (EnterSceneStart), and once its client has loaded it, the seats (EnterSceneEnd); then the round
// takes the player in and sets its seat's queue as Next.
using System;
using Game;
using Game.Net;
using Game.NetObject;

namespace GameServer
{
    public class BattleConn : ServerNetChannelSink, IServerBattlePlayerNet
    {
        private BattleHost mHost;
        private IMessageSender mToClient;
        private Room mRoom;
        private PlayerSession mPlayer;

        public BattleConn(BattleHost host, IChannel channel)
            : base(host, channel)
        {
            mHost = host;
            AddReciver(typeof(IServerBattlePlayerNet), this);
            mToClient = CreateSender(typeof(IClientBattlePlayerNet));
            SetReciveActiveTimeOut(60);
        }

        public PlayerSession player { get { return mPlayer; } }

        public bool Verify(Guid scene_id, Guid guid, int check_id, bool isFirstLogin, uint nextReciveID)
        {
            mPlayer = mHost.Verify(scene_id, guid, check_id, out mRoom);
            if (mPlayer == null)
            {
                MyLog.LogWarning("battle verify {0} scene {1}: not admitted", guid, scene_id);
                return false;
            }
            if (!isFirstLogin)
            {
                // the same client after a lost link: its seat's queue resumes, else the client goes home
                if (mRoom.round.Resume(this, mPlayer, nextReciveID))
                {
                    mToClient.PostSend("ReLogin", Next.messageQueue.nextReciveID);
                }
                else
                {
                    mToClient.PostSend("ToLogin");
                }
                return true;
            }
            mToClient.PostSend("EnterSceneStart", mRoom.round.SceneData());
            return true;
        }

        public void EnterSceneSuccess()
        {
            if (mPlayer == null || mRoom.round == null)
            {
                return;
            }
            mRoom.round.Enter(this, mPlayer);
            mToClient.PostSend("EnterSceneEnd", mRoom.round.PlayersData(mPlayer));
        }

        public void VideoLog(string msg)
        {
            MyLog.Log("video log {0}: {1}", mPlayer != null ? mPlayer.data.baseInfo.name : "?", msg);
        }

        protected override void OnClose()
        {
            base.OnClose();
            if (mRoom != null && mRoom.round != null)
            {
                mRoom.round.Leave(this);
            }
            Next = null;
        }
    }
}
