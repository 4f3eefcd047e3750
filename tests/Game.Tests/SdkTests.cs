/*
 * Runs the client as its Android build, drives the login screen through each SDK path, and follows
 * the login to the main screen or into a battle. Every test gets its own StandInServer as a field
 * and stops it in Dispose. Android() is the shared entry point: it starts a ClientRun, points
 * every phone-login URL of the DrabeViaConfig at that server, and waits for the SDK selection
 * window. ToMainScreen then finishes a first login by creating a role. The chat-invitation test
 * runs three clients one after another, and the first and third share a data folder, so the third
 * comes back as the same account.
 */
using System;
using System.Net;
using Game.Battles.Scenes;
using Game.Platform;
using Game.UI;
using Xunit;

namespace Game.Tests
{
    // The client run as the Android build: its SDKs are the Java stand-ins (stubs/AndroidSdk), its phone-number login the
    // stand-in account service of stubs/GameServer.
    [Collection("Transport")]
    public class SdkTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets a fresh
        /// server, which Dispose stops again.
        /// </summary>
        StandInServer mServer = new StandInServer();

        public void Dispose()
        {
            mServer.Dispose();
        }

        /// <summary>
        /// Returns the client only once the SelectSdk window exists, so every test starts on that
        /// screen; a null dataPath is passed to ClientRun unchanged.
        /// </summary>
        ClientRun Android(string dataPath = null)
        {
            ClientRun client = new ClientRun(mServer.LoginUrl, dataPath, true);
            // The config's URLs begin with its base url. Each one is rewritten by replacing every
            // occurrence of the old base with the server's LoginUrl. The old base is saved in from
            // before c.url is overwritten; otherwise the Replace calls would search for the new
            // value and change nothing.
            DrabeViaConfig c = GameConfig.singleton.config.drabeViaConfig;
            string from = c.url;
            c.url = mServer.LoginUrl;
            c.loginUrl = c.loginUrl.Replace(from, c.url);
            c.smsLogin = c.smsLogin.Replace(from, c.url);
            c.getMobiCodeUrl = c.getMobiCodeUrl.Replace(from, c.url);
            c.getCaptchaUrl = c.getCaptchaUrl.Replace(from, c.url);
            c.fastLoginUrl = c.fastLoginUrl.Replace(from, c.url);
            // RunUntil returns false if the window has not appeared within 15, and the test then
            // fails here rather than at a later click.
            Assert.True(client.RunUntil(() => UIMgr.singleton != null && UIMgr.singleton.Find("SelectSdk") != null, 15));
            return client;
        }

        /// <summary>
        /// Guid.NewGuid().ToString("N") gives 32 hex digits with no dashes. The role name keeps the
        /// first four, so roles created on one server get different names.
        /// </summary>
        static void ToMainScreen(ClientRun client)
        {
            LoginTests.EnterGame(client);
            LoginTests.CreateRole(client, "玩家" + Guid.NewGuid().ToString("N").Substring(0, 4));
            LoginTests.MainScreenName(client);
        }

        /// <summary>
        /// Each row pairs a SelectSdk(Clone) button method with the prefix the server gives
        /// accounts from that login path. A null click picks the platform through InitPlatform
        /// instead of a button.
        /// </summary>
        [Theory]
        [InlineData("SelectSdk(Clone) OnClickWelnodorLogin", "360@")]
        [InlineData("SelectSdk(Clone) OnClickWeChatLogin", "wechat@")]
        [InlineData(null, "qq@")]
        public void SdkLoginReachesTheMainScreen(string click, string account)
        {
            using (ClientRun client = Android())
            {
                if (click != null) client.Type(click);
                else GameMain.singleton.InitPlatform((int)PlatformId.QQ);   // QQ has no button on this screen
                ToMainScreen(client);
                // The account prefix shows which login path was actually taken.
                Assert.StartsWith(account, Player.Me.baseInfo.account);
            }
        }

        // A new room: the first seat in creates the RTC room (PlayerObj.CreateVideoRoom), every seat joins it.
        [Fact]
        public void VideoRoomIsCreatedAndJoinedInABattle()
        {
            using (ClientRun client = Android())
            {
                client.Type("SelectSdk(Clone) OnClickWeChatLogin");
                ToMainScreen(client);
                // The CreateRoom result is not awaited; the test waits for the scene change
                // instead.
                Player.Me.SendR("CreateRoom", 1);
                // The is-check must come first: && skips the cast while the home scene is still
                // current, and the cast would throw without it.
                Assert.True(client.RunUntil(() => SceneMgr.singleton.curScene is BattleScene && ((BattleScene)SceneMgr.singleton.curScene).inVideoRoom, 20));
                BattleScene scene = (BattleScene)SceneMgr.singleton.curScene;
                // The scene's video object must be the Android implementation, which shows that
                // the platform layer for this build is the one in use.
                Assert.IsType<Platform.Android.Video>(scene.video);
            }
        }

