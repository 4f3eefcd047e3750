/*
 * Takes the client from the main screen into rooms against a StandInServer started with
 * quick_match_wait=2. It covers quick match with bots, the quick-match cooldown, creating a room,
 * joining one by number and password, and inviting a friend. CreateRoom opens RoomSetUI and
 * confirms it, and Battle waits for BattleMainUI and checks the battle has not started. Tests
 * needing two accounts log the first in and dispose it, since the server keeps its rooms. The
 * invitation test keeps both accounts online by running the friend as SecondPlayer, a separate
 * process typed to through standard input and read through dump output.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Game.Battles.Scenes;
using Game.UI;
using Xunit;

namespace Game.Tests
{
    // Rooms from the main screen into the battle scene: the client from GameMain against the stand-in
    // server, which keeps its rooms while it runs (a second account is a later login, or a second
    // player program when both must be online).
    [Collection("Transport")]
    public class RoomTests : IDisposable
    {
        /// <summary>
        /// Passed to the server at start; xUnit builds a new one for each test.
        /// </summary>
        StandInServer mServer = new StandInServer("quick_match_wait=2");

        public void Dispose()
        {
            mServer.Dispose();
        }

        // The battle scene's screen, in the room's waiting stage.
        static BattleMainUI Battle(ClientRun client)
        {
            // Waits up to 20 seconds for the battle scene. battleStart must still be false, so the
            // room is waiting, not playing.
            Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<BattleMainUI>() != null, 20));
            Assert.False(SceneMgr.singleton.curScene.battleStart);
            return UIMgr.singleton.FindView<BattleMainUI>();
        }

        static BattleMainUI CreateRoom(ClientRun client)
        {
            client.Type("MainUI(Clone) OnCreateGameClick");
            Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<RoomSetUI>() != null));
            client.Type("RoomSetUI(Clone) OnConfirmClick");
            return Battle(client);
        }

        /// <summary>
        /// Returns the open MessageBox only if its msgId matches id, else null.
        /// </summary>
        static MessageBox Box(int id)
        {
            MessageBox box = UIMgr.singleton.FindView<MessageBox>();
            return box != null && box.msgId == id ? box : null;
        }

        [Fact]
        public void QuickMatchWaitsThenReachesTheBattleWithBots()
        {
            using (ClientRun client = new ClientRun(mServer.LoginUrl))
            {
                client.LogIn("快手");
                client.RunUntil(() => false, 0.5); // the tiles' Start runs on a later frame
                // The argument 0 is passed to OnClickOpenSelectRoom on the RoomType1 tile.
                client.Type("MainUI(Clone)/RoomType1 OnClickOpenSelectRoom 0");
                Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<QuicklyLoadingUI>() != null));
                BattleMainUI ui = Battle(client);
                // The quick match room is room 1, filled to 6 players with one real player.
                Assert.Equal(1, ui.scene.data.room_id);
                Assert.Equal(6, ui.scene.players.Count());
            }
        }

        [Fact]
        public void LeavingTheQuickMatchStartsItsCooldown()
        {
            using (ClientRun client = new ClientRun(mServer.LoginUrl))
            {
                client.LogIn("急性子");
                client.RunUntil(() => false, 0.5); // the tiles' Start runs on a later frame
                client.Type("MainUI(Clone)/RoomType1 OnClickOpenSelectRoom 0");
                Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<QuicklyLoadingUI>() != null));
                // Leaving the quick match sets quicklyCDTime past the current second. Joining then
                // shows QuicklyCdUI instead of matching.
                client.Type("QuicklyLoading(Clone) OnExitClick");
                Assert.True(client.RunUntil(() => Player.Me.quicklyCDTime > TimeMgr.singleton.second));
                client.Type("MainUI(Clone) OnJoinGameClick");
                Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<QuicklyCdUI>() != null));
                // Assert.False expects all 3 seconds to pass with no BattleMainUI.
                Assert.False(client.RunUntil(() => UIMgr.singleton.FindView<BattleMainUI>() != null, 3));
            }
        }

        [Fact]
        public void CreatedRoomReachesTheBattleWithThePlayerAsOwner()
        {
            using (ClientRun client = new ClientRun(mServer.LoginUrl))
            {
                client.LogIn("房主");
                BattleMainUI ui = CreateRoom(client);
                // The creator sits in the owner's seat, and LocalRoom.RoomNum has been set.
                Assert.Equal(ui.mMyInfo.pos, ui.GetOwnerPos());
                Assert.NotEqual("", LocalRoom.RoomNum);
            }
        }

        [Fact]
        public void JoinByNumberNeedsThePasswordThenReachesTheBattle()
        {
            string number, password;
            using (ClientRun owner = new ClientRun(mServer.LoginUrl))
            {
                owner.LogIn("老李");
                CreateRoom(owner);
                // The number and password are read while the owner's client still runs; the server
                // keeps the room after that client closes.
                number = LocalRoom.RoomNum;
                password = LocalRoom.RoomPwd;
            }
            using (ClientRun client = new ClientRun(mServer.LoginUrl))
            {
                client.LogIn("小李");
                client.Type("MainUI(Clone) OnFindTeamClick");
                Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<FindRoomUI>() != null));
                client.Type("type FindRoomUI(Clone)/name_input " + number);
                // Password 0 is sent first and is expected to be refused with box 6, leaving no
                // battle.
                client.Type("type FindRoomUI(Clone)/pwd_input 0");
                client.Type("FindRoomUI(Clone) TextChangeEnd");
                client.Type("FindRoomUI(Clone) OnConfirmClick");
                Assert.True(client.RunUntil(() => Box(6) != null));
                Assert.Null(UIMgr.singleton.FindView<BattleMainUI>());

                client.Type("type FindRoomUI(Clone)/pwd_input " + password);
                client.Type("FindRoomUI(Clone) OnConfirmClick");
                BattleMainUI ui = Battle(client);
                Assert.Equal(number, LocalRoom.RoomNum);
                // The joiner reaches the same room number but not the owner's seat.
                Assert.NotEqual(ui.mMyInfo.pos, ui.GetOwnerPos());
            }
        }

        [Fact]
        public void InvitedFriendGetsTheInvitation()
        {
            // MakeFriends returns the two accounts' data folders, already friends on the server.
            // The first is the inviter and the second the friend.
            string[] paths = SocialTests.MakeFriends(mServer, "邀请人", "好友");
            using (SecondPlayer friend = new SecondPlayer(mServer.LoginUrl, paths[1]))
            using (ClientRun client = new ClientRun(mServer.LoginUrl, paths[0]))
            {
                Assert.True(friend.WaitFor("MainUI(Clone)", 30)); // a known account enters by itself
                LoginTests.EnterGame(client);
                LoginTests.MainScreenName(client);
                BattleMainUI ui = CreateRoom(client);

                client.Type("BattleMainUI(Clone)/talk_ui OnInviteClick");
                Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<InviteFriendUI>() != null
                    && UIMgr.singleton.FindView<InviteFriendUI>().GetComponentsInChildren<FriendItem>().Any(i => i.Name.text == "好友")));
                client.Type("InviteFrienditem(Clone) OnInviteBtnClick");
                // The client's frames run between dumps, so it keeps sending and receiving while
                // the friend's screen is polled.
                Assert.True(friend.WaitFor("ReceiveInviteEnterRoom(Clone)", 15, () => client.RunUntil(() => false, 0.3)));
                // screen holds only the dump from the last WaitFor, which must show the invitation
                // with this room's number.
                Assert.Contains("好友邀请你进入" + LocalRoom.RoomNum + "号房间", friend.screen);

                friend.Type("ReceiveInviteEnterRoom(Clone) OnAcceptBtnClick");
                Assert.True(friend.WaitFor("BattleMainUI(Clone)", 20, () => client.RunUntil(() => false, 0.3)));
            }
        }

        // A second player online at once: the player program in its own process (a copy pointed at the
        // stand-in server), typed to like the host's input, its screen read with dump.
        sealed class SecondPlayer : IDisposable
        {
            /// <summary>
            /// mOut collects the process's standard output, and mDir is the copied program folder,
            /// deleted on Dispose.
            /// </summary>
            Process mProcess;
            StringBuilder mOut = new StringBuilder();
            string mDir = ClientRun.NewDataPath();
            public string screen = "";

            public SecondPlayer(string loginUrl, string dataPath)
            {
                string bin = AppDomain.CurrentDomain.BaseDirectory;
                // Every file under the test's base directory is copied, keeping its relative path.
                foreach (string file in Directory.GetFiles(bin, "*", SearchOption.AllDirectories))
                {
                    // Substring drops the base directory prefix, and TrimStart removes a leading
                    // slash so Path.Combine does not treat the rest as rooted. For example,
                    // /x/bin/ and /x/bin/Resources/a give Resources/a under mDir.
                    string to = Path.Combine(mDir, file.Substring(bin.Length).TrimStart('/'));
                    Directory.CreateDirectory(Path.GetDirectoryName(to));
                    File.Copy(file, to);
                }
                string config = Path.Combine(mDir, "Resources/Config/GameConfig.json");
                // Rewrites the LoginUrl value in the copied GameConfig.json, whatever spacing
                // surrounds the colon, so the second player uses this test's server.
                File.WriteAllText(config, Regex.Replace(File.ReadAllText(config), "\"LoginUrl\"\\s*:\\s*\"[^\"]*\"", "\"LoginUrl\": \"" + loginUrl + "\""));
                ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(mDir, "UnityPlayer.exe") + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                };
                // The player program is given dataPath through this variable, so it boots with
                // that account's saved data.
                start.EnvironmentVariables["UNITY_PERSISTENT_DATA"] = dataPath;
                mProcess = Process.Start(start);
                // The handler runs on another thread, so mOut is locked for each append and each
                // read.
                mProcess.OutputDataReceived += (o, e) => { lock (mOut) mOut.AppendLine(e.Data); };
                // Standard error is read and dropped, so the process cannot stall on a full pipe.
                mProcess.ErrorDataReceived += delegate { };
                mProcess.BeginOutputReadLine();
                mProcess.BeginErrorReadLine();
            }

            public void Type(string line)
            {
                mProcess.StandardInput.WriteLine(line);
            }

            // Dumps the screen until it shows the text, running the caller's frames (or waiting) between dumps.
            public bool WaitFor(string text, double seconds, Action wait = null)
            {
                DateTime end = DateTime.Now.AddSeconds(seconds);
                do
                {
                    // mark is the output length before this dump, so only text written after it
                    // becomes screen.
                    int mark;
                    lock (mOut) mark = mOut.Length;
                    Type("dump");
                    // With no wait action the loop sleeps 300 ms. The do-while always dumps at
                    // least once, even when seconds is 0.
                    if (wait != null) wait();
                    else System.Threading.Thread.Sleep(300);
                    lock (mOut) screen = mOut.ToString(mark, mOut.Length - mark);
                    if (screen.Contains(text)) return true;
                }
                while (DateTime.Now < end);
                return false;
            }

            public void Dispose()
            {
                // The process is killed if still running and waited on before its copied folder is
                // deleted.
                if (!mProcess.HasExited) mProcess.Kill();
                mProcess.WaitForExit();
                Directory.Delete(mDir, true);
            }
        }
    }
}
