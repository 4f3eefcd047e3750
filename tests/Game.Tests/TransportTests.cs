/*
 * Runs the remoting network layer end to end over loopback TCP. TestServer wraps each accepted
 * connection in a TestConn that receives IPlayerNetObject calls, and TestClient makes calls by
 * method name through senders. Login runs as a chain: on connect the client sends Verify; the
 * server links the connection to its shared ensure queue and answers ReLogin; ReLogin links the
 * client's own ensure queue and resends what the server has not acknowledged. Pump drives every
 * Update on the test thread. The queues are meant to carry IServerBattlePlayerNet calls across
 * reconnects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Game.Data;
using Game.Messages;
using Game.Net;
using Game.NetObject;
using Xunit;

namespace Game.Tests
{
    // runs alone: other tests replace the process-wide registry that the receive threads read
    [CollectionDefinition("Transport", DisableParallelization = true)]
    public class TransportCollection
    {
    }

    [Collection("Transport")]
    public class TransportTests : IDisposable
    {
        /// <summary>
        /// Holds one playerQueue for all connections, and lastConn lets TestPlayer close whichever
        /// link is current.
        /// </summary>
        class TestServer : ServerObject
        {
            public List<string> logs = new List<string>();
            public List<DevicesData> devices = new List<DevicesData>();
            public List<string> videoLogs = new List<string>();
            public List<object[]> verifies = new List<object[]>();
            // the player's ensure queue outlives the connections, as a logged-in player's does
            public NetQueueBaseObject playerQueue;
            public TestConn lastConn;

            public TestServer()
                : base(MainLogic.singleton.pool_2K)
            {
                // The queue uses the server's send_pool, and TestPlayer is registered as its
                // IServerBattlePlayerNet receiver.
                playerQueue = new NetQueueBaseObject(send_pool, eNetQueueType.Ensure);
                playerQueue.AddReciver(typeof(IServerBattlePlayerNet), new TestPlayer(this));
            }

            /// <summary>
            /// Called for each accepted channel, so lastConn always points at the newest
            /// connection.
            /// </summary>
            protected override ServerNetChannelSink Create(IChannel channel)
            {
                lastConn = new TestConn(this, channel);
                return lastConn;
            }
        }

        class TestConn : ServerNetChannelSink, IPlayerNetObject
        {
            TestServer mServer;
            IMessageSender toClient;

            public TestConn(TestServer server, IChannel channel)
                : base(server, channel)
            {
                mServer = server;
                AddReciver(typeof(IPlayerNetObject), this);
                toClient = CreateSender(typeof(IClientNetObject));
            }

            public void ClientLog(LogLevel logLevel, string text)
            {
                mServer.logs.Add(logLevel + ":" + text);
            }

            /// <summary>
            /// The arguments are ignored. Chaining Next to the shared queue links this connection
            /// to it, and ReLogin carries the queue's next expected receive ID so the client knows
            /// where to resend from.
            /// </summary>
            public void Verify(bool bFirstLogin, uint _ClientReciveID, Dictionary<string, string> values)
            {
                Next = mServer.playerQueue;
                toClient.PostSend("ReLogin", mServer.playerQueue.messageQueue.nextReciveID);
            }

            public void CreatePlayer(string name, string customIcon, int iconId, bool isSdkInfo)
            {
            }

            public void SendDevices(DevicesData device)
            {
                mServer.devices.Add(device);
            }

            public void ClientReturnDevice(DevicesData detail, DevicesDetailData deviceDetail)
            {
            }
        }

        class TestPlayer : IServerBattlePlayerNet
        {
            TestServer mServer;

            public TestPlayer(TestServer server)
            {
                mServer = server;
            }

            public bool Verify(Guid scene_id, Guid guid, int check_id, bool isFirstLogin, uint nextReciveID)
            {
                mServer.verifies.Add(new object[] { scene_id, guid, check_id, isFirstLogin, nextReciveID });
                // Answers true only for check_id 7, which the async-call test sends and expects
                // back as true.
                return check_id == 7;
            }

            public void EnterSceneSuccess()
            {
            }

            public void VideoLog(string msg)
            {
                mServer.videoLogs.Add(msg);
                // Closing the link while the message is being handled lets the next queued call go
                // out without an acknowledgement, which forces a reconnect.
                if (msg == "drop")
                {
                    mServer.lastConn.Close();
                }
            }
        }

        class TestClient : ClientNet, IClientNetObject
        {
            public NetQueueBaseObject playerQueue;
            public IMessageSender toServer;
            public IMessageSender toPlayer;
            public int connectCount;

            public TestClient()
                : base(MainLogic.singleton.pool_2K, "test client")
            {
                AddReciver(typeof(IClientNetObject), this);
                toServer = CreateSender(typeof(IPlayerNetObject));
                // Calls made through toPlayer go into this ensure queue and stay counted until the
                // server acknowledges them.
                playerQueue = new NetQueueBaseObject(MainLogic.singleton.pool_2K, eNetQueueType.Ensure);
                toPlayer = playerQueue.CreateSender(typeof(IServerBattlePlayerNet));
            }

            protected override void OnConnected()
            {
                base.OnConnected();
                connectCount++;
                // bFirstLogin is true only on the first connection. The queue's nextReciveID tells
                // the server what the client has already received.
                toServer.PostSend("Verify", connectCount == 1, playerQueue.messageQueue.nextReciveID, new Dictionary<string, string>());
            }

            protected override void OnClose()
            {
                base.OnClose();
                // Clearing Next on close means ConnectAndLogin's wait for a non-null Next only
                // ends after a fresh ReLogin.
                Next = null;
            }

            public void ReLogin(uint serialNumber)
            {
                Next = playerQueue;
                // Resends the queued messages starting from the serial number the server reported
                // as its next expected one.
                playerQueue.messageQueue.ReSendAll(serialNumber);
            }

            public void RequestCreatePlayer() { }
            public void CreatePlayerResult(int result, Guid guid) { }
            public void Login(PlayerAsyncData data) { }
            public void SysTime(DateTime sysTime) { }
            public void ExitGame() { }
            public void ToLogin() { }
            public void NotifyVersion(string exeVersion, string resVersion) { }
            public void ServerBusy() { }
            public void DisableLogin(int time) { }
            public void GetDeviceDetail() { }
            public void ReturnNeedLevel() { }
            public void ReturnPrison() { }
            public void VerifyCallBack(VerifyError error) { }
        }

        TestServer server;
        TestClient client;
        int port;

        public TransportTests()
        {
            // The constructor runs once per test, so each singleton is created only when missing
            // and is reused after that.
            if (TimeMgr.singleton == null)
                new TimeMgr();
            if (MainLogic.singleton == null)
                new MainLogic();
            if (GameRemotingTypeMgr.singleton == null)
                new GameRemotingTypeMgr();
            GameRemotingTypeMgr.singleton.RegAssembly(typeof(IPlayer).Assembly);

            // Asks the OS for a free port and releases it at once so the server can bind that
            // number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            server = new TestServer();
            server.Start("test", port);
            client = new TestClient();
        }

        public void Dispose()
        {
            client.SetReConnectInterval(0);
            client.Close();
            server.Stop();
        }

        /// <summary>
        /// Steps MainLogic, TimeMgr, the server and the client in turn every 5 ms until done()
        /// holds. It returns false after timeoutMs, and callers assert on that result.
        /// </summary>
        bool Pump(Func<bool> done, int timeoutMs = 10000)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.ElapsedMilliseconds > timeoutMs)
                    return false;
                MainLogic.singleton.UpdateRun();
                TimeMgr.singleton.Update();
                server.Update(TimeMgr.singleton.curTime);
                client.Update(TimeMgr.singleton.curTime);
                Thread.Sleep(5);
            }
            return true;
        }

        void ConnectAndLogin()
        {
            client.Connect("127.0.0.1", port);
            // Next is only set by ReLogin, so a non-null Next means the full Verify/ReLogin
            // exchange has finished.
            Assert.True(Pump(() => client.Next != null), "client got no ReLogin");
        }

        [Fact]
        public void CallReachesServerReceiverWithItsArguments()
        {
            ConnectAndLogin();
            // A long argument checks that a large payload arrives whole, in order, between two
            // smaller calls.
            string longText = new string('x', 20000);
            client.toServer.PostSend("ClientLog", LogLevel.Warning, "hello");
            client.toServer.Send("SendDevices", new DevicesData { devices = "dev-1", cusdevices = "cus-1" });
            client.toServer.PostSend("ClientLog", LogLevel.Error, longText);

            Assert.True(Pump(() => server.logs.Count == 2 && server.devices.Count == 1));
            Assert.Equal(new[] { "Warning:hello", "Error:" + longText }, server.logs);
            Assert.Equal("dev-1", server.devices[0].devices);
            Assert.Equal("cus-1", server.devices[0].cusdevices);
        }

        [Fact]
        public void CallWithResultBringsItBackToTheAsyncCall()
        {
            ConnectAndLogin();
            Guid scene = Guid.NewGuid();
            object result = null;
            bool answered = false;
            // OnResult is assigned after Send returns, which works because the answer is only
            // processed inside Pump. check_id 7 makes TestPlayer return true.
            IAsyncCall call = client.toPlayer.Send("Verify", scene, Guid.Empty, 7, true, 3u);
            call.OnResult = r => { result = r; answered = true; };

            Assert.True(Pump(() => answered));
            Assert.Equal(true, result);
            Assert.Equal(new object[] { scene, Guid.Empty, 7, true, 3u }, server.verifies[0]);
        }

        [Fact]
        public void SerialNumberAcksEmptyTheSendQueue()
        {
            ConnectAndLogin();
            for (int i = 0; i < 3; i++)
                client.toServer.Send("ClientLog", LogLevel.Log, "n" + i);
            client.toPlayer.Send("VideoLog", "v");
            // Before any Pump, the three Send calls wait in the client's own queue and the
            // VideoLog call waits in playerQueue.
            Assert.Equal(3, client.messageQueue.allMessageCount);
            Assert.Equal(1, client.playerQueue.messageQueue.allMessageCount);

            // The counts fall to zero only when the server's serial-number acknowledgements come
            // back.
            Assert.True(Pump(() => client.messageQueue.allMessageCount == 0 && client.playerQueue.messageQueue.allMessageCount == 0));
            Assert.Equal(3, server.logs.Count);
            Assert.Equal(new[] { "v" }, server.videoLogs);
        }

        [Fact]
        public void AfterServerDropsClientReconnectsAndResendsWhatWasNotAcked()
        {
            client.SetReConnectInterval(1);
            ConnectAndLogin();
            client.toPlayer.Send("VideoLog", "drop");
            client.toPlayer.Send("VideoLog", "again");

            // the server closes the link on "drop", before it can run or ack "again"
            Assert.True(Pump(() => client.connectCount == 2 && client.playerQueue.messageQueue.allMessageCount == 0));
            // "again" reaches the server once, sent again after the reconnect from the point
            // ReLogin reported.
            Assert.Equal(new[] { "drop", "again" }, server.videoLogs);
        }

        [Fact]
        public void FrameArrivingInSeveralReadsIsParsedWhole()
        {
            var context = new TransformContext();
            var type = GameRemotingTypeMgr.singleton.FindByType(typeof(IPlayerNetObject));
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            ChannelSink.WriteMessage(writer, MessageCall.Make(context, type, "ClientLog", LogLevel.Log, "split"));
            // The byte count of the first frame alone, used to choose the cut points below.
            int firstLength = (int)stream.Length;
            ChannelSink.WriteMessage(writer, MessageCall.Make(context, type, "ClientLog", LogLevel.Log, "next"));
            byte[] bytes = stream.ToArray();

            using (var raw = new TcpClient())
            {
                raw.NoDelay = true;
                raw.Connect(IPAddress.Loopback, port);
                var net = raw.GetStream();
                // part of the header, then the rest of the header with part of the body, then the
                // end of the first frame together with the whole second one
                int[] cuts = { 0, 2, firstLength - 3, bytes.Length };
                // The cuts 0, 2, firstLength-3 and the total make three writes. The first two
                // leave the first frame unfinished, so no log may appear yet; the third completes
                // both frames at once.
                for (int i = 0; i + 1 < cuts.Length; i++)
                {
                    net.Write(bytes, cuts[i], cuts[i + 1] - cuts[i]);
                    net.Flush();
                    // A condition that never holds gives 150 ms of updates, so the server reads
                    // whatever has arrived before the count is checked.
                    Pump(() => false, 150);
                    Assert.Equal(i == 2 ? 2 : 0, server.logs.Count);
                }
                Assert.Equal(new[] { "Log:split", "Log:next" }, server.logs);
            }
        }
    }
}
