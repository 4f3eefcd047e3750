/*
 * Connects the client to the game server, receives the server's calls on the client side, and
 * sends player requests through a sender created in the constructor. On connect it checks the
 * platform SDK's account, then sends device data followed by a Verify request. The server answers
 * with Login, ReLogin, VerifyCallBack or another callback, and these set Next to the player's
 * message sink so later incoming messages reach that player. Sends reset a start-time clock. While
 * the player's message queue holds messages, Update compares that clock with a configured timeout;
 * once the timeout passes it closes the link, sets the reconnect interval to zero and shows a
 * prompt whose answer restarts interval reconnecting. A loading screen stays open while messages
 * wait and no prompt is open.
 */
using System;
using System.Collections.Generic;
using Game.Battles.Scenes;
using Game.Data;
using Game.Messages;
using Game.NetObject;
using Game.Period;
using Game.Platform;
using Game.UI;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Acts both as the receiver for IClientNetObject calls and as the holder of the
    /// IPlayerNetObject sender, so server callbacks and outgoing requests share one connection and
    /// one reconnect state.
    /// </summary>
    public class ClientNetMgr : ClientNet, IClientNetObject, ISingleton
    {
        /// <summary>
        /// Set by the constructor, so the most recently built instance wins; ClearSingleton sets it
        /// back to null.
        /// </summary>
        private static ClientNetMgr s_singleton;
        public IMessageSender mSender;
        /// <summary>
        /// Value of TimeMgr's second counter when the timeout clock was last reset by SendR or a
        /// reconnect; Update measures the connect timeout from here.
        /// </summary>
        private int mStartConnectTime;
        /// <summary>
        /// Handle of the loading screen that Update opens while messages are pending; null means no
        /// loading screen is open.
        /// </summary>
        private LoadHandel loadHand;
        /// <summary>
        /// Timeout prompt; non-null means a prompt is open, which blocks a second prompt and keeps
        /// the loading screen closed.
        /// </summary>
        private MessgeBoxRequest msgBox;
        /// <summary>
        /// Interval given to SetReConnectInterval at construction and restored after the timeout
        /// prompt is answered.
        /// </summary>
        private int mConnectInterval = 2;
        /// <summary>
        /// Text of the last log that was sent; SendClientLog compares against it to drop immediate
        /// repeats.
        /// </summary>
        private string lastSendLog = string.Empty;

        /// <summary>
        /// Registers itself as the receiver before creating the sender, then applies the default
        /// reconnect interval.
        /// </summary>
        public ClientNetMgr()
            : base(MainLogic.singleton.pool_2K, "client net")
        {
            s_singleton = this;
            AddReciver(typeof(IClientNetObject), this);
            mSender = CreateSender(typeof(IPlayerNetObject));
            SetReConnectInterval(mConnectInterval);
        }

        public static ClientNetMgr singleton
        {
            get { return s_singleton; }
        }

        /// <summary>
        /// Resets the timeout clock before sending and returns the async call handle so the caller
        /// can wait for a reply.
        /// </summary>
        public IAsyncCall SendR(string funName, params object[] args)
        {
            UpdateSendMessage();
            return mSender.Send(funName, args);
        }

        /// <summary>
        /// Sends only while connected and only when the text differs from the previous log sent;
        /// the logs A, A, B, A post three times. Returns whether anything was posted.
        /// </summary>
        public bool SendClientLog(LogLevel logLevel, string log)
        {
            if (IsConnected && lastSendLog != log)
            {
                mSender.PostSend("ClientLog", logLevel, log);
                lastSendLog = log;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike SendR, this does not reset mStartConnectTime, so the timeout keeps counting from
        /// the last SendR or reconnect.
        /// </summary>
        public void Send(string funName, params object[] args)
        {
            UpdateReConnect();
            mSender.PostSend(funName, args);
        }

        /// <summary>
        /// Clears the static reference before closing, so nothing reaches this instance through
        /// singleton during shutdown.
        /// </summary>
        public void ClearSingleton()
        {
            s_singleton = null;
            Close();
        }

        public void NotifyVersion(string exeVersion, string resVersion)
        {
        }

        /// <summary>
        /// Tells the UI that the server wants a new role, and writes an analytics entry with the
        /// platform id and, when login data exists, the account.
        /// </summary>
        public void RequestCreatePlayer()
        {
            MyLog.Log("RequestCreatePlayer");
            Singleton<UIMgr>.singleton.BoradCast("RequestCreatePlayer", null);
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("platformid", Singleton<PlatformMgr>.singleton.curSDK.platform.id);
            if (Singleton<PlatformMgr>.singleton.curSDK != null && Singleton<PlatformMgr>.singleton.curSDK.loginData != null)
            {
                dictionary.Add("account", Singleton<PlatformMgr>.singleton.curSDK.loginData.account);
            }
            Singleton<UnityLogMgr>.singleton.WriteLog("RequestCreatePlayer", dictionary);
        }

        /// <summary>
        /// Sends the Unity device identifier, the game's equipment id, and the model and device
        /// type in one ClientReturnDevice call.
        /// </summary>
        public void GetDeviceDetail()
        {
            DevicesData devicesData = new DevicesData();
            devicesData.devices = SystemInfo.deviceUniqueIdentifier;
            devicesData.cusdevices = GameMain.singleton.GetEquipmentId();
            DevicesDetailData detailData = new DevicesDetailData
            {
                model = SystemInfo.deviceModel,
                type = SystemInfo.deviceType.ToString()
            };
            Send("ClientReturnDevice", devicesData, detailData);
        }

        /// <summary>
        /// A result of 0 counts as success and fires the role-creation SDK events and the register
        /// call; every result, success or not, is broadcast to the UI as the enum and logged.
        /// </summary>
        public void CreatePlayerResult(int iresult, Guid guid)
        {
            eCreatePlayerResult createResult = (eCreatePlayerResult)iresult;
            if (iresult == 0)
            {
                Singleton<PlatformMgr>.singleton.curSDK.OnEvent("sceneName", "createRole");
                Singleton<PlatformMgr>.singleton.curSDK.OnEvent("roleid", guid.ToString());
                Singleton<PlatformMgr>.singleton.curSDK.OnEvent("getuserinfo", string.Empty);
                Singleton<PlatformMgr>.singleton.curSDK.OnEvent("sceneName", "levelUp");
                Singleton<PlatformMgr>.singleton.curSDK.OnEvent("getuserinfo", string.Empty);
                Singleton<PlatformMgr>.singleton.SendRYRegister(Singleton<PlatformMgr>.singleton.curSDK.loginData.account);
            }
            Singleton<UIMgr>.singleton.BoradCast("CreatePlayerResult", createResult);
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("platformid", Singleton<PlatformMgr>.singleton.curSDK.platform.id);
            if (Singleton<PlatformMgr>.singleton.curSDK != null && Singleton<PlatformMgr>.singleton.curSDK.loginData != null)
            {
                dictionary.Add("account", Singleton<PlatformMgr>.singleton.curSDK.loginData.account);
            }
            dictionary.Add("name", name);
            dictionary.Add("result", (int)createResult);
            Singleton<UnityLogMgr>.singleton.WriteLog("CreatePlayerResult", dictionary);
        }

        /// <summary>
        /// Replaces any existing player with one built from data and points Next at its sink.
        /// Player.Create must run before the SDK events, because they read Player.Me.
        /// </summary>
        public void Login(PlayerAsyncData data)
        {
            if (Player.Me != null)
            {
                Player.ClearMe();
            }
            MyLog.Log("Login {0}", data.baseInfo.guid);
            Next = Player.Create(data).messageSink;
            if (Singleton<ResTimerMgr>.singleton != null)
            {
                Singleton<ResTimerMgr>.singleton.LoadServerOpenTimer(data.ServerOpenTime);
            }
            Singleton<PlatformMgr>.singleton.curSDK.OnEvent("sceneName", "enterServer");
            Singleton<PlatformMgr>.singleton.curSDK.OnEvent("roleid", Player.Me.data.baseInfo.guid.ToString());
            Singleton<PlatformMgr>.singleton.curSDK.OnEvent("getuserinfo", string.Empty);
            Singleton<SceneMgr>.singleton.CreateHomland(true);
            string autoChangeModelKey = "LoginAutoChangeModel";
            // PlayerPrefs keeps the key across sessions, so the model switch runs only on the
            // first login that finds the key missing: model 1 when the camera check passes,
            // otherwise 2.
            if (!PlayerPrefs.HasKey(autoChangeModelKey))
            {
                PlayerPrefs.SetInt(autoChangeModelKey, 1);
                Player.Me.ChangeModel((!PermissionTool.CheckCamera()) ? 2 : 1);
            }
            // Broadcasting VerifyError.None tells the UI that verification finished without an
            // error.
            Singleton<UIMgr>.singleton.BoradCast("VerifyCallBackUI", VerifyError.None);
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("account", data.baseInfo.account);
            dictionary.Add("guid", data.baseInfo.guid.ToString());
            dictionary.Add("deviceInfo", GameMain.singleton.GetDevice().devices);
            dictionary.Add("deviceType", SystemInfo.deviceType);
            dictionary.Add("level", data.baseInfo.level);
            dictionary.Add("platformid", Singleton<PlatformMgr>.singleton.curSDK.platform.id);
            Singleton<UnityLogMgr>.singleton.WriteLog("login", dictionary);
            Singleton<LocalOrderMgr>.singleton.HandleLocalOrder();
            LocalRoom.ClearRoomNum();
            GameMain.singleton.SaveLastLoginPlat();
            // An empty address or "0" counts as unset and starts the IP-based city lookup.
            if (string.IsNullOrEmpty(Player.Me.baseInfo.m_sAddress) || Player.Me.baseInfo.m_sAddress == "0")
            {
                CheckLocalAddress();
            }
            if (Singleton<PlatformMgr>.singleton.GetReyun != null)
            {
                Singleton<PlatformMgr>.singleton.GetReyun.LoginCallBack();
            }
        }

        /// <summary>
        /// Reattaches the existing player's sink, then asks its queue to resend from serialNumber.
        /// If ReSendAll returns false, the session cannot be resumed and the client falls back to a
        /// full login.
        /// </summary>
        public void ReLogin(uint serialNumber)
        {
            MyLog.Log("ReLogin");
            Next = Player.Me.messageSink;
            if (Player.Me.msgQueue.ReSendAll(serialNumber))
            {
                MyLog.Log("ReLogin1");
            }
            else
            {
                ToLogin();
            }
        }

        public void SysTime(DateTime sysTime)
        {
            TimeMgr.singleton.SetTime(sysTime);
        }

        public void ReLoginEnd()
        {
            MyLog.Log("ReLoginEnd");
        }

        public void ExitGame()
        {
            Application.Quit();
        }

        public void ToLogin()
        {
            Debug.Log("ToLogin");
            GameMain.singleton.ReLogin();
        }

        /// <summary>
        /// Closes the connection and sets the reconnect interval to zero.
        /// </summary>
        public void ServerBusy()
        {
            Close();
            SetReConnectInterval(0);
        }

        public void DisableLogin(int time)
        {
        }

        public void ReturnNeedLevel()
        {
            MyLog.Log("ReturnNeedLevel");
            Singleton<UIMgr>.singleton.BoradCast("LoginReturnNeedLevel", null);
        }

        public void ReturnPrison()
        {
            MyLog.Log("ReturnPrison");
            Singleton<UIMgr>.singleton.BoradCast("LoginReturnPrison", null);
        }

        /// <summary>
        /// Maps each error to a message box id, where 0 means no prompt (Enable and None). Unknown
        /// errors use 15 and log an error. For Disable, id becomes 14: the reconnect interval is
        /// set to zero, box 14 is shown, and any event from it starts GameMain.ReLogin.
        /// </summary>
        public void VerifyCallBack(VerifyError error)
        {
            MyLog.LogWarning("VerifyCallBack error={0}", error);
            int id = 0;
            switch (error)
            {
                case VerifyError.AccountIsOnline:
                    id = 13;
                    break;
                case VerifyError.Disable:
                    id = 14;
                    break;
                case VerifyError.EnableHigher:
                    id = 15;
                    break;
                case VerifyError.EnableLower:
                    id = 16;
                    break;
                case VerifyError.Enable:
                    break;
                case VerifyError.Succeed:
                    id = 18;
                    break;
                case VerifyError.ErrVer:
                    id = 19;
                    break;
                case VerifyError.AccountReg:
                    id = 20;
                    break;
                case VerifyError.None:
                    break;
                default:
                    id = 15;
                    MyLog.LogError("VerifyCallBack not find error={0}", error);
                    break;
            }
            if (id != 0)
            {
                singleton.SetReConnectInterval(0);
                MessgeBoxRequest msgRequest = Singleton<MessageBoxMgr>.singleton.ShowSimpleMsgbox(id, false);
                if (msgRequest != null)
                {
                    msgRequest.MessageBoxEvent += delegate
                    {
                        GameMain.singleton.ReLogin();
                    };
                }
            }
        }

        public void UpdateSendMessage()
        {
            mStartConnectTime = TimeMgr.singleton.second;
            UpdateReConnect();
        }

        public void StartIntervalReconnect()
        {
            mStartConnectTime = TimeMgr.singleton.second;
            UpdateReConnect();
            SetReConnectInterval(mConnectInterval);
        }

        /// <summary>
        /// Base update runs first. With mStartConnectTime = 100 and a timeout of 30, the prompt
        /// opens on the first update where t.second reaches 130 while the queue still holds
        /// messages and no prompt is open.
        /// </summary>
        public override void Update(TimeInfo t)
        {
            base.Update(t);
            if (Player.Me != null && Player.Me.msgQueue.hasMessage)
            {
                if (t.second >= mStartConnectTime + Singleton<TableBaseMgr>.singleton.values.client_max_connec_timeout && msgBox == null)
                {
                    Close();
                    SetReConnectInterval(0);
                    msgBox = new MessgeBoxRequest(8, false);
                    // Any event on the prompt clears msgBox, so the next timeout can open a new
                    // prompt, and restarts reconnecting with a fresh clock.
                    msgBox.MessageBoxEvent += delegate(MessgeBoxRequest.eEvent _event)
                    {
                        msgBox = null;
                        StartIntervalReconnect();
                        mStartConnectTime = TimeMgr.singleton.second;
                    };
                    Singleton<MessageBoxMgr>.singleton.Open(msgBox);
                }
                // The loading screen and the timeout prompt never show together; while the prompt
                // is open, any loading screen is closed.
                if (msgBox == null)
                {
                    if (loadHand == null)
                    {
                        loadHand = Singleton<LoadingUIMgr>.singleton.Open();
                    }
                }
                else if (loadHand != null)
                {
                    loadHand.Close();
                    loadHand = null;
                }
            }
            else if (loadHand != null)
            {
                // The queue is empty or there is no player, so nothing is waiting and the loading
                // screen is closed.
                loadHand.Close();
                loadHand = null;
            }
        }

        /// <summary>
        /// Reads the account string stored in PlayerPrefs under "account".
        /// </summary>
        public static string GetRegAccount()
        {
            return PlayerPrefs.GetString("account");
        }

        /// <summary>
        /// Clears Next so no incoming message reaches a player's sink until Login or ReLogin sets
        /// it again.
        /// </summary>
        protected override void OnClose()
        {
            base.OnClose();
            Next = null;
        }

        /// <summary>
        /// Returns without verifying when the SDK has no account or no loginParams. freshLogin is true
        /// when no player exists yet, which marks a fresh login.
        /// </summary>
        protected override void OnConnected()
        {
            base.OnConnected();
            IPlatformSDK curSDK = Singleton<PlatformMgr>.singleton.curSDK;
            if (!curSDK.HasAccount())
            {
                MyLog.Log("not find pl info ,call ChangeAccount");
                return;
            }
            if (curSDK.loginParams == null)
            {
                return;
            }
            bool freshLogin = Player.Me == null;
            Dictionary<string, string> verifyParams = new Dictionary<string, string>();
            verifyParams["platID"] = curSDK.platform.id.ToString();
            verifyParams["account"] = curSDK.loginData.account;
            verifyParams["login_check"] = curSDK.loginData.check;
            verifyParams["sys_type"] = curSDK.loginData.check;
            ConfigHelper config = new ConfigHelper(verifyParams);
            // Device data is sent before Verify on every connect.
            Send("SendDevices", GameMain.singleton.GetDevice());
            Dictionary<string, object> logParams = new Dictionary<string, object>();
            logParams.Add("platformid", curSDK.platform.id);
            if (curSDK != null && curSDK.loginData != null)
            {
                logParams.Add("account", curSDK.loginData.account);
            }
            Singleton<UnityLogMgr>.singleton.WriteLog("Verify", logParams);
            // An existing player passes its next expected receive id so the server can resume from
            // there; without a player, 0 is sent.
            if (Player.Me != null)
            {
                verifyParams["guid"] = Player.Me.guid.ToString();
                Send("Verify", freshLogin, Player.Me.msgQueue.nextReciveID, verifyParams);
            }
            else
            {
                Send("Verify", freshLogin, 0u, verifyParams);
            }
        }

        /// <summary>
        /// Builds the lookup URL from the configured base URL plus the device IP and requests it
        /// once. The reply's city is compared for an exact match against the Address table, and the
        /// id of the first match is sent; no match sends nothing. The try covers building the URL
        /// and starting the request.
        /// </summary>
        public void CheckLocalAddress()
        {
            try
            {
                string ip = Singleton<PlatformMgr>.singleton.GetIP();
                string url = Singleton<TableBaseMgr>.singleton.values.strCheckAddressUrl + ip;
                HttpTool.RequestGetHttpOnce<SinaData>(url, delegate(SinaData data)
                {
                    if (data == null)
                    {
                        MyLog.Log("ClientNetObject CheckLocalAddress http request return data = null");
                    }
                    else
                    {
                        string addressId = null;
                        foreach (Address_TableItem addressItem in TableMgr.singleton._Address_Table.getEnumeratorT())
                        {
                            if (addressItem.address == data.city)
                            {
                                addressId = addressItem.id.ToString();
                                break;
                            }
                        }
                        if (addressId != null)
                        {
                            Player.Me.SendR("SetCustomizationAddress", addressId);
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
        }
    }
}
