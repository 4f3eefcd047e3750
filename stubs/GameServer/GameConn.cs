// A stand-in for the game's game server, not the real one: one client connection. It answers
// IPlayerNetObject through IClientNetObject on the connection's own queue and sets the player's
// queue (kept across connections) as Next once the client is verified.
using System;
using System.Collections.Generic;
using Game;
using Game.Data;
using Game.Net;
using Game.NetObject;

namespace GameServer
{
    /// <summary>
    /// One client connection: Verify finds the account only by the latest check token the login
    /// side issued. A reconnect with the same player guid resumes both queues from the client's
    /// last received ID and answers ReLogin, or answers ToLogin if that fails. A first login
    /// without a player asks the client to create one. Attach closes the player's earlier
    /// connection and makes the player's queue Next, and OnClose clears the player's conn only
    /// while it is still this one.
    /// </summary>
    public class GameConn : ServerNetChannelSink, IPlayerNetObject
    {
        private GameHost mHost;
        private IMessageSender mToClient;
        private GameHost.Account mAccount;

        public GameConn(GameHost host, IChannel channel)
            : base(host, channel)
        {
            mHost = host;
            AddReciver(typeof(IPlayerNetObject), this);
            mToClient = CreateSender(typeof(IClientNetObject));
            SetReciveActiveTimeOut(60);
        }

        public void ClientLog(LogLevel logLevel, string text)
        {
            MyLog.Log("client log {0}: {1}", logLevel, text);
        }

        public void SendDevices(DevicesData device)
        {
        }

        public void ClientReturnDevice(DevicesData detail, DevicesDetailData deviceDetail)
        {
        }

        public void Verify(bool bFirstLogin, uint _ClientReciveID, Dictionary<string, string> values)
        {
            string account, check, guid;
            values.TryGetValue("account", out account);
            values.TryGetValue("login_check", out check);
            values.TryGetValue("guid", out guid);
            mAccount = mHost.FindAccount(account, check);
            if (mAccount == null)
            {
                MyLog.LogWarning("verify {0}: check not issued", account);
                mToClient.PostSend("VerifyCallBack", VerifyError.CheckFail);
                return;
            }
            PlayerSession player = mAccount.player;
            if (!bFirstLogin)
            {
                // the same player comes back: both queues resume where the other side stands
                if (player != null && player.queue != null && guid == player.guid.ToString()
                    && player.queue.messageQueue.ReSendAll(_ClientReciveID))
                {
                    Attach(player);
                    mToClient.PostSend("ReLogin", player.queue.messageQueue.nextReciveID);
                }
                else
                {
                    mToClient.PostSend("ToLogin");
                }
                return;
            }
            if (player == null)
            {
                mToClient.PostSend("RequestCreatePlayer");
                return;
            }
            Login(player);
        }

        public void CreatePlayer(string name, string customIcon, int iconId, bool isSdkInfo)
        {
            if (mAccount == null)
            {
                return;
            }
            if (mAccount.player != null)
            {
                Login(mAccount.player);
                return;
            }
            eCreatePlayerResult result = mHost.CheckName(name, null);
            if (result != eCreatePlayerResult.Success)
            {
                mToClient.PostSend("CreatePlayerResult", (int)result, Guid.Empty);
                return;
            }
            PlayerSession player = mHost.CreatePlayer(mAccount, name, customIcon, iconId);
            mToClient.PostSend("CreatePlayerResult", (int)result, player.guid);
            Login(player);
        }

        // a first login: the client starts a fresh player queue, and so does the server
        private void Login(PlayerSession player)
        {
            player.NewQueue(server.send_pool);
            player.RollGiftPackDay();
            Attach(player);
            mToClient.PostSend("SysTime", DateTime.Now);
            mToClient.PostSend("Login", player.data);
            player.data.isFirstJoinGame = false;
        }

        private void Attach(PlayerSession player)
        {
            if (player.conn != null && player.conn != this)
            {
                player.conn.Next = null;
                player.conn.Close();
            }
            player.conn = this;
            Next = player.queue;
        }

        protected override void OnClose()
        {
            base.OnClose();
            if (mAccount != null && mAccount.player != null && mAccount.player.conn == this)
            {
                mAccount.player.conn = null;
            }
            Next = null;
        }
    }
}
