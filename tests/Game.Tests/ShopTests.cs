/*
 * Drives the shop features from the client's main screen and checks the outcome both in the UI and
 * by asking the server directly. Each test logs in a new account, so every diamond (rmb) figure
 * counts from the starting amount. Ask sends a request with SendR and runs the client until a
 * result arrives. TextOf and Item read Unity objects by scene path, and OpenGiftPack claims the
 * daily pack. Tests that need a second login keep a folder from ClientRun.NewDataPath and start a
 * new ClientRun on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Gift packs, gifts, recharge, lottery and FaceU from the main screen, against the stand-in server (start_rmb=100).
    [Collection("Transport")]
    public class ShopTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own server, which Dispose stops again.
        /// </summary>
        StandInServer mServer = new StandInServer();

        public void Dispose()
        {
            mServer.Dispose();
        }

        /// <summary>
        /// Polls until OnResult has stored a non-null value and returns it as object, for the
        /// caller to cast to the type the method answers with.
        /// </summary>
        static object Ask(ClientRun client, string method, params object[] args)
        {
            object answer = null;
            Player.Me.SendR(method, args).OnResult = r => answer = r;
            Assert.True(client.RunUntil(() => answer != null));
            return answer;
        }

        static string TextOf(string path)
        {
            // A path that finds no object, or an object without a Text, makes this throw instead
            // of returning.
            return GameObject.Find(path).GetComponent<Text>().text;
        }

        /// <summary>
        /// Waits until some component of type T under the window satisfies which, and returns it.
        /// The assignment inside the condition keeps the match from the poll that succeeded.
        /// </summary>
        static T Item<T>(ClientRun client, string window, Func<T, bool> which) where T : Component
        {
            T found = null;
            // FirstOrDefault returns null while nothing matches, which keeps RunUntil polling.
            Assert.True(client.RunUntil(() => (found = GameObject.Find(window).GetComponentsInChildren<T>().FirstOrDefault(which)) != null));
            return found;
        }

        /// <summary>
        /// Must start on the main screen. GiftUI closing after OnClickGet is the sign that the
        /// claim has gone through.
        /// </summary>
        static void OpenGiftPack(ClientRun client)
        {
            client.Type("MainUI(Clone) OnClickGift");
            Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<GiftUI>() != null));
            client.Type("GiftUI(Clone) OnClickGet");
            Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<GiftUI>() == null));
        }

        [Fact]
        public void GiftPackOpensOnceADayAndItsItemsArrive()
        {
            using (ClientRun client = new ClientRun(mServer.LoginUrl))
            {
                client.LogIn("礼包");
                OpenGiftPack(client);
                // pack 1: gift 1 x3, FaceU 1 x2, item 1 x2 and 20 diamonds
                Assert.True(client.RunUntil(() => Player.Me.baseInfo.rmb == 120));
                // GetPlayerGift answers with gift id mapped to count, so [1] is the three of gift
                // 1 from the pack.
                Assert.Equal(3, ((Dictionary<int, int>)Ask(client, "GetPlayerGift"))[1]);
                Assert.Equal(2, ((Dictionary<int, int>)Ask(client, "GetPlayerFaceU"))[1]);
                // After the claim, the main screen's gift timer shows client string 50071.
                Assert.True(client.RunUntil(() => TextOf("MainUI(Clone)/txtGiftTime") == ClientString.singleton.GetClientString(50071)));

                client.Type("MainUI(Clone) OnClickGift");
                Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<GiftUI>() != null));
                // Reopened on the same day, the window has its claim button disabled.
                Assert.False(GameObject.Find("GiftUI(Clone)/btnGet").GetComponent<Button>().interactable);
            }
        }

        [Fact]
        public void GiftGivenLowersTheGiversCountAndRaisesTheReceivers()
        {
            string receiverPath = ClientRun.NewDataPath();
            Guid receiver;
            using (ClientRun client = new ClientRun(mServer.LoginUrl, receiverPath))
            {
                client.LogIn("收礼");
                // The receiver's guid is all the giver needs to open its info window.
                receiver = Player.Me.guid;
            }
            using (ClientRun client = new ClientRun(mServer.LoginUrl))
            {
                client.LogIn("送礼");
                // The giver claims the pack first, so it owns three of gift 1 to give.
                OpenGiftPack(client);
                Player.Me.SendToWorld("GetChatPlayerInfo", receiver);
                Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<PlayerInfoUI>() != null));
                // The window found as PlayerInfoUI is addressed by its object name,
                // configurationzhuyeUI(Clone).
                client.Type("configurationzhuyeUI(Clone) OnClickGift");
                // The slot is picked by gift id and a shown count of 3, so it is the gift the pack
                // delivered.
                GiftItem rose = Item<GiftItem>(client, "GiftGiveUI(Clone)", g => g.res != null && g.res.id == 1 && g.Num.text == "3");
                rose.OnClick();
                Assert.True(client.RunUntil(() => rose.Num.text == "2"));
                Assert.Equal(2, ((Dictionary<int, int>)Ask(client, "GetPlayerGift"))[1]);
                // Giving an owned gift costs no diamonds: rmb stays at the 120 left after the
                // pack.
                Assert.Equal(120, Player.Me.baseInfo.rmb);
            }
            using (ClientRun client = new ClientRun(mServer.LoginUrl, receiverPath))
            {
                LoginTests.EnterGame(client);
                LoginTests.MainScreenName(client);
                // The receiver's count for gift 1 is read from its own data on its next login.
                Assert.Equal(1, Player.Me.data.mReceiveGift[1]);
            }
        }

        [Fact]
        public void PurchaseStaysUnpaidAndItsOrderIsKept()
        {
            // The folder is kept so the test can read LocalOrder.txt and log in again on it.
            string dataPath = ClientRun.NewDataPath();
            using (ClientRun client = new ClientRun(mServer.LoginUrl, dataPath))
            {
                client.LogIn("充值");
                client.Type("MainUI(Clone) OnRechargeClick");
                Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<RechargeUI>() != null));
                // The recharge item is chosen by its displayed name.
                Item<RechargeItem>(client, "RechargeUI(Clone)", r => r.Name.text == "300钻石").OnClick();
                // The connecting overlay first appearing and then going away marks one purchase
                // attempt as finished.
                Assert.True(client.RunUntil(() => UIMgr.singleton.Find("connecting") != null));
                Assert.True(client.RunUntil(() => UIMgr.singleton.Find("connecting") == null));

                client.Type("MainUI(Clone) ClickOpenVip");
                Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<VipUI>() != null));
                client.Type("memberUI(Clone) ClickOpenPayView");
                client.Type("memberUI(Clone) ClickPay");
                Assert.True(client.RunUntil(() => UIMgr.singleton.Find("connecting") != null));
                Assert.True(client.RunUntil(() => UIMgr.singleton.Find("connecting") == null));
                // Neither attempt is paid: rmb stays at 100, the player is not VIP, and the VIP
                // window still shows its not-member panel.
                Assert.Equal(100, Player.Me.baseInfo.rmb);
                Assert.False(Player.Me.IsVip);
                Assert.True(GameObject.Find("memberUI(Clone)/notMemberObj").activeSelf);
            }
            // Both attempts left an order in the file, carrying product ids 2 and 10.
            string orders = File.ReadAllText(Path.Combine(dataPath, "LocalOrder.txt"));
            Assert.Contains("<productid>2</productid>", orders);
            Assert.Contains("<productid>10</productid>", orders);
            using (ClientRun client = new ClientRun(mServer.LoginUrl, dataPath))
            {
                LoginTests.EnterGame(client);
                LoginTests.MainScreenName(client);
                // Logging in again credits nothing for the kept orders.
                Assert.Equal(100, Player.Me.baseInfo.rmb);
            }
            // The file's text is unchanged after the new login, so the kept orders are neither
            // dropped nor rewritten.
            Assert.Equal(orders, File.ReadAllText(Path.Combine(dataPath, "LocalOrder.txt")));
        }

        [Fact]
        public void DrawShortOfDiamondsShowsTheMessageBoxAndAFreeDrawGivesItems()
        {
            using (ClientRun client = new ClientRun(mServer.LoginUrl))
            {
                client.LogIn("抽奖");
                client.Type("MainUI(Clone) OnClickChouJiang");
                Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<ChoujiangUI>() != null));
                // The condition is never true, so this just runs the client for 0.2 before the
                // boxes are clicked; its false result is ignored on purpose.
                client.RunUntil(() => false, 0.2);
                client.Type("ChouJiangUI(Clone)/boxes0 OnPointerClick");
                client.Type("ChouJiangUI(Clone)/btndakai OnPointerClick");
                // The first box cannot be paid for with the starting diamonds, so message 48 must
                // appear.
                Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<MessageBox>() != null));
                Assert.Equal(TableMgr.singleton._Msgbox.GetItemByID(48).m_msg, TextOf("GameMain/MessageBox(Clone)/mMsg"));
                // Confirming the message box opens the recharge window.
                client.Type("MessageBox(Clone) OnOKClick");
                Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<RechargeUI>() != null));

                // box 3 is free: its cooldown has never started
                client.Type("ChouJiangUI(Clone)/boxes2 OnPointerClick");
                client.Type("ChouJiangUI(Clone)/btndakai OnPointerClick");
                // One drawn item shows up as the single child of parentPanel.
                Assert.True(client.RunUntil(() => GameObject.Find("ChouJiangUI(Clone)/parentPanel").transform.childCount == 1));
                // rmb is still 100 because the free draw costs nothing, and mLastFreeDrawTime
                // records when it was used.
                Assert.Equal(100, Player.Me.baseInfo.rmb);
                Assert.True(Player.Me.data.mLastFreeDrawTime > 0);
                Assert.NotEqual("", TextOf("ChouJiangUI(Clone)/parentPanel/darwItem(Clone)/name"));

                GameObject use = GameObject.Find("ChouJiangUI(Clone)/parentPanel/darwItem(Clone)/UseBtn");
                client.Type("ChouJiangUI(Clone)/parentPanel/darwItem(Clone)/UseBtn OnPointerClick");
                // The reference to use is taken before the click, so the test can watch that same
                // button become hidden.
                Assert.True(client.RunUntil(() => !use.activeSelf));
            }
        }

        [Fact]
        public void BoughtFaceUCanThenBeUsed()
        {
            using (ClientRun client = new ClientRun(mServer.LoginUrl))
            {
                client.LogIn("萌眼");
                client.Type("MainUI(Clone) OnTestMengYan");
                Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<FaceUUI>() != null));
                client.Type("MengyanUIPreview(Clone) ClickForever");
                FaceUItem ears = Item<FaceUItem>(client, "MengyanUIPreview(Clone)/PageRoot", f => f.ID == 2);
                // Before the purchase, the server refuses UseFaceU for id 2.
                Assert.False((bool)Ask(client, "UseFaceU", 2));

                client.Type("mengyanItem(Clone)#3 OnFaceUClick");
                client.Type("MengyanUIPreview(Clone) buy");
                // The zuan text reads 40 once the purchase has been processed.
                Assert.True(client.RunUntil(() => TextOf("MengyanUIPreview(Clone)/zuan") == "40"));
                // After the purchase, the item's description changes to client string 70200.
                Assert.Equal(ClientString.singleton.GetClientString(70200), ears.desc.text);

                // the sticker package, as a download leaves it
                Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "faceu"));
                File.WriteAllText(Path.Combine(Application.persistentDataPath, "faceu", "faceu2"), "");
                // Clicking the item, now bought and with its file present, applies it: FaceUCore's
                // config switches to id 2.
                ears.OnFaceUClick();
                Assert.Equal(2, FaceUCore.config.id);
                // The server now accepts UseFaceU for id 2.
                Assert.True((bool)Ask(client, "UseFaceU", 2));
            }
        }
    }
}
