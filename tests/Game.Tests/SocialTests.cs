/*
 * Plays the friend, achievement, battle-log and ranking flows through the client UI. In each flow
 * one account logs in, does its part and closes before the next one starts on the same server.
 * MakeFriends and Again are internal, so other test classes in the assembly can call them.
 * MakeFriends registers B first to learn its user id, has A send a request, then reopens B to
 * accept it, and returns both data folders so later logins come back as the same accounts.
 * PlayRounds enters quick match, plays whole rounds just by readying and waiting, then leaves
 * through the battle menu back to the home scene.
 */
using System;
using System.Linq;
using Game.Battles.Scenes;
using Game.UI;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Friends, rankings, achievements and the battle log: the client from GameMain against the stand-in server,
    // two accounts as sequential logins on one server (it keeps its players while it runs). Rounds from quick
    // match in the 6-seat room: battle_seed=5 deals seat 1 a wolf, then the witch, and the wolves win while the player idles.
    [Collection("Transport")]
    public class SocialTests : IDisposable
    {
        /// <summary>
        /// A new server per test means accounts and records from one test never show up in another.
        /// </summary>
        StandInServer mServer = new StandInServer("battle_seed=5", "battle_time_percent=5", "quick_match_wait=1");

        public void Dispose()
        {
            mServer.Dispose();
        }

        /// <summary>
        /// Returns the rows of the open FriendUI, or an empty array while the window is closed, so
        /// RunUntil conditions can call it at any time.
        /// </summary>
        static FriendItem[] Items()
        {
            FriendUI ui = UIMgr.singleton.FindView<FriendUI>();
            return ui != null ? ui.GetComponentsInChildren<FriendItem>() : new FriendItem[0];
        }

        // An account that played before, back on the main screen with its friend list open.
        internal static ClientRun Again(StandInServer server, string dataPath)
        {
            // Reuses the folder's saved login, so no role is created and the account is the one
            // that played before.
            ClientRun client = new ClientRun(server.LoginUrl, dataPath);
            LoginTests.EnterGame(client);
            LoginTests.MainScreenName(client);
            client.Type("MainUI(Clone) OnFriendClick");
            Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<FriendUI>() != null));
            return client;
        }

        // B is found by its #id and asked by A; B agrees on the requests tab. Returns the two data folders.
        internal static string[] MakeFriends(StandInServer server, string nameA, string nameB)
        {
            // B logs in first only to learn its user_id, the number A searches for.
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
                // A leading # searches by id. SearchByAnUnknownNameShowsItsMessage searches by
                // name instead.
                a.Type("type search_input #" + idB);
                a.Type("FriendUI(Clone) OnSearchClick");
                Assert.True(a.RunUntil(() => Items().Any(i => i.Name.text == nameB)));
                a.Type("FriendItem(Clone) OnAddBtnClick");
                // A's sent-request list holds exactly one entry once the server has accepted the
                // request.
                Assert.True(a.RunUntil(() => Player.Me.friend_Apply.Count == 1));
            }
            using (ClientRun b = Again(server, pathB))
            {
                // B only sees the request after logging in again, and accepts it on tab 2.
                Assert.True(b.RunUntil(() => Player.Me.friend_Receive_Apply.Count == 1));
                b.Type("FriendUI(Clone) ClickTypeBtn 2");
                Assert.True(b.RunUntil(() => Items().Any(i => i.Name.text == nameA)));
                b.Type("FriendItem(Clone) OnAcceptBtnClick");
                // Accepting moves the request: B ends with one friend and no pending requests.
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
                // Both accounts are reopened from their folders, so the lists come from the server
                // and not from the session that made the change.
                Assert.True(b.RunUntil(() => Items().Any(i => i.Name.text == "小刚")));
            }
            using (ClientRun a = Again(mServer, paths[0]))
            {
                Assert.True(a.RunUntil(() => Items().Any(i => i.Name.text == "小兰")));
                // B's agreement also empties A's list of sent requests.
                Assert.Empty(Player.Me.friend_Apply);
            }
        }

        [Fact]
        public void SearchByAnUnknownNameShowsItsMessage()
        {
            using (ClientRun client = new ClientRun(mServer.LoginUrl))
            {
                client.LogIn("小周");
                client.Type("MainUI(Clone) OnFriendClick");
                Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<FriendUI>() != null));
                client.Type("FriendUI(Clone) ClickTypeBtn 3");
                client.Type("type search_input 无此人");
                client.Type("FriendUI(Clone) OnSearchClick");
                Assert.True(client.RunUntil(() => UIMgr.singleton.Find("MessageBox") != null));
                // The message box must contain msgbox text 37 among its texts, and the friend list
                // must stay empty.
                Assert.Contains(TableMgr.singleton._Msgbox.GetItemByID(37).m_msg, UIMgr.singleton.FindView<MessageBox>().GetComponentsInChildren<Text>().Select(t => t.text));
                Assert.Empty(Items());
            }
        }

        [Fact]
        public void ReachedAchievementPrizeIsReceivedOnce()
        {
            // The test then expects B to have a finished achievement, so only the friendship above
            // leads to it.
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
                // The prize is 10 diamonds, and quest 1 is recorded as complete.
                Assert.True(b.RunUntil(() => Player.Me.baseInfo.rmb == rmb + 10));
                Assert.Contains(1, Player.Me.data.achieve.quest.mCompleteQuests);

                object again = null;
                // A second ReceiveAchieve for quest 1 is sent straight to the server. It must
                // answer false and pay nothing more.
                Player.Me.SendR("ReceiveAchieve", 1).OnResult = r => again = r;
                Assert.True(b.RunUntil(() => again != null));
                Assert.False((bool)again);
                Assert.Equal(rmb + 10, Player.Me.baseInfo.rmb);
            }
        }

        static BattleMainUI Battle
        {
            // Null outside a battle, so the conditions below check it before reading its members.
            get { return UIMgr.singleton.FindView<BattleMainUI>(); }
        }

        // rounds from quick match in the 6-seat room, each played to its end, then home through the battle menu
        static void PlayRounds(ClientRun client, int rounds)
        {
            // the tile has read its room type (its Start has run)
            Assert.True(client.RunUntil(() => UnityEngine.GameObject.Find("MainUI(Clone)/RoomType1/levelTip").GetComponent<Text>().text != ""));
            // Enters quick match in room type 1, the 6-seat room.
            client.Type("MainUI(Clone)/RoomType1 OnClickOpenSelectRoom 1");
            for (int i = 0; i < rounds; i++)
            {
                // For each round: wait for the ready button, press ready, then wait for the battle
                // to start and end. The end wait allows 90, the longest step.
                Assert.True(client.RunUntil(() => Battle != null && Battle.mMyInfo != null && Battle.talk_ui.ready_btn.activeSelf, 20));
                client.Type("BattleMainUI(Clone)/talk_ui OnReadyClick");
                Assert.True(client.RunUntil(() => SceneMgr.singleton.curScene.battleStart, 20));
                Assert.True(client.RunUntil(() => !SceneMgr.singleton.curScene.battleStart, 90));
            }
            // a living player leaves once the room waits again
            Assert.True(client.RunUntil(() => Battle.talk_ui.ready_btn.activeSelf, 20));
            client.Type("BattleMainUI(Clone) OnSystemClick");
            Assert.True(client.RunUntil(() => UIMgr.singleton.Find("BattleSystemUI") != null));
            client.Type("BattleSystemUI(Clone) OnExitClick");
            Assert.True(client.RunUntil(() => UIMgr.singleton.Find("MessageBox") != null));
            client.Type("MessageBox(Clone) OnOKClick");
            // The walk back must end in the Homeland scene with MainUI showing.
            Assert.True(client.RunUntil(() => SceneMgr.singleton.curScene is Homeland && UIMgr.singleton.FindView<MainUI>() != null, 20));
        }

        [Fact]
        public void PlayedBattleIsInTheLogAndItsReplayShowsItsRounds()
        {
            using (ClientRun client = new ClientRun(mServer.LoginUrl))
            {
                client.LogIn("老李");
                PlayRounds(client, 1);
                client.Type("MainUI(Clone) OnOpenBattleLog");
                BattleLog row = null;
                Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<BattleLogUI>() != null
                    && (row = UIMgr.singleton.FindView<BattleLogUI>().GetComponentsInChildren<BattleLog>().FirstOrDefault()) != null));
                Data.BattleRecords record = row.battleRecord;
                // The record names group 2 as the winner, and the row's win marker shows for this
                // player.
                Assert.Equal(2, record.win_group);
                Assert.True(row.win.activeSelf);
                // a BattleData a day, with seats: the round ended on day 3, and its dead are the days' dead and exiled
                Assert.Equal("比赛第3天，结束", row.endMessage.text);
                // Every seat marked dead in player_dic must appear exactly once among the days'
                // dead_numbers, out_number, kill_self_number and skill_kill_number. Values of 0 or
                // less mean none. Both sides are sorted, so only the two collections of numbers
                // are compared, not their order.
                Assert.Equal(record.player_dic.Where(p => p.Value.dead).Select(p => p.Key).OrderBy(n => n), record.data_list
                    .SelectMany(d => d.dead_numbers.Concat(new[] { d.out_number, d.kill_self_number, d.skill_kill_number })).Where(n => n > 0).OrderBy(n => n));

                // Invoking the row's button click opens the playback window for that record.
                row.GetComponent<Button>().onClick.Invoke();
                BattlePlayBack playBack = null;
                Assert.True(client.RunUntil(() => (playBack = UIMgr.singleton.FindView<BattlePlayBack>()) != null));
                Assert.Same(record, playBack.battleRecord);
                // a night and a day a round (the first night titled as the first), in the record's order
                string[] titles = playBack.parentLogPanel.GetComponentsInChildren<Text>().Where(t => t.name == "Title").Select(t => t.text).ToArray();
                // For day index i, the expected titles are a night title (string 11001 when i is
                // 0, otherwise 11004 with {0} = i) followed by day title 11003 with {0} = i+1.
                // With three days this gives: first night, day 1, night 1, day 2, night 2, day 3.
                string[] expected = Enumerable.Range(0, record.data_list.Count).SelectMany(i => new[]
                {
                    i == 0 ? TableMgr.singleton._String[11001].m_value : TableMgr.singleton._String[11004].m_value.Replace("{0}", i.ToString()),
                    TableMgr.singleton._String[11003].m_value.Replace("{0}", (i + 1).ToString()),
                }).ToArray();
                Assert.Equal(expected, titles);
            }
        }

        [Fact]
        public void RankingListsThePlayersInOrderOfTheirRecords()
        {
            using (ClientRun a = new ClientRun(mServer.LoginUrl))
            {
                a.LogIn("阿甲");
                // The first account plays one round and the second plays two, so their game counts
                // differ.
                PlayRounds(a, 1);
            }
            using (ClientRun b = new ClientRun(mServer.LoginUrl))
            {
                b.LogIn("阿乙");
                PlayRounds(b, 2);
                b.Type("MainUI(Clone) OnBattleDataClick");
                // The overall card must show the second account's 2 games before its panel is
                // used.
                Assert.True(b.RunUntil(() => UIMgr.singleton.FindView<DatasRankingUI>() != null
                    && UnityEngine.GameObject.Find("DatasRankingUI(Clone)/all_data/GameCount").GetComponent<Text>().text == "2"));
                // the overall card's ranking panel: a placeholder's starts open (the prefab's closed), so it closes, then opens
                b.Type("all_data OnBtnClick");
                b.Type("all_data OnBtnClick");
                // its first row, the games played, to that statistic's ranking
                b.Type("DataRankingItem(Clone) OnClick");
                RankingsSmallItem[] rows = null;
                Assert.True(b.RunUntil(() => UIMgr.singleton.FindView<RankingSamllUI>() != null
                    && (rows = UIMgr.singleton.FindView<RankingSamllUI>().content.GetComponentsInChildren<RankingsSmallItem>()).Length == 2));
                // Each row joins name, rank and score. The second account ranks 1 with 2 games,
                // and the first ranks 2 with 1 game.
                Assert.Equal(new[] { "阿乙 1 2", "阿甲 2 1" }, rows.Select(r => r.Name.text + " " + r.Ranking.text + " " + r.Score.text).ToArray());
                // The player's own row shows rank 1.
                Assert.Equal("1", UIMgr.singleton.FindView<RankingSamllUI>().my_ranking.Ranking.text);
                // the wins ranking (its 6-seat tab): a win each, the better rate (阿甲's 1 of 1) first
                b.Type("MainUI(Clone) OnRankingClick");
                RankingWinsItem[] wins = null;
                Assert.True(b.RunUntil(() => UIMgr.singleton.FindView<RankingsUI>() != null
                    && (wins = UIMgr.singleton.FindView<RankingsUI>().content.GetComponentsInChildren<RankingWinsItem>()).Length == 2));
                // With one win each, the account with the better win rate comes first.
                Assert.Equal(new[] { "阿甲", "阿乙" }, wins.Select(r => r.Name.text).ToArray());
            }
        }
    }
}
