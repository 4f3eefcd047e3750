/*
 * Drives the login screen from the first view to connecting to the game server, and handles the
 * update check that can come first. LoginGoNoGame is the entry point, reached by the enter button
 * or a "LoginGoonGame" event. It checks the login data, may hand off to CheckDoowload, and then
 * starts a LoginCommand and connects. Three fields are shared across frames: downloadMgr is the
 * active resource download, command is the pending login or creation wait, and timeoutMessageBox
 * is the stall prompt. Update and UpdateView poll them every frame, and OnEvent and the
 * message-box callbacks clear them. When a download ends, the game relogs in instead of entering
 * directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using Game.Platform;
using Game.Commands;

namespace Game.UI
{
	public class LoginUI : View
	{
	    [SerializeField]
	    private Text txtVersion;

	    [SerializeField]
	    private Slider downSlider;
	    [SerializeField]
	    private GameObject loginObj;

	    [SerializeField]
	    private GameObject downObj;

	    [SerializeField]
	    private Text sliderText;

	    [SerializeField]
	    private GameObject permisTip;

	    private LoadHandel loadHandle;

	    /// <summary>
	    /// Skips the update check in LoginGoNoGame while true; changing account resets it to false.
	    /// </summary>
	    [NonSerialized]
	    public bool clickDown = false;

	    /// <summary>
	    /// 下载管理
	    /// </summary>
	    DownloadMgr downloadMgr;
	    /// <summary>
	    /// The open download stall prompt, kept so that only one is shown and it can be closed once
	    /// progress resumes.
	    /// </summary>
	    MessgeBoxRequest timeoutMessageBox;

		protected override void CreateImp(System.Object val)
		{
			UIMgr.singleton.Open("GlobalMask");
            txtVersion.text = ClientString.singleton.GetClientString(30005, Application.version);
	        if (PlatformMgr.singleton != null && PlatformMgr.singleton.curSDK != null && PlatformMgr.singleton.curSDK.platform != null)
	        {
	            Dictionary<string, object> sendData = new Dictionary<string, object>();
                sendData.Add("platformid", PlatformMgr.singleton.curSDK.platform.id);
                if (PlatformMgr.singleton.curSDK != null && PlatformMgr.singleton.curSDK.loginData != null)
                {
                    sendData.Add("account", PlatformMgr.singleton.curSDK.loginData.account);
                }
                sendData.Add("cusdevices", GameMain.singleton.GetDevice().cusdevices);
                sendData.Add("devices", GameMain.singleton.GetDevice().devices);

                UnityLogMgr.singleton.WriteLog("OpenLoginUI", sendData);
	        }
	        // The key is only written once, so the permission tip shows on the first launch and
	        // never again while PlayerPrefs keeps the key.
	        string key = "haspermis";
	        if (!PlayerPrefs.HasKey(key))
	        {
	            PlayerPrefs.SetInt(key, 1);
	            permisTip.SetActive(true);
	        }

            txtVersion.text = ClientString.singleton.GetClientString(30005, Application.version);
		}

	    /// <summary>
	    /// The value returned is only the video check's result; the camera check's return value is
	    /// discarded.
	    /// </summary>
	    bool CheckPermisson()
	    {
	        PermissionTool.CheckCamera();
	        return PermissionTool.CheckVido(true);
	    }


	    /// <summary>
	    /// Each guard either reruns a login step and returns, or falls through, so a connection is
	    /// only opened once login data, the download check, the account, the check string and a
	    /// valid ip and port are all in place.
	    /// </summary>
	    void LoginGoNoGame()
	    {
            if (GameMain.singleton.loginData == null)
            {
                MyLog.LogError("OnEnterGameClick GameMain.singleton.loginData == null");
                GameMain.singleton.ReLogin();
                return;
            }
            // The download check runs only when the server sent an installer or resource URL; a
            // false result means a prompt or a download has taken over.
            if (!clickDown && GameMain.singleton.loginData.downloadData != null)
            {
                if (!string.IsNullOrEmpty(GameMain.singleton.loginData.downloadData.exeUrl)
                    || !string.IsNullOrEmpty(GameMain.singleton.loginData.downloadData.resUrl))
                {
                    MyLog.Log("OnEnterGameClick CheckDoowload");
                    if (!CheckDoowload(GameMain.singleton.loginData.downloadData))
                    {
                        return;
                    }
                }
            }
            if (!PlatformMgr.singleton.curSDK.HasAccount())
            {
                MyLog.LogError("OnEnterGameClick account==''");
                GameMain.singleton.ReLogin();
                return;
            }
            if (string.IsNullOrEmpty(PlatformMgr.singleton.curSDK.loginData.check))
            {
                MyLog.LogError("OnEnterGameClick check==''");
                PlatformMgr.singleton.curSDK.SdkLogin();
                return;
            }
            string ip = GameMain.singleton.loginData.public_ip;
            int port = GameMain.singleton.loginData.port;
            MyLog.Log("server ip={0}", ip, port);
            if (string.IsNullOrEmpty(ip) || port <= 0)
            {
                MyLog.LogError("OnEnterGameClick serverip==''");
                PlatformMgr.singleton.curSDK.SdkLogin();
                return;
            }
            // Any existing connection is closed before a new one is opened.
            ClientNetMgr.singleton.Close();
            // Only one login attempt may wait at a time; command is cleared when it ends
            // (UpdateView) or when a non-login event arrives (OnEvent).
            if (command != null)
            {
                MyLog.LogError("click login command!=null");
                return;
            }
            // The command is registered before Connect, so its loading screen and timeout already
            // cover the connection attempt.
            command = GameMain.singleton.commands.AddCommand(new LoginCommand());
            ClientNetMgr.singleton.Connect(ip, port);
	    }
	    public void OnEnterGameClick()
	    {
            // Two events with the same platform and account payload are logged, one for the click
            // and one for the permission step, before the login flow starts.
            Dictionary<string, object> sendData = new Dictionary<string, object>();
            sendData.Add("platformid", PlatformMgr.singleton.curSDK.platform.id);
            if (PlatformMgr.singleton.curSDK != null && PlatformMgr.singleton.curSDK.loginData != null)
            {
                sendData.Add("account", PlatformMgr.singleton.curSDK.loginData.account);
            }

            UnityLogMgr.singleton.WriteLog("ClickEnterGame", sendData);
            Dictionary<string, object> sendData1 = new Dictionary<string, object>();
            sendData1.Add("platformid", PlatformMgr.singleton.curSDK.platform.id);
            if (PlatformMgr.singleton.curSDK != null && PlatformMgr.singleton.curSDK.loginData != null)
            {
                sendData1.Add("account", PlatformMgr.singleton.curSDK.loginData.account);
            }
            UnityLogMgr.singleton.WriteLog("EnterGameHasPermisson", sendData1);

            LoginGoNoGame();
	    }
        /// <summary>
        /// Clears the stored account and token in both the SDK's login parameters and its login
        /// data, plus fast login. It then drops the game's login data and relogs in, so the next
        /// login cannot reuse the old account.
        /// </summary>
        public void OnChangeAccountClick()
        {
            clickDown = false;
            if (PlatformMgr.singleton != null && PlatformMgr.singleton.curSDK != null)
            {
                if (PlatformMgr.singleton.curSDK.loginParams != null)
                {
                    PlatformMgr.singleton.curSDK.loginParams["account"] = string.Empty;
                    PlatformMgr.singleton.curSDK.loginParams["token"] = string.Empty;
                }
                if (PlatformMgr.singleton.curSDK.loginData != null)
                {
                    PlatformMgr.singleton.curSDK.loginData.account = string.Empty;
                }
                PlatformMgr.singleton.curSDK.ClearFastLogin();
            }
            if (GameMain.singleton != null)
            {
                GameMain.singleton.loginData = null;
                GameMain.singleton.ReLogin();
            }
        }
	    public override void OnEvent(string sevent, object obj)
	    {
	        base.OnEvent(sevent, obj);
	        switch (sevent)
	        {
                case "RequestCreatePlayer":
                    {
                        // On the WeiChat platform a character is created from the SDK nickname and
                        // avatar; on any other platform the RegisterUI is opened, unless it is
                        // already open.
                        if (PlatformMgr.singleton.curSDK != null && PlatformMgr.singleton.curSDK.platform.id == (int)ePlatform.WeiChat)
                        {
                            CreateWeiChatPlayer();
                        }
                        else
                        {
                            if (UIMgr.singleton.Find("RegisterUI") == null)
                            {
                                UIMgr.singleton.Open("RegisterUI");
                            }
                        }
                    }
                    break;
                case "LoginGoonGame":
                    {
                        LoginGoNoGame();
                    }
                    break;
                // The payload must be an eCreatePlayerResult; a cast from anything else throws.
                // Any failure reopens the registration view so the user can try again.
                case "CreatePlayerResult":
                    {
                        eCreatePlayerResult result = (eCreatePlayerResult)obj;
                        if (result != eCreatePlayerResult.Success)
                        {
                            if (UIMgr.singleton.Find("RegisterUI") == null)
                            {
                                UIMgr.singleton.Open("RegisterUI");
                            }
                        }
                    }
                    break;
	        }
            // Any event other than "LoginGoonGame" ends the pending login wait, so its loading
            // screen closes when the server answers with character creation.
            if (command != null && sevent != "LoginGoonGame")
            {
                command.ToCancel();
                command = null;
            }

	    }

        /// <summary>
        /// Both the nickname and the avatar URL are required; if either is missing, the user falls
        /// back to the manual RegisterUI.
        /// </summary>
        void CreateWeiChatPlayer()
        {
            string name = PlatformMgr.singleton.curSDK.loginData.nickname;
            string icon = PlatformMgr.singleton.curSDK.loginData.headimgurl;
            MyLog.Log("CreateWeiChatPlayer name = {0} head = {1}", name, icon);
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(icon))
            {
                UIMgr.singleton.Open("RegisterUI");
                MyLog.Log("CreateWeiChatPlayer RequestHttp return name or head = null");
                return;
            }
            StartCoroutine(LoadHeadIcon(icon));
        }

        /// <summary>
        /// Downloads the avatar and stores its bytes through Resource360StoreHelper with no target
        /// image. On success it sends CreatePlayer with the stored path, icon id 0 and the flag
        /// true. A failed store opens message box 22, and a failed download does nothing further.
        /// </summary>
        public IEnumerator LoadHeadIcon(string url)
        {
            WWW www = new WWW(url);
            yield return www;
            if (string.IsNullOrEmpty(www.error) && www.bytes != null)
            {
                Resource360StoreHelper.SetDate(null, www.bytes, (bool ret, string path) =>
                {
                    if (ret)
                    {
                        string name = PlatformMgr.singleton.curSDK.loginData.nickname;
                        ClientNetMgr.singleton.Send("CreatePlayer", name, path, 0, true);
                        MyLog.Log("CreateWeiChatPlayer name = {0} icon = {1}", name, path);
                    }
                    else
                    {
                        MessageBoxMgr.singleton.Open(new MessgeBoxRequest(22));
                    }
                });
            }
            // The WWW object is disposed whether or not the download succeeded.
            www.Dispose();
        }

        /// <summary>
        /// Returns true when login may go on now, and false when a prompt or a download has taken
        /// over. Examples: null data gives true, a non-empty exeUrl gives false, a matching
        /// resVersion gives true, and a new resVersion with a resUrl gives false. A second call
        /// while downloadMgr is set returns false without doing anything.
        /// </summary>
        public bool CheckDoowload(DownLoadData data)
        {
            if (data == null)
            {
                MyLog.LogError("CheckDoowload data==null");
                return true;
            }
            if (downloadMgr != null)
            {
                MyLog.LogError("CheckDoowload downloadMgr!=null");
                return false;
            }
            // A new installer URL takes priority over resources. OK opens the URL in the browser,
            // and Cancel clears the download state and closes any loading handle; in both cases
            // the login is halted.
            if (!string.IsNullOrEmpty(data.exeUrl))
            {
                MessgeBoxRequest req = new MessgeBoxRequest(3, true);
                req.ReplaceParams(data.exeVersion);
                MessageBoxMgr.singleton.Open(req);
                req.MessageBoxEvent += delegate(MessgeBoxRequest.eEvent _Event) {
                    if (_Event == MessgeBoxRequest.eEvent.eEventOK)
                    {
                        Application.OpenURL(data.exeUrl);
                        MyLog.LogError("CheckDoowload click ok");
                    }
                    else
                    {
                        MyLog.LogError("CheckDoowload  click cancel");
                        downloadMgr = null;
                        if (loadHandle != null)
                        {
                            loadHandle.Close();
                        }
                    }
                };

                MyLog.LogError("CheckDoowload down");
                return false;
            }
            MyLog.Log("服务器版本: " + data.resVersion + " ;本地资源版本: " + GameMain.singleton.personalData.mVersion);
            // An empty server resource version means no patch; a non-empty local version is then
            // cleared and saved, and a relogin starts.
            if (string.IsNullOrEmpty(data.resVersion))
            {
                if (!string.IsNullOrEmpty(GameMain.singleton.personalData.mVersion))
                {
                    GameMain.singleton.personalData.mVersion = string.Empty;
                    GameMain.singleton.SavePersonalFile();
                    GameMain.singleton.ReLogin();
                }
                return true;
            }
            if (data.resVersion == GameMain.singleton.personalData.mVersion)
            {
                return true;
            }
            if (!string.IsNullOrEmpty(data.resUrl))
            {
                downloadMgr = new DownloadMgr();
                // Once downloading finishes, the game relogs in so that the new resources are
                // used, instead of entering the game directly.
                downloadMgr.OnEnd += delegate()
                {
                    GameMain.singleton.ReLogin();
                };
                downloadMgr.OnDownloadConfigEnd += delegate(string version, AssetBundleDatas allFileData, List<AssetBundleData> allBundles)
                {
                    // The size check is deferred through MainLogic.AddRun. The null check drops it
                    // if the download was cancelled in the meantime.
                    MainLogic.singleton.AddRun(delegate()
                    {
                        if (downloadMgr == null)
                        {
                            return;
                        }
                        Debug.Log(downloadMgr.TotolDownloadSize);
                        // Downloads larger than the table's total_size threshold need the user's
                        // confirmation, and Cancel abandons the download; smaller ones start
                        // without asking.
                        if (downloadMgr.TotolDownloadSize > TableMgr.singleton.values.total_size)
                        {
                            MessgeBoxRequest req = new MessgeBoxRequest(4, true);
                            req.ReplaceParams(version, MathHalp.toSpaceString(downloadMgr.TotolDownloadSize));
                            MessageBoxMgr.singleton.Open(req);
                            req.MessageBoxEvent += delegate(MessgeBoxRequest.eEvent _Event) {
                                if (_Event == MessgeBoxRequest.eEvent.eEventOK)
                                {
                                    DownloadResources(version, allFileData, allBundles);
                                }
                                else
                                {
                                    downloadMgr = null;
                                    if (loadHandle != null)
                                    {
                                        loadHandle.Close();
                                    }
                                }
                            };
                        }
                        else
                        {
                            DownloadResources(version, allFileData, allBundles);
                        }
                    });

                };
                downloadMgr.DownloadConfig(data.resUrl, GameConfig.singleton.config.BigVersionName, data.resVersion);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Starts the bundle download and a coroutine that waits for it. The coroutine's callback
        /// opens the loading handle that the cancel paths in CheckDoowload close.
        /// </summary>
        public void DownloadResources(string version, AssetBundleDatas allFileData, List<AssetBundleData> allBundles)
        {
            if (downloadMgr == null)
            {
                return;
            }
            // The progress bar starts empty when there is data to fetch, and full when the total
            // size is 0.
            if(downloadMgr.TotolDownloadSize!=0)
            {
                downSlider.value = 0;
            }
            else {
                downSlider.value = 1;
            }
            downloadMgr.StartDownloadBundles(version, allFileData, allBundles);
            StartCoroutine(downloadMgr.WaitDownload(version, allFileData, delegate() {
                loadHandle=LoadingUIMgr.singleton.Open();
            }));
        }
        
        /// <summary>
        /// Pumps the active download every frame and watches for stalls. When a task is running and
        /// LastUpdateTime is at least downloadTimeOut seconds old, one prompt is shown. Answering
        /// it resets LastUpdateTime, so the timer starts again. The prompt closes when progress
        /// resumes, no task is running, or downloadMgr is gone.
        /// </summary>
        public void Update()
        {
            if (downloadMgr != null)
            {
                downloadMgr.Update();
                if (downloadMgr.hasTaskWorking)
                {
                    TimeSpan ts = TimeMgr.singleton.Now - downloadMgr.LastUpdateTime;
                    if (ts.TotalSeconds >= TableMgr.singleton.values.downloadTimeOut)
                    {
                        if (timeoutMessageBox == null)
                        {
                            timeoutMessageBox = new MessgeBoxRequest(5, false);
                            MessageBoxMgr.singleton.Open(timeoutMessageBox);
                            timeoutMessageBox.MessageBoxEvent += delegate(MessgeBoxRequest.eEvent _Event)
                            {
                                if (downloadMgr != null)
                                {
                                    downloadMgr.LastUpdateTime = TimeMgr.singleton.Now;
                                    return;
                                }
                            };
                        }
                    }
                    else
                    {
                        CloseTimeoutMessageBox();
                    }
                }
                else
                {
                    CloseTimeoutMessageBox();
                }
            }
            else
            {
                CloseTimeoutMessageBox();
            }
        }

        void CloseTimeoutMessageBox()
        {
            if (timeoutMessageBox != null)
            {
                timeoutMessageBox.Close();
                timeoutMessageBox = null;
            }
        }

        void ShowDown(bool show)
        {
            loginObj.gameObject.SetActive(!show);
            downObj.gameObject.SetActive(show);
        }

        public void ClickMeKnow()
        {
            CheckPermisson();
            permisTip.SetActive(false);
        }

        /// <summary>
        /// Stops any running download when the view is destroyed, so that downloadMgr does not keep
        /// running after it.
        /// </summary>
        protected override void DestroyImp()
        {
            base.DestroyImp();
            if (downloadMgr != null)
            {
                downloadMgr.Stop();
                downloadMgr = null;
            }
        }

        /// <summary>
        /// Clears a finished command so that a later click can start a new login attempt.
        /// </summary>
        public override void UpdateView(FrameTimer ft)
        {
            base.UpdateView(ft);
            if (command != null && command.isEnd)
            {
                command = null;
            }
        }

        /// <summary>
        /// Waits for the server login to finish. It shows a loading screen while running, finishes
        /// as soon as Player.Me exists, and closes the screen however it ends. Its timeout comes
        /// from client_max_connec_timeout in the table.
        /// </summary>
        public class LoginCommand : BaseCommand
        {
            private LoadHandel hand = null;
            public LoginCommand()
                : base(Singleton<TableBaseMgr>.singleton.values.client_max_connec_timeout)
            {
            }

            protected override void OnStart()
            {
                hand = LoadingUIMgr.singleton.Open();
                base.OnStart();
            }

            void EventConnected(Game.NetObject.ClientNet net)
            {
            }

            protected override void OnUpdate(FrameTimer ft)
            {
                base.OnUpdate(ft);
                if (Player.Me != null)
                {
                    ToFinish();
                    return;
                }
            }

            protected override void OnEnd()
            {
                base.OnEnd();
                if (hand != null)
                {
                    hand.Close();
                    hand = null;
                }
            }
        }
        LoginCommand command = null;
	}
}
