using System;
using System.Linq;
using System.Reflection;
using Game.Battles.Scenes;
using Game.UI;
using Xunit;

namespace Game.Tests
{
    // A round in the 6-seat room (room table id 1: 2 farmers, 2 wolves, a seer, a witch) from quick match,
    // the player in seat 1 and bots in the rest. battle_seed=2 deals seat 1 the seer, seats 2 and 6 the
    // wolves, seat 3 the witch; the stages run at a tenth of their table times.
    [Collection("Transport")]
    public class BattleTests : IDisposable
    {
        StandInServer mServer = new StandInServer("battle_seed=2", "battle_time_percent=10", "quick_match_wait=1");

        public void Dispose()
        {
            mServer.Dispose();
        }

        static BattleMainUI Ui
        {
            get { return UIMgr.singleton.FindView<BattleMainUI>(); }
        }

        static string Stage
        {
            get { return Ui != null ? Ui.stage_txt.text : null; }
        }

        // from the main screen's first room type to the waiting room of a new quick room (or the room of a
        // row of another type's list), then ready
        static ClientRun Ready(string loginUrl, string name, int roomType = 1, string row = null)
        {
            ClientRun client = new ClientRun(loginUrl);
            client.LogIn(name);
            // the room type has started (its Start fills the level tip) before it takes a click
            Assert.True(client.RunUntil(() => UnityEngine.GameObject.Find("MainUI(Clone)/RoomType" + roomType + "/levelTip").GetComponent<UnityEngine.UI.Text>().text.Length > 0));
            client.Type("MainUI(Clone)/RoomType" + roomType + " OnClickOpenSelectRoom 1");
            if (row != null)
            {
                Assert.True(client.RunUntil(() => UnityEngine.GameObject.Find(row) != null));
                client.Type(row + " OnClickJoinRoom");
            }
            Assert.True(client.RunUntil(() => Ui != null && Ui.mMyInfo != null && Ui.talk_ui.ready_btn.activeSelf, 20));
            client.Type("BattleMainUI(Clone)/talk_ui OnReadyClick");
            return client;
        }

        static void Click(int pos)
        {
            Ui.mBattleIcons.icon_list[pos - 1].OnClick();
        }

        [Fact]
        public void TheWaitingRoomStartsARoundWhenThePlayerIsReady()
        {
            using (ClientRun client = Ready(mServer.LoginUrl, "round1"))
            {
                Assert.True(client.RunUntil(() => UIMgr.singleton.Find("PlayerRoleUI") != null, 20));
                Assert.Equal(1, Ui.mMyInfo.pos);
                Assert.Equal(3, Ui.mMyInfo.ply_id);
                Assert.True(client.RunUntil(() => Ui.night_opt_ui.gameObject.activeSelf, 10));
            }
        }

        [Fact]
        public void TheSeersCheckReachesTheServerAndShowsTheGroup()
        {
            using (ClientRun client = Ready(mServer.LoginUrl, "round2"))
            {
                // seat 3, the witch: the bots' rule would check seat 2
                Assert.True(client.RunUntil(() => Ui.choose_ui.gameObject.activeSelf && Ui.mBattleIcons.icon_list[2].OptIcon.gameObject.activeSelf, 30));
                Click(3);
                Assert.True(client.RunUntil(() => UIMgr.singleton.Find("checkUI") != null, 10));
                Assert.Equal(ClientString.singleton.GetClientString(10064), Ui.GetPlayerInfo(3).icon.RoleName.text);
            }
        }

        [Fact]
        public void TheDayVoteShowsVoteResultUIWithTheCountsSent()
        {
            using (ClientRun client = Ready(mServer.LoginUrl, "round3"))
            {
                // night 1: the wolves' kill on seat 1 is saved by the witch; day 1: the player speaks, then votes seat 6
                Assert.True(client.RunUntil(() => Ui.mTalkPos == 1, 60));
                client.Type("BattleMainUI(Clone) OnTalkEnd");
                Assert.True(client.RunUntil(() => Ui.mBattleIcons.icon_list[5].OptIcon.gameObject.activeSelf, 30));
                Click(6);
                Assert.True(client.RunUntil(() => Ui.vote_rst_ui.gameObject.activeSelf, 20));
                // seats 3, 4, 5 and the player voted 6; the wolves 2 and 6 voted 1
                string[] counts = Ui.vote_rst_ui.content.GetComponentsInChildren<VoteIconsUI>().Select(v => v.count.text).ToArray();
                Assert.Equal(new[] { "4票", "2票" }, counts);
            }
        }

