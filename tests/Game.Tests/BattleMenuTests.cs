/*
 * Drives the client through a battle round against a StandInServer and checks the battle menus:
 * the item list, an expression's flight, a seat's card and a report. Each test logs in under its
 * own name, and Round takes it from the main screen into a quick room until the battle begins.
 * Steps are typed lines of object, method and optional argument. Every wait is a RunUntil on a
 * condition read from live UI state. The Transport collection keeps these tests from running in
 * parallel with the other tests in that collection.
 */
using System;
using System.Linq;
using Game.Battles.Scenes;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The battle's menus and what the player does to other seats, during a round of a quick room: the player in
    // seat 1 (battle_seed=2 deals it the seer), bots in the rest.
    [Collection("Transport")]
    public class BattleMenuTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own server with these
        /// settings, and Dispose stops it afterwards.
        /// </summary>
        StandInServer mServer = new StandInServer("battle_seed=2", "battle_time_percent=30", "quick_match_wait=1");

        public void Dispose()
        {
            mServer.Dispose();
        }

        /// <summary>
        /// Looked up afresh on each read, so it is null until the battle view is open; this is why
        /// Round's wait checks Ui != null before reading its members.
        /// </summary>
        static BattleMainUI Ui
        {
            get { return UIMgr.singleton.FindView<BattleMainUI>(); }
        }

        // from the main screen to a quick room, ready, until the game proper begins
        static void Round(ClientRun client)
        {
            // The room type takes a click only once its level tip has text.
            Assert.True(client.RunUntil(() => GameObject.Find("MainUI(Clone)/RoomType1/levelTip").GetComponent<Text>().text.Length > 0));
            client.Type("MainUI(Clone)/RoomType1 OnClickOpenSelectRoom 1");
            // The player can ready only once the room view has its own seat info and shows the
            // ready button.
            Assert.True(client.RunUntil(() => Ui != null && Ui.mMyInfo != null && Ui.talk_ui.ready_btn.activeSelf, 20));
            client.Type("BattleMainUI(Clone)/talk_ui OnReadyClick");
            Assert.True(client.RunUntil(() => SceneMgr.singleton.curScene.battleStart, 20));
        }

        /// <summary>
        /// Waits until PropUI lists the item with this id and returns its Num text as shown, e.g.
        /// "2" after the gift pack.
        /// </summary>
        static string ItemCount(ClientRun client, int id)
        {
            Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<PropUI>() != null
                && UIMgr.singleton.FindView<PropUI>().GetComponentsInChildren<propItem>().Any(p => p.res.id == id)));
            return UIMgr.singleton.FindView<PropUI>().GetComponentsInChildren<propItem>().First(p => p.res.id == id).Num.text;
        }

        // seat 2's card (a bot's), from a click on its icon
        static void Card(ClientRun client)
        {
            // icon_list is zero-based, so index 1 is seat 2.
            Ui.mBattleIcons.icon_list[1].OnClick();
            Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<chakanwanjiaUI>() != null));
        }

        [Fact]
        public void UsingAnItemLowersItsCount()
        {
            using (ClientRun client = new ClientRun(mServer.LoginUrl))
            {
                client.LogIn("道具");
                // the day's gift pack brings 2 of item 1 (show the votes)
                client.Type("MainUI(Clone) OnClickGift");
                Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<GiftUI>() != null));
                client.Type("GiftUI(Clone) OnClickGet");
                Round(client);
                client.Type("BattleMainUI(Clone) OnShowItemClick");
                Assert.Equal("2", ItemCount(client, 1));
                // Using the item closes PropUI, and the test waits for that before reopening it,
                // so the count at the next check comes from a fresh list.
                client.Type("propItem(Clone) OnClick");
                Assert.True(client.RunUntil(() => UIMgr.singleton.Find("PropUI") == null));
                client.Type("BattleMainUI(Clone) OnShowItemClick");
                Assert.Equal("1", ItemCount(client, 1));
            }
        }

        [Fact]
        public void AnExpressionFliesToTheSpeakingSeat()
        {
            using (ClientRun client = new ClientRun(mServer.LoginUrl))
            {
                client.LogIn("表情");
                Round(client);
                // Waits until a seat other than the player's seat 1 is speaking; that seat becomes
                // the expression's target.
                Assert.True(client.RunUntil(() => Ui.mTalkPos > 1, 60));
                int target = Ui.mTalkPos;
                int rmb = Player.Me.baseInfo.rmb;
                // the seats apart, as the screen's layout would place them
                for (int pos = 1; pos <= 6; pos++)
                {
                    // Each icon is placed at x equal to its seat number, so the flight path's
                    // points can be checked against seat numbers.
                    Ui.GetPlayerInfo(pos).icon.transform.position = new Vector3(pos, 0, 0);
                }
                client.Type("BattleMainUI(Clone) ExpressionOnClick");
                Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<ExpressionUI>() != null));
                client.Type("ExpressionItem(Clone) ItemOnClick");
                // expression 301 costs 2; its flight runs from the player's seat to the target's
                Assert.True(client.RunUntil(() => Ui.mBattleIcons.GetComponentsInChildren<FrameAnim>().Any(f => f.play), 5));
                // The path starts at seat 1's icon, (1,0,0), and paths[2] ends at the target's,
                // (target,0,0).
                Assert.Equal(new Vector3(1, 0, 0), Ui.paths[0]);
                Assert.Equal(new Vector3(target, 0, 0), Ui.paths[2]);
                Assert.Equal(rmb - 2, Player.Me.baseInfo.rmb);
            }
        }

        [Fact]
        public void ASeatsCardOpensWithItsPlayersName()
        {
            using (ClientRun client = new ClientRun(mServer.LoginUrl))
            {
                client.LogIn("名片");
                Round(client);
                Card(client);
                // The card of seat 2 shows its bot's name, and its report button is visible before
                // any report.
                Assert.Equal("Bot 2", GameObject.Find("chakanwanjiaUI(Clone)/m_txtName").GetComponent<Text>().text);
                Assert.True(GameObject.Find("chakanwanjiaUI(Clone)/m_btnTipoff").activeSelf);
            }
        }

        [Fact]
        public void AReportIsKeptAndItsSeatCannotBeReportedAgain()
        {
            using (ClientRun client = new ClientRun(mServer.LoginUrl))
            {
                client.LogIn("举报");
                Round(client);
                Card(client);
                client.Type("chakanwanjiaUI(Clone) onChakanwanjiaUITipoffPlayerClick");
                Assert.True(client.RunUntil(() => UIMgr.singleton.Find("reportUI") != null));
                // The argument 2 picks the report reason before the report is committed.
                client.Type("reportUI(Clone) onReasonClick 2");
                client.Type("reportUI(Clone) onCommitTipoff");
                // Once seat 2 is in the player's list of reported seats, the card's report button
                // can no longer be clicked, and the player's complaint count reaches 1.
                Assert.True(client.RunUntil(() => Ui.mMyInfo.data.TipoffVictimList.Contains(2)));
                Assert.False(GameObject.Find("chakanwanjiaUI(Clone)/m_btnTipoff").GetComponent<Button>().interactable);
                Assert.True(client.RunUntil(() => Player.Me.data.baseInfo.complain == 1));
            }
        }
    }
}
