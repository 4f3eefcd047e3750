/*
 * Logs the client in from boot against a StandInServer. It checks that a new account creates a
 * role and a known account skips that step. It also checks that an account with query characters
 * arrives unchanged, a taken name is refused and a dropped connection resumes. EnterGame,
 * CreateRole and MainScreenName are the shared steps, in that order, and ClientRun.LogIn and the
 * other test classes reuse them. xUnit builds a new LoginTests, and so a new server, for each test
 * and disposes both after it.
 */
using System;
using Game.Messages;
using Game.UI;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The client from GameMain against the stand-in servers, run as their own process on 127.0.0.1.
    [Collection("Transport")]
    public class LoginTests : IDisposable
    {
        StandInServer mServer = new StandInServer();
        string mLoginUrl;

        public LoginTests()
        {
            mLoginUrl = mServer.LoginUrl;
        }

        public void Dispose()
        {
            mServer.Dispose();
        }

        // Boot, wait for the login server's answer, then "enter game".
        internal static void EnterGame(ClientRun client)
        {
            // The click is sent only once curSDK holds loginData, waiting up to 15 seconds for the
            // login server's answer.
            Assert.True(client.RunUntil(() => Platform.PlatformMgr.singleton.curSDK != null && Platform.PlatformMgr.singleton.curSDK.loginData != null, 15));
            client.Type("LoginUI(Clone) OnEnterGameClick");
        }

        internal static void CreateRole(ClientRun client, string name)
        {
            Assert.True(client.RunUntil(() => UIMgr.singleton.Find("RegisterUI") != null));
            // The type command sets the input field's text, and OnOkClick then submits that name.
            client.Type("type RegisterUI(Clone)/inputName " + name);
            client.Type("RegisterUI(Clone) OnOkClick");
        }

        internal static string MainScreenName(ClientRun client)
        {
            Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<MainUI>() != null));
            // Returns the name the main screen shows, read only after MainUI is open.
            return UnityEngine.GameObject.Find("MainUI(Clone)/txtName").GetComponent<Text>().text;
        }

        [Fact]
        public void NewAccountCreatesARoleAndReachesTheMainScreen()
        {
            using (ClientRun client = new ClientRun(mLoginUrl))
            {
                EnterGame(client);
                CreateRole(client, "小明");
                Assert.Equal("小明", MainScreenName(client));
                // A new role starts at level 1 on the main screen.
                Assert.Equal("1", UnityEngine.GameObject.Find("MainUI(Clone)/txtLv").GetComponent<Text>().text);
            }
        }

        [Fact]
        public void KnownAccountGoesStraightToTheMainScreen()
        {
            // Both runs use the same data folder, so the second client is the same account. It
            // already has a role, and no RegisterUI opens.
            string dataPath = ClientRun.NewDataPath();
            using (ClientRun client = new ClientRun(mLoginUrl, dataPath))
            {
                EnterGame(client);
                CreateRole(client, "老王");
                MainScreenName(client);
            }
            using (ClientRun client = new ClientRun(mLoginUrl, dataPath))
            {
                EnterGame(client);
                Assert.Equal("老王", MainScreenName(client));
                Assert.Null(UIMgr.singleton.Find("RegisterUI"));
            }
        }

        [Fact]
        public void AnAccountWithQueryCharactersReachesTheServerWhole()
        {
            string dataPath = ClientRun.NewDataPath();
            // persistentDataPath is set before the PlayerPrefs write, so the account is stored
            // with the folder this client then boots with.
            System.IO.Directory.CreateDirectory(dataPath);
            UnityEngine.Application.persistentDataPath = dataPath;
            // In an unencoded query string, +, & and = would be split or changed. The login data
            // must still read a+b&c=d.
            UnityEngine.PlayerPrefs.SetString("account", "a+b&c=d");
            using (ClientRun client = new ClientRun(mLoginUrl, dataPath))
            {
                Assert.True(client.RunUntil(() => Platform.PlatformMgr.singleton.curSDK != null && Platform.PlatformMgr.singleton.curSDK.loginData != null, 15));
                Assert.Equal("a+b&c=d", Platform.PlatformMgr.singleton.curSDK.loginData.account);
            }
        }

        [Fact]
        public void TakenNameShowsTheError()
        {
            using (ClientRun client = new ClientRun(mLoginUrl))
            {
                EnterGame(client);
                CreateRole(client, "阿强");
                MainScreenName(client);
            }
            // A fresh data folder makes a second account, which then asks for the name the first
            // already took.
            using (ClientRun client = new ClientRun(mLoginUrl))
            {
                EnterGame(client);
                CreateRole(client, "阿强");
                Text tip = UnityEngine.GameObject.Find("RegisterUI(Clone)/txtTip").GetComponent<Text>();
                Assert.True(client.RunUntil(() => tip.text != ""));
                // The tip shows client string 30001, and the main screen never opens.
                Assert.Equal(ClientString.singleton.GetClientString(30001), tip.text);
                Assert.Null(UIMgr.singleton.FindView<MainUI>());
            }
        }

        [Fact]
        public void DroppedConnectionIsVerifiedAgainAndResumes()
        {
            using (ClientRun client = new ClientRun(mLoginUrl))
            {
                EnterGame(client);
                CreateRole(client, "小红");
                MainScreenName(client);
                Player me = Player.Me;

                // The channel is closed from the client side, and the test waits until it reports
                // disconnected.
                ClientNetMgr.singleton.channel.Close();
                Assert.True(client.RunUntil(() => !ClientNetMgr.singleton.channel.IsConnected, 5));
                // Sent while the link is down: it waits in the player's queue and goes again after ReLogin.
                object answer = null;
                // OnResult fires only once the request has been answered, which needs the link to
                // come back.
                me.SendR("GetPlayerInfo").OnResult = r => answer = r;
                Assert.True(client.RunUntil(() => answer != null, 15));
                // The same Player object answers, so the session was resumed rather than rebuilt,
                // and its message queue then drains to zero.
                Assert.Same(me, Player.Me);
                Assert.True(client.RunUntil(() => me.msgQueue.allMessageCount == 0, 5));
            }
        }
    }
}
