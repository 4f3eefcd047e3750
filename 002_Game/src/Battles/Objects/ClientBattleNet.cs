/*
 * The connection to the battle server for one battle scene, made by Player.EnterBattleScene. On
 * every connect it verifies the scene, the player and the check flag the game server handed out;
 * a reconnect passes the local player's next expected message id so the server can resume.
 * The server then starts the scene (EnterSceneStart → SceneMgr.CreateStage), and after the client
 * reports EnterSceneSuccess it sends the seats (EnterSceneEnd), from which the scene builds its
 * players; from then on battle messages go to the local PlayerObj's queue, which is set as Next.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Game.Battles.Datas;
using Game.Battles.Scenes;
using Game.Messages;
using Game.NetObject;

namespace Game.Battles.Objects
{
    public class ClientBattleNet : ClientNet, IClientBattlePlayerNet, ISingleton
    {
        static ClientBattleNet s_singleton;

        IMessageSender mSender;

        /// <summary>
        /// Guid of the battle scene this connection is for.
        /// </summary>
        public Guid scene_id;

        /// <summary>
        /// Check value the game server gave with the scene; the battle server verifies it.
        /// </summary>
        public int check_flag;

        const int RECONNECT_INTERVAL = 2;

        public ClientBattleNet()
            : base(MainLogic.singleton.pool_2K, "battle net")
        {
            s_singleton = this;
            AddReciver(typeof(IClientBattlePlayerNet), this);
            mSender = CreateSender(typeof(IServerBattlePlayerNet));
            SetReciveActiveTimeOut(TableMgr.singleton.values.battle_client_alive_timeout);
            SetActiveCycleTime(TableMgr.singleton.values.battle_client_alive_cycle_time);
            SetReConnectInterval(RECONNECT_INTERVAL);
        }

        public static ClientBattleNet singleton { get { return s_singleton; } }

        /// <summary>
        /// Stops reconnecting and closes the link; the battle is over for this client.
        /// </summary>
        public void ClearSingleton()
        {
            if (s_singleton == this)
                s_singleton = null;
            SetReConnectInterval(0);
            Close();
        }

        /// <summary>
        /// The address as dotted IPv4 text: a literal address is returned as it is, a host name is
        /// resolved. Returns an empty string when it cannot be resolved.
        /// </summary>
        public string ParseIP(string ip)
        {
            if (string.IsNullOrEmpty(ip))
                return string.Empty;
            IPAddress address;
            if (IPAddress.TryParse(ip, out address))
                return address.ToString();
            try
            {
                foreach (IPAddress item in Dns.GetHostAddresses(ip))
                {
                    if (item.AddressFamily == AddressFamily.InterNetwork)
                        return item.ToString();
                }
            }
            catch (Exception e)
            {
                MyLog.LogError("ParseIP {0} error:{1}", ip, e.Message);
            }
            return string.Empty;
        }

        public void Send(string funName, params object[] args)
        {
            mSender.PostSend(funName, args);
        }

        public IAsyncCall SendR(string funName, params object[] args)
        {
            return mSender.Send(funName, args);
        }

        public void VideoLogAndSend(string msg)
        {
            MyLog.Log("VideoLog:{0}", msg);
            Send("VideoLog", msg);
        }

        static PlayerObj scenePlayer
        {
            get
            {
                SceneBase scene = SceneMgr.singleton.curScene;
                return scene != null ? scene.player : null;
            }
        }

        /// <summary>
        /// The first connect of a battle verifies as a new entry; once the local player exists
        /// the server is asked to resume its queue from the next id this client expects.
        /// </summary>
        protected override void OnConnected()
        {
            base.OnConnected();
            PlayerObj player = scenePlayer;
            bool isFirstLogin = player == null;
            uint nextReciveID = isFirstLogin ? 0u : player.msgQueue.nextReciveID;
            Guid scene = scene_id;
            SendR("Verify", scene_id, Player.Me.guid, check_flag, isFirstLogin, nextReciveID).OnResult = (object ret) =>
            {
                if (ret is bool && (bool)ret)
                {
                    MyLog.Log("battle verify ok scene:{0}", scene);
                    return;
                }
                MyLog.LogError("battle verify fail scene:{0}", scene);
                if (s_singleton == this)
                {
                    ClearSingleton();
                    if (SceneMgr.singleton.curScene is BattleScene)
                        SceneMgr.singleton.CreateHomland(false);
                }
            };
        }

        protected override void OnClose()
        {
            base.OnClose();
            Next = null;
            SceneBase scene = SceneMgr.singleton != null ? SceneMgr.singleton.curScene : null;
            if (scene is BattleScene)
                scene.OnBattlePlayerNetClose();
        }

        public void EnterSceneStart(SceneAsyncData sceneInfo)
        {
            MyLog.Log("EnterSceneStart scene:{0},room:{1}", sceneInfo.guid, sceneInfo.room_id);
            SceneMgr.singleton.CreateStage(sceneInfo);
        }

        public void EnterSceneEnd(ScenePlayersData players)
        {
            SceneBase scene = SceneMgr.singleton.curScene;
            if (!(scene is BattleScene))
            {
                MyLog.LogError("EnterSceneEnd without battle scene:{0}", scene);
                return;
            }
            scene.EnterSceneEnd(players);
            if (scene.player != null)
                Next = scene.player.messageSink;
            else
                MyLog.LogError("EnterSceneEnd not find self in scene:{0}", scene_id);
        }

        /// <summary>
        /// The server kept the session: reattach the local player's queue and send again what
        /// the server has not received.
        /// </summary>
        public void ReLogin(uint serialNumber)
        {
            MyLog.Log("battle ReLogin {0}", serialNumber);
            PlayerObj player = scenePlayer;
            if (player == null)
            {
                ToLogin();
                return;
            }
            Next = player.messageSink;
            if (!player.msgQueue.ReSendAll(serialNumber))
                ToLogin();
        }

        /// <summary>
        /// The server cannot resume this battle: leave it and go home.
        /// </summary>
        public void ToLogin()
        {
            MyLog.Log("battle ToLogin scene:{0}", scene_id);
            ClearSingleton();
            if (SceneMgr.singleton.curScene is BattleScene)
                SceneMgr.singleton.CreateHomland(false);
        }
    }
}
