using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Game.Data;
using Game.Messages;
using Game.NetObject;
using GameServer;
using Newtonsoft.Json;
using Xunit;

namespace Game.Tests
{
    // shares the Transport collection: it uses the same process-wide registry and timers
    [Collection("Transport")]
    public class GameServerTests : IDisposable
    {
        class TestClient : ClientNet, IClientNetObject
        {
            public List<string> got = new List<string>();
            public PlayerAsyncData login;
            public IMessageSender toServer;
            Dictionary<string, string> mVerify;

            public TestClient(string account, string check)
                : base(MainLogic.singleton.pool_2K, "test client")
            {
                AddReciver(typeof(IClientNetObject), this);
                toServer = CreateSender(typeof(IPlayerNetObject));
                mVerify = new Dictionary<string, string> { { "platID", "0" }, { "account", account }, { "login_check", check } };
            }

            protected override void OnConnected()
            {
                base.OnConnected();
                toServer.PostSend("Verify", true, 0u, mVerify);
            }

            public void RequestCreatePlayer() { got.Add("RequestCreatePlayer"); }
            public void CreatePlayerResult(int result, Guid guid) { got.Add("CreatePlayerResult " + (eCreatePlayerResult)result); }
            public void Login(PlayerAsyncData data) { got.Add("Login " + data.baseInfo.name); login = data; }
            public void SysTime(DateTime sysTime) { got.Add("SysTime"); }
            public void VerifyCallBack(VerifyError error) { got.Add("VerifyCallBack " + error); }
            public void ReLogin(uint serialNumber) { }
            public void ExitGame() { }
            public void ToLogin() { }
            public void NotifyVersion(string exeVersion, string resVersion) { }
            public void ServerBusy() { }
            public void DisableLogin(int time) { }
            public void GetDeviceDetail() { }
            public void ReturnNeedLevel() { }
            public void ReturnPrison() { }
        }

        GameHost host;
        int httpPort;
        int gamePort;
        List<TestClient> clients = new List<TestClient>();

        public GameServerTests()
        {
            if (TimeMgr.singleton == null)
                new TimeMgr();
            if (MainLogic.singleton == null)
                new MainLogic();
            if (GameRemotingTypeMgr.singleton == null)
                new GameRemotingTypeMgr();
            GameRemotingTypeMgr.singleton.RegAssembly(typeof(IPlayer).Assembly);

            httpPort = FreePort();
            gamePort = FreePort();
            host = new GameHost(Settings.Load("", new[] { "host=127.0.0.1", "http_port=" + httpPort, "game_port=" + gamePort, "player_address=1" }));
            host.Start();
        }

        public void Dispose()
        {
            foreach (var client in clients)
            {
                client.SetReConnectInterval(0);
                client.Close();
            }
            host.Stop();
        }

        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        void Pump(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.ElapsedMilliseconds < 10000, "timed out: " + string.Join(" / ", clients.ConvertAll(c => string.Join(",", c.got))));
                MainLogic.singleton.UpdateRun();
                TimeMgr.singleton.Update();
                host.Update(TimeMgr.singleton.curTime);
                foreach (var client in clients)
                    client.Update(TimeMgr.singleton.curTime);
                Thread.Sleep(5);
            }
        }

        // the client's way in: Login_V2 over HTTP, then Verify with the account and check it gave
        TestClient LoginAs(string account)
        {
            var arg = new GameToLoginDataV2 { exeVersion = "1", resVersion = "", systemType = "Android", config = new List<KVInfo> { new KVInfo { key = "account", v = account } } };
            string url = string.Format("http://127.0.0.1:{0}/api/Login_V2?arg={1}", httpPort, Uri.EscapeUriString(JsonConvert.SerializeObject(arg)));
            var reply = JsonConvert.DeserializeObject<LoginData_V1>(new WebClient().DownloadString(url));
            Assert.Equal(account, reply.account);
            Assert.Equal(gamePort, reply.port);
            Assert.True(string.IsNullOrEmpty(reply.downloadData.exeUrl) && string.IsNullOrEmpty(reply.downloadData.resVersion));

            var client = new TestClient(reply.account, reply.check);
            clients.Add(client);
            client.Connect(reply.public_ip, reply.port);
            Pump(() => client.got.Contains("RequestCreatePlayer"));
            return client;
        }

        [Fact]
        public void NewAccountCreatesAPlayerWithAFreeNameAndLogsIn()
        {
            TestClient first = LoginAs("first");
            first.toServer.PostSend("CreatePlayer", "Wolf", "", 1, false);
            Pump(() => first.login != null);

            TestClient second = LoginAs("second");
            second.toServer.PostSend("CreatePlayer", "Wolf", "", 2, false);
            Pump(() => second.got.Count == 2);
            second.toServer.PostSend("CreatePlayer", "Sheep", "", 2, false);
            Pump(() => second.login != null);

            Assert.Equal(new[] { "RequestCreatePlayer", "CreatePlayerResult SameName", "CreatePlayerResult Success", "SysTime", "Login Sheep" }, second.got);
            Assert.Equal("second", second.login.baseInfo.account);
            Assert.NotEqual(first.login.baseInfo.guid, second.login.baseInfo.guid);
            Assert.False(string.IsNullOrEmpty(second.login.baseInfo.m_sAddress));

            // the main screen's calls reach the kept player over the player's queue
            var playerQueue = new NetQueueBaseObject(MainLogic.singleton.pool_2K, eNetQueueType.Ensure);
            second.Next = playerQueue;
            object info = null;
            playerQueue.CreateSender(typeof(IPlayer)).Send("GetPlayerInfo").OnResult = r => info = r;
            Pump(() => info != null);
            Assert.Equal("Sheep", ((ChatPlayerInfo)info).info.name);
        }
    }
}
