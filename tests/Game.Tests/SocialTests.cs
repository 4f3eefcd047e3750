using System;
using System.Linq;
using Game.UI;
using Xunit;

namespace Game.Tests
{
    // Friends, rankings, achievements and the battle log: the client from GameMain against the stand-in server,
    // two accounts as sequential logins on one server (it keeps its players while it runs).
    [Collection("Transport")]
    public class SocialTests : IDisposable
    {
        StandInServer mServer = new StandInServer();

        public void Dispose()
        {
            mServer.Dispose();
        }

        static FriendItem[] Items()
        {
            FriendUI ui = UIMgr.singleton.FindView<FriendUI>();
            return ui != null ? ui.GetComponentsInChildren<FriendItem>() : new FriendItem[0];
        }

        // An account that played before, back on the main screen with its friend list open.
        public static ClientRun Again(StandInServer server, string dataPath)
        {
            ClientRun client = new ClientRun(server.LoginUrl, dataPath);
            LoginTests.EnterGame(client);
            LoginTests.MainScreenName(client);
            client.Type("MainUI(Clone) OnFriendClick");
            Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<FriendUI>() != null));
            return client;
        }

        // B is found by its #id and asked by A; B agrees on the requests tab. Returns the two data folders.
        public static string[] MakeFriends(StandInServer server, string nameA, string nameB)
        {
            string pathA = ClientRun.NewDataPath(), pathB = ClientRun.NewDataPath();
            int idB;
            using (ClientRun b = new ClientRun(server.LoginUrl, pathB))
            {
                b.LogIn(nameB);
                idB = Player.Me.baseInfo.user_id;
            }
            using (ClientRun a = new ClientRun(server.LoginUrl, pathA))
            {
                a.LogIn(nameA);
                a.Type("MainUI(Clone) OnFriendClick");
                Assert.True(a.RunUntil(() => UIMgr.singleton.FindView<FriendUI>() != null));
                a.Type("FriendUI(Clone) ClickTypeBtn 3");
                a.Type("type search_input #" + idB);
                a.Type("FriendUI(Clone) OnSearchClick");
                Assert.True(a.RunUntil(() => Items().Any(i => i.Name.text == nameB)));
                a.Type("FriendItem(Clone) OnAddBtnClick");
                Assert.True(a.RunUntil(() => Player.Me.friend_Apply.Count == 1));
            }
            using (ClientRun b = Again(server, pathB))
            {
                Assert.True(b.RunUntil(() => Player.Me.friend_Receive_Apply.Count == 1));
                b.Type("FriendUI(Clone) ClickTypeBtn 2");
                Assert.True(b.RunUntil(() => Items().Any(i => i.Name.text == nameA)));
                b.Type("FriendItem(Clone) OnAcceptBtnClick");
                Assert.True(b.RunUntil(() => Player.Me.friendDic.Count == 1 && Player.Me.friend_Receive_Apply.Count == 0));
            }
            return new[] { pathA, pathB };
        }

        [Fact]
        public void FriendRequestAgreedShowsInBothLists()
        {
            string[] paths = MakeFriends(mServer, "小刚", "小兰");
            using (ClientRun b = Again(mServer, paths[1]))
            {
                Assert.True(b.RunUntil(() => Items().Any(i => i.Name.text == "小刚")));
            }
            using (ClientRun a = Again(mServer, paths[0]))
            {
                Assert.True(a.RunUntil(() => Items().Any(i => i.Name.text == "小兰")));
                Assert.Empty(Player.Me.friend_Apply);
            }
        }

        [Fact]
        public void ReachedAchievementPrizeIsReceivedOnce()
        {
            string[] paths = MakeFriends(mServer, "阿明", "阿芳");
            using (ClientRun b = new ClientRun(mServer.LoginUrl, paths[1]))
            {
                LoginTests.EnterGame(b);
                LoginTests.MainScreenName(b);
                int rmb = Player.Me.baseInfo.rmb;
                b.Type("MainUI(Clone) OnAchieveClick");
                Assert.True(b.RunUntil(() => UIMgr.singleton.FindView<AchievementUI>() != null
                    && UIMgr.singleton.FindView<AchievementUI>().GetComponentsInChildren<Achievementitem>().Any(i => i.mFinishBtn.activeSelf)));
                b.Type("Achievementitem(Clone) OnFinishClick");
                Assert.True(b.RunUntil(() => Player.Me.baseInfo.rmb == rmb + 10));
                Assert.Contains(1, Player.Me.data.achieve.quest.mCompleteQuests);

                object again = null;
                Player.Me.SendR("ReceiveAchieve", 1).OnResult = r => again = r;
                Assert.True(b.RunUntil(() => again != null));
                Assert.False((bool)again);
                Assert.Equal(rmb + 10, Player.Me.baseInfo.rmb);
            }
        }
    }
}