        [Fact]
        public void BattleOverShowsTheResultAndTheRoomWaitsAgain()
        {
            using (ClientRun client = Ready(mServer.LoginUrl, "round4"))
            {
                Assert.True(client.RunUntil(() => UIMgr.singleton.Find("winlose") != null, 120));
                // the seer is good; the wolves kill it on night 2 and win by killing the gods
                Assert.False(UIMgr.singleton.FindView<WinloseUI>().win.activeSelf);
                Assert.True(client.RunUntil(() => UIMgr.singleton.Find("GameresultUI") != null, 30));
                Assert.True(Ui.talk_ui.ready_btn.activeSelf);
            }
        }

        // battle_seed=5 deals the player in seat 1 a wolf, and the wolves win
        [Fact]
        public void AWinCountsOnceInTheResultAndRaisesTheExp()
        {
            using (StandInServer server = new StandInServer("battle_seed=5", "battle_time_percent=10", "quick_match_wait=1"))
            using (ClientRun client = Ready(server.LoginUrl, "winner1"))
            {
                Assert.True(client.RunUntil(() => UIMgr.singleton.Find("GameresultUI") != null, 120));
                // GameresultUI adds the round to the figures it fetched
                int games;
                global::CSingleton<GameresultModel>.Instance.m_dic.TryGetValue(0, out games);
                Assert.Equal(0, games);
                Assert.True(client.RunUntil(() => Player.Me.baseInfo.exp == 1));
            }
        }

        // room 3 (9 seats with a sheriff, the second row of room type 2): battle_seed=6 deals the player in seat 1
        // the witch; the wolves kill seat 1 on night 1 and the seats that never applied vote the lowest candidate
        [Fact]
        public void ADeadSheriffHandsTheBadgeToTheSeatChosen()
        {
            using (StandInServer server = new StandInServer("battle_seed=6", "battle_time_percent=10"))
            using (ClientRun client = Ready(server.LoginUrl, "sheriff1", 2, "playingmethodItem(Clone)#2"))
            {
                // night 1: the witch's save of seat 1 (skill 3); the left button declines it with one request
                Assert.True(client.RunUntil(() => Ui.choose_ui.gameObject.activeSelf && Ui.choose_ui.ui_res.id == 4, 60));
                FieldInfo left = typeof(ChooseUI).GetField("OnLeftBtnClick", BindingFlags.Instance | BindingFlags.NonPublic);
                Assert.Single(((Delegate)left.GetValue(Ui.choose_ui)).GetInvocationList());
                client.Type("BattleMainUI(Clone)/choose_ui OnLBtnClick");
                Assert.True(client.RunUntil(() => Ui.choose_ui.gameObject.activeSelf && Ui.choose_ui.ui_res.id == 9, 60));
                client.Type("BattleMainUI(Clone)/choose_ui OnRBtnClick");
                Assert.True(client.RunUntil(() => Ui.mMyInfo.dead && Ui.mBattleIcons.icon_list[1].OptIcon.gameObject.activeSelf, 90));
                Click(3);
                Assert.True(client.RunUntil(() => Ui.mBattleIcons.icon_list[2].Police.activeSelf, 20));
            }
        }

        [Fact]
        public void ExitBattleLeadsHomeAndTheRoundsEndBringsItsRecord()
        {
            using (ClientRun client = Ready(mServer.LoginUrl, "round5"))
            {
                // the player is killed on night 2; the dead may leave through the battle menu
                Assert.True(client.RunUntil(() => Ui != null && Ui.mMyInfo.dead, 120));
                client.Type("BattleMainUI(Clone) OnSystemClick");
                Assert.True(client.RunUntil(() => UIMgr.singleton.Find("BattleSystemUI") != null));
                client.Type("BattleSystemUI(Clone) OnExitClick");
                Assert.True(client.RunUntil(() => UIMgr.singleton.Find("MessageBox") != null));
                client.Type("MessageBox(Clone) OnOKClick");
                Assert.True(client.RunUntil(() => SceneMgr.singleton.curScene is Homeland && UIMgr.singleton.FindView<MainUI>() != null, 20));
                // left alone, the bots end the round: the record opens at home, and closing it goes home again
                Assert.True(client.RunUntil(() => UIMgr.singleton.Find("BattleLogInfo") != null, 20));
                Assert.Equal(2, UIMgr.singleton.FindView<BattleLogInfo>().battleRecord.win_group);
                client.Type("BattleLogInfo(Clone) OnCloseClick");
                Assert.True(client.RunUntil(() => UIMgr.singleton.Find("BattleLogInfo") == null && UIMgr.singleton.FindView<MainUI>() != null, 20));
            }
        }
    }
}
