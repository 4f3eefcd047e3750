/*
 * Runs the profile screens reached from the main screen against one StandInServer per test. The
 * server's arguments mark AnchorAnna as an anchor and Punished as punished for 600 seconds. Tests
 * log in through ClientRun.LogIn and read labels with Text. They open screens with Open, which
 * types a click and then lets frames run so the screen's Start has filled it. Some tests log in a
 * first account and dispose it, so the server already knows that player, then log in a second.
 * Checks read both the screens and Player.Me's data, and some ask the server directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Game.Data;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The profile screens from the main screen: another player's profile, head picture and name, customization,
    // area and punishment, against the stand-in server, which keeps what they change while it runs.
    [Collection("Transport")]
    public class ProfileTests : IDisposable
    {
        /// <summary>
        /// A field initializer, so xUnit gives each test its own server with these arguments, and
        /// Dispose stops it.
        /// </summary>
        StandInServer mServer = new StandInServer("anchor_names=AnchorAnna", "punish_names=Punished", "punish_seconds=600");

        public void Dispose()
        {
            mServer.Dispose();
        }

        /// <summary>
        /// GameObject.Find takes a hierarchy path of object names, such as MainUI(Clone)/txtName,
        /// and the Text component on that object is read.
        /// </summary>
        static string Text(string path)
        {
            return GameObject.Find(path).GetComponent<Text>().text;
        }

        // A screen opened by a click, once its Start has run (on a later frame).
        static T Open<T>(ClientRun client, string click) where T : View
        {
            client.Type(click);
            Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<T>() != null));
            // A condition that is never true simply runs frames for 0.3 seconds; the result is
            // ignored.
            client.RunUntil(() => false, 0.3);
            return UIMgr.singleton.FindView<T>();
        }

        // The settings panel of the customization screen, with the name typed in and confirmed.
        static void Rename(ClientRun client, string name)
        {
            // Opens the customization screen, switches to its settings panel and waits for it to
            // fill, then types and confirms the name. Callers check the outcome themselves.
            Open<ConfigurationUI>(client, "MainUI(Clone)/m_btnSetting OnPointerClick");
            client.Type("configurationUI(Clone)/m_btnSetting OnPointerClick");
            client.RunUntil(() => false, 0.3);
            client.Type("type configurationUI(Clone)/m_objSetting/m_inputName " + name);
            client.Type("configurationUI(Clone)/m_objSetting/m_btnConfirm OnPointerClick");
        }

        [Fact]
        public void AnotherPlayersProfileOpensWithThatPlayersData()
        {
            using (ClientRun anchor = new ClientRun(mServer.LoginUrl))
            {
                // Disposing this first client leaves AnchorAnna known to the server, which marks
                // that name as an anchor.
                anchor.LogIn("AnchorAnna");
            }
            using (ClientRun client = new ClientRun(mServer.LoginUrl))
            {
                client.LogIn("Viewer");
                Open<AnchorUI>(client, "MainUI(Clone) OnAnchoClick");
                // The anchor row and then the profile both show AnchorAnna. The profile's id
                // differs from the viewer's own user_id, so this is not the viewer's own profile.
                Assert.Equal("AnchorAnna", Text("AnchorUI(Clone)/content/item(Clone)/anchor_name"));
                Open<PlayerInfoUI>(client, "AnchorUI(Clone)/content/item(Clone) ShowAnchorInfo");
                Assert.Equal("AnchorAnna", Text("configurationzhuyeUI(Clone)/playerNameTxt"));
                Assert.NotEqual(Player.Me.baseInfo.user_id.ToString(), Text("configurationzhuyeUI(Clone)/playerIdTxt"));
            }
        }

        [Fact]
        public void NewHeadPictureAndNameShowOnTheMainScreen()
        {
            string dataPath = ClientRun.NewDataPath();
            // android is true here, so the boot shows SelectSdk, and its SDK login button is
            // clicked before the usual login.
            using (ClientRun client = new ClientRun(mServer.LoginUrl, dataPath, true))
            {
                Assert.True(client.RunUntil(() => UIMgr.singleton != null && UIMgr.singleton.Find("SelectSdk") != null, 15));
                client.Type("SelectSdk(Clone) OnClickWelnodorLogin");
                client.LogIn("NewFace");
                // the picture the player picks from the phone's album
                byte[] picture = { 0x89, 0x50, 0x4e, 0x47, 1, 2, 3 };
                // The album folder is made inside this client's own data path.
                Directory.CreateDirectory(Path.Combine(dataPath, "album"));
                File.WriteAllBytes(Path.Combine(dataPath, "album", "me.png"), picture);
                Open<PlayerInfoUI>(client, "MainUI(Clone) OnPlayerInfoClick");
                Open<ChoseHead>(client, "configurationzhuyeUI(Clone) OnClickChangeIcon");
                Open<UploadImage>(client, "chosehead(Clone) UploadIcon");
                client.Type("UploadImage(Clone) UploadIconFile");
                RawImage head = GameObject.Find("MainUI(Clone)/rawImgHeadIcon/Icon").GetComponent<RawImage>();
                // The head icon's texture name is the URL the server gave the upload, under
                // LoginUrl plus image/. It must equal customIcon and serve back exactly the bytes
                // written.
                Assert.True(client.RunUntil(() => head.texture != null && head.texture.name.StartsWith(mServer.LoginUrl + "image/")));
                Assert.Equal(head.texture.name, Player.Me.baseInfo.customIcon);
                Assert.Equal(picture, new WebClient().DownloadData(head.texture.name));

                // a rename alone keeps the sex set before
                Player.Me.Send("SetCustomizationSex", 1);
                // The sex is set first and confirmed in the player's data before the rename.
                Assert.True(client.RunUntil(() => Player.Me.data.customizationdata.m_nSex == 1));
                Rename(client, "NewName");
                Assert.True(client.RunUntil(() => Text("MainUI(Clone)/txtName") == "NewName"));
                // Frames run another half second after the name appears, so any late customization
                // update has landed before the sex is checked.
                client.RunUntil(() => false, 0.5);
                Assert.Equal(1, Player.Me.data.customizationdata.m_nSex);
            }
        }

        [Fact]
        public void TakenOrBlankNameIsRefused()
        {
            using (ClientRun other = new ClientRun(mServer.LoginUrl))
            {
                other.LogIn("OldZhang");
            }
            using (ClientRun client = new ClientRun(mServer.LoginUrl))
            {
                client.LogIn("YoungZhang");
                // The first client already took OldZhang, so the server refuses, and both the
                // field and the main screen keep YoungZhang.
                Rename(client, "OldZhang");
                // the server's refusal puts the name back in the field
                InputField input = UIMgr.singleton.FindView<ConfigurationUI>().m_objSetting.m_inputName;
                Assert.True(client.RunUntil(() => input.text == "YoungZhang"));
                Assert.Equal("YoungZhang", Text("MainUI(Clone)/txtName"));

                client.Type("configurationUI(Clone)/m_btnSetting OnPointerClick");
                client.RunUntil(() => false, 0.3);
                // Nothing follows the object path, so the typed text is empty.
                client.Type("type configurationUI(Clone)/m_objSetting/m_inputName ");
                client.Type("configurationUI(Clone)/m_objSetting/m_btnConfirm OnPointerClick");
                // Dump returns the screen as text. The blank name brings client string 30001, and
                // the player's name stays unchanged.
                Assert.True(client.RunUntil(() => UnityPlayer.Player.Dump().Contains(ClientString.singleton.GetClientString(30001))));
                Assert.Equal("YoungZhang", Player.Me.baseInfo.name);
            }
        }

        [Fact]
        public void BirthplaceLeftBetweenTwoRowsSnapsToTheNearerAndShowsItsCity()
        {
            using (ClientRun client = new ClientRun(mServer.LoginUrl))
            {
                client.LogIn("Picker");
                Open<ConfigurationUI>(client, "MainUI(Clone)/m_btnSetting OnPointerClick");
                client.Type("configurationUI(Clone)/m_btnSetting OnPointerClick");
                client.RunUntil(() => false, 0.3);
                // Opens the address picker on the settings panel.
                client.Type("configurationUI(Clone)/m_objSetting/m_btnAddress OnPointerClick");
                // the provinces dragged to 10 past the third row and let go there, with no inertia
                Transform provinces = UIMgr.singleton.FindView<ConfigurationUI>().m_objSetting.pickerOne.firstPicker.objParent.transform;
                // Row n of the picker sits at n times PickerItemHeigh, so 2 * height is the third
                // row. At 10 past it the nearer row is the third as long as 10 is under half a
                // row. The wait expects the picker to settle exactly there within 3 seconds.
                provinces.localPosition = new Vector3(0f, 2 * UIPicker.PickerItemHeigh + 10f, 0f);
                Assert.True(client.RunUntil(() => provinces.localPosition.y == 2 * UIPicker.PickerItemHeigh, 3));
                // After snapping, the address label shows the third row's city.
                Assert.Equal("广州", Text("configurationUI(Clone)/m_objSetting/m_texAddress"));
            }
        }

        [Fact]
        public void BuyingACustomizationItemWithoutRedDiamondsIsRefused()
        {
            using (ClientRun client = new ClientRun(mServer.LoginUrl))
            {
                client.LogIn("NoMoney");
                ConfigurationUI ui = Open<ConfigurationUI>(client, "MainUI(Clone)/m_btnSetting OnPointerClick");
                client.Type("configurationUI(Clone)/m_btnHeadFrame OnPointerClick");
                ConfigurationUIItem row = null;
                // The assignment inside the condition keeps the matching row once a
                // ConfigurationUIItem named 木纹头像框 has been built.
                Assert.True(client.RunUntil(() => (row = ui.GetComponentsInChildren<ConfigurationUIItem>().FirstOrDefault(r => r.m_texName.text == "木纹头像框")) != null));
                client.RunUntil(() => false, 0.3);
                // The row's button is clicked directly, and the MessageBox that follows is
                // confirmed with OK.
                row.m_btnItem.OnPointerClick(null);
                Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<MessageBox>() != null));
                client.Type("MessageBox(Clone) OnOKClick");
                // The refusal shows client string 60101, and the item's lock stays active.
                Assert.True(client.RunUntil(() => UnityPlayer.Player.Dump().Contains(ClientString.singleton.GetClientString(60101))));
                Assert.True(row.m_objLock.activeSelf);

                object owned = null;
                // The server itself is asked for the owned HeadFrame items, and the returned
                // Dictionary<int, int> must have no key 2.
                Player.Me.SendR("GetPlayerCustomData", GameItemType.HeadFrame).OnResult = r => owned = r;
                Assert.True(client.RunUntil(() => owned != null));
                Assert.False(((Dictionary<int, int>)owned).ContainsKey(2));
            }
        }

        [Fact]
        public void ChosenAreaIsKept()
        {
            string dataPath = ClientRun.NewDataPath();
            using (ClientRun client = new ClientRun(mServer.LoginUrl, dataPath))
            {
                client.LogIn("AreaPicker");
                AreaUI ui = Open<AreaUI>(client, "MainUI(Clone) OnSelectAreaClick");
                // First throws if no row reads 上海; Open has already let the list fill.
                AreaItemSpac row = ui.GetComponentsInChildren<AreaItemSpac>().First(r => r.GetComponentInChildren<Text>().text == "上海");
                row.GetComponent<Button>().OnPointerClick(null);
                // The area is kept as 2 in m_sAddress. The second run uses the same data folder,
                // so it is the same known account: it skips role creation and shows 上海 on the
                // profile.
                Assert.True(client.RunUntil(() => Player.Me.baseInfo.m_sAddress == "2"));
            }
            using (ClientRun client = new ClientRun(mServer.LoginUrl, dataPath))
            {
                LoginTests.EnterGame(client);
                LoginTests.MainScreenName(client);
                Open<PlayerInfoUI>(client, "MainUI(Clone) OnPlayerInfoClick");
                Assert.Equal("上海", Text("configurationzhuyeUI(Clone)/Address"));
            }
        }

        [Fact]
        public void PunishmentCountsDownAndClearingItLetsThePlayerJoin()
        {
            using (ClientRun client = new ClientRun(mServer.LoginUrl))
            {
                client.LogIn("Punished");
                Open<TipoffTipsUI>(client, "MainUI(Clone) OnCreateGameClick");
                string left = Text("TipoffTipsUI(Clone)/LastTime");
                // punish_seconds is 600, so the mm:ss label reads 10:00, or 09:59 down to 09:00
                // once time has passed.
                Assert.Matches("(09:[0-5][0-9]|10:00)", left);
                // The label must change within 3 seconds, which shows it counts down.
                Assert.True(client.RunUntil(() => Text("TipoffTipsUI(Clone)/LastTime") != left, 3));
                // txtCount shows client string 60105 formatted with 3.
                Assert.Equal(ClientString.singleton.GetClientString(60105, 3), Text("TipoffTipsUI(Clone)/txtCount"));

                // Clearing closes the tips screen and leaves remain_Clear_Punish_Time at 2.
                // Creating a room then opens RoomSetUI and reaches the battle.
                client.Type("TipoffTipsUI(Clone) onClearTipffCount");
                Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<TipoffTipsUI>() == null));
                Assert.Equal(2, Player.Me.data.remain_Clear_Punish_Time);
                Open<RoomSetUI>(client, "MainUI(Clone) OnCreateGameClick");
                client.Type("RoomSetUI(Clone) OnConfirmClick");
                Assert.True(client.RunUntil(() => UIMgr.singleton.FindView<BattleMainUI>() != null, 20));
            }
        }
    }
}