        // An invitation sent from the battle's invite screen reaches the friend's chat; his tap on it in the chat SDK's
        // conversation (ChatCallback.onMessageClick) joins the room.
        [Fact]
        public void ChatInvitationClickJoinsTheRoom()
        {
            // The same folder is reopened by the third client, so the friend logs back in as the
            // account created here.
            string friendData = ClientRun.NewDataPath();
            Data.PlayerInfo friend;
            using (ClientRun client = Android(friendData))
            {
                client.Type("SelectSdk(Clone) OnClickWeChatLogin");
                ToMainScreen(client);
                // The friend's PlayerInfo is copied out while the client is still running, because
                // the invite call below needs it.
                friend = Player.Me.baseInfo;
            }
            string host;
            int room;
            using (ClientRun client = Android())
            {
                client.Type("SelectSdk(Clone) OnClickWelnodorLogin");
                ToMainScreen(client);
                // The host's account is later used by the friend to open the conversation that
                // carries the invitation.
                host = Player.Me.baseInfo.account;
                Player.Me.SendR("CreateRoom", 1);
                Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<BattleMainUI>() != null, 20));
                client.Type("BattleMainUI(Clone)/talk_ui OnInviteClick");
                InviteFriendUI invite = UIMgr.singleton.FindView<InviteFriendUI>();
                // The room id is read from the invite screen, so it can be compared with the room
                // the friend lands in.
                room = invite.room_msg.roomid;
                // The handler is called directly with the friend's info instead of a row in the
                // friend list being tapped.
                invite.OnInviteClick(friend);
            }
            using (ClientRun client = Android(friendData))
            {
                // The reused folder may already have an SDK chosen. The login button is clicked
                // only when curSDK is still null.
                if (PlatformMgr.singleton.curSDK == null)
                    client.Type("SelectSdk(Clone) OnClickWeChatLogin");
                // CreateRole is not called, because this account already got a role in the first
                // run.
                LoginTests.EnterGame(client);
                LoginTests.MainScreenName(client);
                Player.Me.chat.OpenConversation(host, "host", "#ffffff");
                // Index 0 is the first message in the conversation, the invitation. Its click
                // handler is what moves the friend into the room.
                client.Type("ChatConversation OnMessageClick 0");
                Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<BattleMainUI>() != null, 20));
                // The room id shown in the battle UI must match the one read on the host's invite
                // screen.
                Assert.Equal(room.ToString(), UnityEngine.GameObject.Find("BattleMainUI(Clone)/room_id").GetComponent<UnityEngine.UI.Text>().text);
            }
        }

        [Fact]
        public void PhonePasswordLoginReachesTheMainScreen()
        {
            using (ClientRun client = Android())
            {
                // The login button only opens the password window; nothing is sent until
                // OnClickMobileLogin.
                client.Type("SelectSdk(Clone) OnClickDrabeViaLogin");
                Assert.True(client.RunUntil(() => UIMgr.singleton.Find("HuJiaoPwdLogin") != null));
                // A "type" command fills the input found at that path with the text after it.
                client.Type("type HuJiaoPwdLogin(Clone)/txtMobile 13800138000");
                client.Type("type HuJiaoPwdLogin(Clone)/txtPassward 654321");
                client.Type("HuJiaoPwdLogin(Clone) OnClickMobileLogin");
                // The wrong password must bring the server's error text into the UI dump before
                // the right one is tried.
                Assert.True(client.RunUntil(() => UnityPlayer.Player.Dump().Contains("手机号或密码错误")));
                client.Type("type HuJiaoPwdLogin(Clone)/txtPassward 123456");
                client.Type("HuJiaoPwdLogin(Clone) OnClickMobileLogin");
                ToMainScreen(client);
                // Phone logins get accounts with the drabevia@ prefix.
                Assert.StartsWith("drabevia@", Player.Me.baseInfo.account);
            }
        }

        [Fact]
        public void PhoneSmsLoginRefusesAWrongCodeAndTakesTheSentOne()
        {
            using (ClientRun client = Android())
            {
                client.Type("SelectSdk(Clone) OnClickDrabeViaLogin");
                Assert.True(client.RunUntil(() => UIMgr.singleton.Find("HuJiaoPwdLogin") != null));
                client.Type("HuJiaoPwdLogin(Clone) OnClickSmsLogin");
                Assert.True(client.RunUntil(() => UIMgr.singleton.Find("HuJiaoSmsLogin") != null));
                client.Type("type HuJiaoSmsLogin(Clone)/txtMobile 13900139000");
                client.Type("HuJiaoSmsLogin(Clone) OnClickGetMobileCode");
                // This reads the message the server recorded for the number from its inbox
                // endpoint. The code is taken as everything after the last space.
                string sms = new WebClient { Encoding = System.Text.Encoding.UTF8 }.DownloadString(mServer.LoginUrl + "drabevia/inbox?mobile=%2B8613900139000");
                string code = sms.Substring(sms.LastIndexOf(' ') + 1);
                // A wrong code is built as six digits that differ from the sent one. Example:
                // 100001 if the sent code is 100000, otherwise 100000.
                client.Type("type HuJiaoSmsLogin(Clone)/txtCode " + (code == "100000" ? "100001" : "100000"));
                client.Type("HuJiaoSmsLogin(Clone) OnClickSmsLogin");
                Assert.True(client.RunUntil(() => UnityPlayer.Player.Dump().Contains("短信验证码错误")));
                // A refused code must leave curSDK with no loginParams, so no game login has been
                // started from it.
                Assert.Null(PlatformMgr.singleton.curSDK.loginParams);
                client.Type("type HuJiaoSmsLogin(Clone)/txtCode " + code);
                client.Type("HuJiaoSmsLogin(Clone) OnClickSmsLogin");
                ToMainScreen(client);
                Assert.StartsWith("drabevia@", Player.Me.baseInfo.account);
            }
        }
    }
}
