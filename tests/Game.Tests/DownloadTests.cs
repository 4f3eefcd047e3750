/*
 * Checks what the client does with updates offered in a StandInServer's login answer. It asks
 * before downloading a newer resource version, then saves it and boots again from it. It refuses
 * to log in while a newer program is offered, shows a box when the bundle cannot be fetched, and
 * removes downloads kept under an older big version. Each test finds the shown MessageBox through
 * Box by its msgId and waits for the boot's login answer through HasLoginData. The Transport
 * collection stops these tests running in parallel with the other classes that share the client's
 * singletons.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Game.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Updates offered in the login answer of the stand-in server: its resource version, its newer program.
    [Collection("Transport")]
    public class DownloadTests
    {
        /// <summary>
        /// Returns the open MessageBox only when it carries the given msgId, else null. UIMgr is
        /// checked for null because the condition can run on frames where no UIMgr exists.
        /// </summary>
        static MessageBox Box(int id)
        {
            MessageBox box = UIMgr.singleton == null ? null : UIMgr.singleton.FindView<MessageBox>();
            return box != null && box.msgId == id ? box : null;
        }

        static bool HasLoginData()
        {
            return Platform.PlatformMgr.singleton.curSDK != null && Platform.PlatformMgr.singleton.curSDK.loginData != null;
        }

        [Fact]
        public void NewerResourceVersionIsDownloadedSavedAndLoadedAfterTheRelogin()
        {
            using (StandInServer server = new StandInServer("res_version=2"))
            using (ClientRun client = new ClientRun(server.LoginUrl))
            {
                // Kept so the wait below can tell the one that booted from a new GameMain, which
                // the relogin after the download makes.
                GameMain first = GameMain.singleton;
                // The version's bundle is bigger than the value table's total_size, so the size is asked first.
                Assert.True(client.RunUntil(() => Box(4) != null, 15));
                client.Type("MessageBox(Clone) OnOKClick");
                Assert.True(client.RunUntil(() => GameMain.singleton != null && GameMain.singleton != first, 15));
                // The relogin's new GameConfig reads the packaged LoginUrl again.
                GameConfig.singleton.config.LoginUrl = server.LoginUrl;
                Assert.Equal("2", GameMain.singleton.personalData.mVersion);
                // The saved bundle lies under folders for big version, platform and resource
                // version. The last test plants the same layout as 0/Android/2 for big version 0.
                Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "1/Android/2/ui.unity3d")));

                // The login screen and UI/PreLoad now come from the downloaded bundle; the same version is not fetched again.
                Assert.True(client.RunUntil(() => UIMgr.singleton.Find("LoginUI") != null && HasLoginData(), 15));
                foreach (string path in new[] { "UI/LoginUI", "UI/PreLoad" })
                {
                    BaseLoadInfo loaded = _ResourceMgr.singleton.FindLoadInfo(path);
                    // An AssetBundleLoadInfo shows the asset came from the downloaded bundle, not
                    // from the packaged resources.
                    Assert.IsType<AssetBundleLoadInfo>(loaded);
                    Assert.NotNull(loaded.GetResObject());
                }
                client.LogIn("下载者");
            }
        }

        [Fact]
        public void NewerProgramShowsTheUpdateBoxInsteadOfLoggingIn()
        {
            using (StandInServer server = new StandInServer("exe_version=9.9.9"))
            using (ClientRun client = new ClientRun(server.LoginUrl))
            {
                Assert.True(client.RunUntil(() => Box(3) != null, 15));
                client.Type("MessageBox(Clone) OnOKClick");
                // Box 3 closes on OK, but entering the game brings it back and RegisterUI never
                // opens, so the newer program blocks each login attempt.
                Assert.True(client.RunUntil(() => Box(3) == null));
                client.Type("LoginUI(Clone) OnEnterGameClick");
                Assert.True(client.RunUntil(() => Box(3) != null));
                Assert.Null(UIMgr.singleton.Find("RegisterUI"));
            }
        }

        [Fact]
        public void BundleMissingOnTheServerShowsTheTimeoutBox()
        {
            // The resource folder holds only bundles.txt and UI/PreLoad.prefab, so the server
            // offers version 2 but has no ui.unity3d to serve.
            string res = Path.Combine(Path.GetTempPath(), "res-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(res, "UI"));
            foreach (string file in new[] { "bundles.txt", "UI/PreLoad.prefab" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "resversion", file), Path.Combine(res, file));
            using (StandInServer server = new StandInServer("res_version=2", "res_dir=" + res))
            using (ClientRun client = new ClientRun(server.LoginUrl))
            {
                Assert.True(client.RunUntil(HasLoginData, 15));
                // Set only after the login answer, when the tables have been read. The download
                // then gives up after 2 seconds, so box 5 fits in the 10-second wait.
                TableMgr.singleton.values.downloadTimeOut = 2;
                Assert.True(client.RunUntil(() => Box(5) != null, 10));
                // Nothing was saved, so the resource version stays empty.
                Assert.Equal(string.Empty, GameMain.singleton.personalData.mVersion);
            }
        }

        [Fact]
        public void ChangedBigVersionDeletesTheOldDownloads()
        {
            string dataPath = ClientRun.NewDataPath();
            // An earlier download plus a PersonalData.txt recording big version 0 and resource
            // version 2, as an older install would leave them.
            string old = Path.Combine(dataPath, "0/Android/2");
            Directory.CreateDirectory(old);
            File.WriteAllText(Path.Combine(old, "ui.unity3d"), "AssetBundle\n");
            using (FileStream fs = File.Create(Path.Combine(dataPath, "PersonalData.txt")))
                new XmlSerializer(typeof(PersonalInfo)).Serialize(fs, new PersonalInfo { BigVersionName = "0", mVersion = "2" });
            using (ClientRun client = new ClientRun(null, dataPath))
            {
                GameMain first = GameMain.singleton;
                Assert.True(client.RunUntil(() => GameMain.singleton != null && GameMain.singleton != first));
                // The boot logs in again once, deletes the whole 0/Android tree and records big
                // version 1.
                Assert.False(Directory.Exists(Path.Combine(dataPath, "0/Android")));
                Assert.Equal("1", GameMain.singleton.personalData.BigVersionName);
            }
        }
    }
}
