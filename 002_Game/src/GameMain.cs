/*
 * Boots the game client and runs its login flow from one persistent component. Awake registers the
 * service singletons, sets up logging and personal data, loads the login-time tables, and starts
 * the GameConfig coroutine. When that coroutine finishes, InitEnd loads the remaining tables and
 * any downloaded resource bundles, applies the sound preference, and opens the SDK selection UI.
 * After the player picks an SDK, its login callback builds a request to the login server, and the
 * reply may trigger auto-login. Update then drives the timers, networking, tasks and UI every
 * frame, and ReLogin or quit tears it all down through Clear.
 */
using Game;
using Game.Data;
using System.Xml.Serialization;
using Game.Tables;
using Game.UI;
using Game.Commands;
using Game.Battles.Objects;
using Game.Battles.Scenes;
using System.IO;
using System;
using Game.Messages;
using Game.Platform;
using System.Collections;
using System.Text;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
/// <summary>
/// Only one instance is expected: Awake overwrites s_singleton, and much of the code reaches shared
/// state through the static singleton properties.
/// </summary>
public class GameMain : MonoBehaviour, ISingleton
{
    public static GameMain s_singleton;
    /// <summary>
    /// Created in Awake with the arguments (null, 1, 4), started at the end of Awake, pumped in
    /// Update, and stopped in OnApplicationQuit.
    /// </summary>
    [NonSerialized]
    public TaskMgr taskMgr;

    AudioSource audio_source;
    /// <summary>
    /// soundOpen and audioOpen are always flipped together, and both are restored from the single
    /// audio preference key in InitEnd.
    /// </summary>
    public bool soundOpen = true;
    public bool audioOpen = true;
    public bool pushOpen = true;

    /// <summary>
    /// Read from or recreated as PersonalData.txt under persistentDataPath by LoadPersonalFile; it
    /// carries the downloaded resource version and the last big version name.
    /// </summary>
    public PersonalInfo personalData;
    public string strDefaultAddress = string.Empty;
    [NonSerialized]
    public Invoker invoker = new Invoker();
    [NonSerialized]
    public float soundVolume = 1f;
    /// <summary>
    /// Four AsyncLoader components are added in Awake so that coroutines can be started on them
    /// through AddCoroutine.
    /// </summary>
    AsyncLoader[] asyncLoaders = new AsyncLoader[4];
    public bool isRun = true;
    public CommandSet commands = new CommandSet(null);
    int asyncLoaderIndex;
    public void ClearSingleton() { s_singleton = null; }
    public static GameMain singleton { get { return s_singleton; } }
    const string EQUIPMENT_ID = "customEquipmentId";

    /// <summary>
    /// Lazily adds a dedicated AudioSource to this GameObject on first access, so UI sounds and
    /// background music never share a source.
    /// </summary>
    public AudioSource uiAudioSource
    {
        get
        {
            if (mUIAudioSource == null)
                mUIAudioSource = this.gameObject.AddComponent<AudioSource>();
            return mUIAudioSource;
        }
    }
    public AudioSource backgroundAudioSource
    {
        get
        {
            if (mBackgroundAudioSource == null)
                mBackgroundAudioSource = this.gameObject.AddComponent<AudioSource>();
            return mBackgroundAudioSource;
        }
    }
    public delegate void ChangeVolumeFun(float old, float _new);
    event ChangeVolumeFun mOnChangeVolumeEvent;
    AudioSource mUIAudioSource;
    AudioSource mBackgroundAudioSource;

    const string AUDIO__ON_OFF = "audioonoff";
    const string PUSH__ON_OFF = "pushonoff";

    const string LAST_LOGIN_PLATFORM = "LAST_LOGIN_PLATFORM";

    /// <summary>
    /// Order matters here: SingletonMgr must exist before any AddSingleton call, and
    /// LoadPersonalFile must run before _ResourceMgr is built, because that constructor takes
    /// personalData.BigVersionName.
    /// </summary>
    void Awake()
    {
        s_singleton = this;
        isRun = true;
        new SingletonMgr();
        InitLog();
        ShowSysInfo();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;//设置不休眠
        // Keeps this object alive across scene loads, so the services and per-frame pumps survive
        // the switch to and from the Login scene.
        DontDestroyOnLoad(this.gameObject);

        for (int i = 0; i < asyncLoaders.Length; ++i)
        {
            asyncLoaders[i] = this.gameObject.AddComponent<AsyncLoader>();
        }

        taskMgr = new TaskMgr(null, 1, 4);

        SingletonMgr.singleton.AddSingleton(new TimeMgr());
        SingletonMgr.singleton.AddSingleton(new GameConfig());
        SingletonMgr.singleton.AddSingleton(new FileSystemImp());
        SingletonMgr.singleton.AddSingleton(new ResourceMgr());
        SingletonMgr.singleton.AddSingleton(new SceneMgr());
        SingletonMgr.singleton.AddSingleton(new MainLogic(10000));
        SingletonMgr.singleton.AddSingleton(new TableMgr());
        SingletonMgr.singleton.AddSingleton(new NameCheckMgr());
        SingletonMgr.singleton.AddSingleton(new ChatCheckMgr());
        SingletonMgr.singleton.AddSingleton(new PlatformMgr());
        SingletonMgr.singleton.AddSingleton(new GameRemotingTypeMgr());
        SingletonMgr.singleton.AddSingleton(new DrabeViaTool());
        SingletonMgr.singleton.AddSingleton(new TipMgr());
        SingletonMgr.singleton.AddSingleton(new UnityLogMgr());
        // Registers the assembly that contains IPlayer with the remoting type manager before
        // ClientNetMgr is created.
        GameRemotingTypeMgr.singleton.RegAssembly(typeof(IPlayer).Assembly);
        SingletonMgr.singleton.AddSingleton(new ClientNetMgr());
        SingletonMgr.singleton.AddSingleton(new ClientString());
        SingletonMgr.singleton.AddSingleton(new AudioManager());
        SingletonMgr.singleton.AddSingleton(new BackgroundAudioManager());
        SingletonMgr.singleton.AddSingleton(new LocalOrderMgr());
        AndroidMgr.ChackOrCreate();

        PlatformMgr.singleton.InitReyun();
        LoadPersonalFile();
        SingletonMgr.singleton.AddSingleton(new _ResourceMgr(personalData.BigVersionName));
        SingletonMgr.singleton.AddSingleton(new UIMgr());
        SingletonMgr.singleton.AddSingleton(new LoadingUIMgr());
        SingletonMgr.singleton.AddSingleton(new MessageBoxMgr());
        SingletonMgr.singleton.AddSingleton(new AchievementMgr());

        // The invoker is pumped through TimeMgr's frame-update list rather than directly from
        // Update.
        TimeMgr.singleton.AddFrameUpdate((ft) => { invoker.TryUpdate(ft); });
        // Starts the timing that EnterGame ends and reports, so the measured span covers startup
        // through opening the SDK selection UI.
        funcCostData.Start();
        // Only the tables needed for login are loaded at this point; InitEnd later loads the full
        // client table set once GameConfig is ready.
        TableMgr.singleton.LoadTables(TableMgr.singleton.CollectClientLoginTables(new List<TableBaseMgr.TableLoader>()));
        TableMgr.singleton.InitUnInitTables(TableInitType.Client);
        // GameConfig.Init runs as a coroutine and calls InitEnd when it completes, so everything
        // in InitEnd waits on the config being loaded.
        StartCoroutine(GameConfig.singleton.Init(InitEnd));

        taskMgr.Start();
        audio_source = GetComponent<AudioSource>();


    }

    /// <summary>
    /// Starts the routine on the AsyncLoader chosen by asyncLoaderIndex; the routine's lifetime is
    /// tied to that component, not to this MonoBehaviour.
    /// </summary>
    public void AddCoroutine(IEnumerator routine)
    {
        asyncLoaders[asyncLoaderIndex].StartCoroutine(routine);
        if (asyncLoaderIndex >= asyncLoaders.Length) asyncLoaderIndex = 0;
    }

    /// <summary>
    /// Resets the guide start value, tears everything down, and reloads the Login scene; it also
    /// clears the saved platform, so the next login is never automatic.
    /// </summary>
    public void ReLogin()
    {
        CSingleton<GuideModel>.Instance.Start = 0;
        MyLog.Log("gamemain ReLogin");
        Clear();
        MyLog.Log("gamemain load login scene");
        SceneManager.LoadScene("Login");
        ClearLastLoginPlat();
    }

    /// <summary>
    /// Closes both the game and battle connections with a reconnect interval of 0, clears queued
    /// commands, released singletons and the current player, then destroys this GameObject; the
    /// garbage collection and unused-asset unload run before the final destroy.
    /// </summary>
    public void Clear()
    {
        if (null != ClientNetMgr.singleton) { ClientNetMgr.singleton.Close(); ClientNetMgr.singleton.SetReConnectInterval(0); }
        if (null != ClientBattleNet.singleton) { ClientBattleNet.singleton.Close(); ClientBattleNet.singleton.SetReConnectInterval(0); }
        commands.Clear();
        SingletonMgr.singleton.ClearAddReleases();
        Player.ClearMe();
        if (singleton != null) { GameObject.DestroyObject(singleton); singleton.ClearSingleton(); }
        if (SingletonMgr.singleton != null) { SingletonMgr.singleton.ClearSingleton(); }
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        GameMain.Destroy(this.gameObject);
    }

    /// <summary>
    /// Sends the exit events to the active SDK first, while it still exists; after that, Clear runs
    /// before the logger is stopped, so messages logged during teardown are still written to file.
    /// </summary>
    void OnApplicationQuit()
    {
        if (PlatformMgr.singleton.curSDK != null)
        {
            PlatformMgr.singleton.curSDK.OnEvent("sceneName", "exitServer");
            PlatformMgr.singleton.curSDK.OnEvent("getuserinfo", string.Empty);
        }
        isRun = false;
        //进程关闭先清理战斗，否则游戏timer会被结束
        if (null != UIMgr.singleton)
        {
            BattleMainUI main = UIMgr.singleton.FindView<BattleMainUI>();
            if (main)
                main.Close();
        }

        // NotifyStop is called before Stop(false), so the task manager is told to stop before it
        // is actually stopped.
        taskMgr.NotifyStop();
        taskMgr.Stop(false);
        MyLog.Log("exit");
        Clear();
        Logger.Stop();
        Logger.LogCreater = null;
    }



    /// <summary>
    /// The login callback is attached only inside PlatformMgr's completion delegate, because curSDK
    /// is set up by Init and cannot be subscribed to earlier.
    /// </summary>
    public void InitPlatform(int platform)
    {
        PlatformMgr.singleton.Init(platform, delegate
        {
            PlatformMgr.singleton.curSDK.onLoginCallback += CurSDK_onLoginCallback;
        });
    }

    /// <summary>
    /// Runs once, when GameConfig finishes loading. It asks the login server for the client IP
    /// without waiting for the reply, checks downloaded bundles, loads the remaining tables and
    /// applies the heartbeat settings. It then restores the audio preference and opens the SDK
    /// selection UI.
    /// </summary>
    public void InitEnd()
    {
        // Asynchronous: the reply may arrive after EnterGame has already run, and it stores the
        // second callback string as PlatformMgr.Netip before sending the pending Reyun init.
        HttpHelper.Instance().HttpGet(GameConfig.singleton.config.LoginUrl + "api/GetIP", (b, s1, s2) =>
        {
            MyLog.Log("本地IP：{0}", s1);
            PlatformMgr.singleton.Netip = s1;
            if (PlatformMgr.singleton.GetReyun != null)
            {
                PlatformMgr.singleton.GetReyun.CheckSendInit();
            }
        }, string.Empty);
        // May call ReLogin and return early when the big version has changed; the rest of InitEnd
        // is then left to the GameMain that the reloaded Login scene starts.
        this.LoadBundleFileList();
        if (s_singleton != this)
            return;
        TableMgr.singleton.LoadTables(TableMgr.singleton.CollectClientTables(new List<TableBaseMgr.TableLoader>()));
        TableMgr.singleton.InitUnInitTables(TableInitType.Client);
        NameCheckMgr.singleton.Init();
        ChatCheckMgr.singleton.Init();
        // The keep-alive timeout and cycle come from the values table, which is why they can only
        // be set after the client tables are loaded.
        ClientNetMgr.singleton.SetReciveActiveTimeOut(TableMgr.singleton.values.game_client_alive_timeout);
        ClientNetMgr.singleton.SetActiveCycleTime(TableMgr.singleton.values.game_client_alive_cycle_time);
        TimeMgr.singleton.AddFrameUpdate(SceneMgr.singleton.Update);
        // A missing key means a first run: the default of 1 (on) is written back, so every later
        // start reads a stored value.
        int ison = 1;
        if (PlayerPrefs.HasKey(AUDIO__ON_OFF))
        {
            ison = PlayerPrefs.GetInt(AUDIO__ON_OFF);
        }
        else
        {
            PlayerPrefs.SetInt(AUDIO__ON_OFF, 1);
        }
        singleton.audioOpen = ison == 1;
        singleton.soundOpen = ison == 1;
        BackgroundAudioManager.singleton.PlaySound(100);
        MyLog.Log("game init end");

        EnterGame();
    }

    /// <summary>
    /// Starts preloading UI/PreLoad asynchronously (with a null callback), opens the SDK selection
    /// window that leads to InitPlatform, and closes the startup timing.
    /// </summary>
    void EnterGame()
    {
        _ResourceMgr.singleton.ResourceLoadAsync("UI/PreLoad", null);
        UIMgr.singleton.Open("SelectSdk", null);
        funcCostData.End();
        funcCostData.ShowCostData();
    }

    FuncCostData funcCostData = new FuncCostData("load to login over", true);
    /// <summary>
    /// Only the first call installs the logging; later calls return immediately because LogCreater
    /// is already set, and OnApplicationQuit sets it back to null.
    /// </summary>
    public static void InitLog()
    {
        if (Logger.LogCreater != null)
            return;
        string persistentDataPath = Application.persistentDataPath;
        // For a log named MyLog, the file is persistentDataPath/log/MyLog.log; an existing file of
        // that name is moved to lastlog.log, replacing the previous one, so only one earlier run
        // is kept for all log names together.
        Logger.LogCreater = delegate (string name)
        {
            string path = persistentDataPath + "/log/";
            string pathName = path + name + ".log";
            try
            {
                FileInfo info = new FileInfo(pathName);
                if (info.Exists)
                {
                    string exits = string.Format("{0}lastlog.log", path);
                    File.Delete(exits);
                    info.MoveTo(exits);
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogFormat("create log:{0},msg:{1}", name, ex);
            }
            // A failed rename is only reported to the Unity console, and a fresh FileLog is still
            // returned, so logging continues either way.
            return new FileLog(pathName, false) { console = false, errorOutAssert = true };
        };
        // MyLog and SafeLog share one thread-safe file log, while their delegate fields forward to
        // the Unity console.
        MyLog._log = Logger.Get("MyLog").ToThreadSafe();
        MyLog.LogDebug = Debug.LogFormat;
        MyLog.Log = Debug.LogFormat;
        MyLog.LogError = Debug.LogErrorFormat;
        MyLog.LogWarning = Debug.LogWarningFormat;
        MyLog._log.flushLevel = eLogFlushLevel.eDebug;
        SafeLog._log = MyLog._log;
        SafeLog.LogDebug = Debug.LogFormat;
        SafeLog.Log = Debug.LogFormat;
        SafeLog.LogError = Debug.LogErrorFormat;
        SafeLog.LogWarning = Debug.LogWarningFormat;
        SafeLog._log.flushLevel = eLogFlushLevel.eDebug;
        // The threaded callback can fire from any thread and feeds every Unity log message into
        // the file log through _Log, which is why the file log is made thread-safe.
        Application.logMessageReceivedThreaded += _Log;
    }

    void FixedUpdate()
    {
        if (SceneMgr.singleton != null)
            SceneMgr.singleton.FixedUpdate();
    }

    /// <summary>
    /// Runs once per frame: MainLogic's thread logic first, then TimeMgr, which yields the frame
    /// timer that the commands and the UI use. After that come message boxes, tips, both network
    /// clients at the current time, and the task manager.
    /// </summary>
    void Update()
    {
        (MainLogic.singleton as ThreadLogic).UpdateRun();
        FrameTimer ft = TimeMgr.singleton.Update();
        MessageBoxMgr.singleton.Update();
        TipMgr.singleton.Update();
        commands.Update(ft);

        if (ClientNetMgr.singleton != null)
            ClientNetMgr.singleton.Update(TimeMgr.singleton.curTime);
        if (ClientBattleNet.singleton != null)
            ClientBattleNet.singleton.Update(TimeMgr.singleton.curTime);
        taskMgr.Update();
        if (UIMgr.singleton != null)
        {
            UIMgr.singleton.Update(ft);
        }
        // On Android, the back key outside a battle opens message box 24, and only its OK event
        // quits the application.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape) && !(SceneMgr.singleton.curScene is BattleScene))
        {
            MessgeBoxRequest msgreq = new MessgeBoxRequest(24, true);
            msgreq.MessageBoxEvent += delegate (MessgeBoxRequest.eEvent _event)
            {
                if (_event == MessgeBoxRequest.eEvent.eEventOK)
                {
                    Application.Quit();
                }
            };
            MessageBoxMgr.singleton.Open(msgreq);
        }
    }

    /// <summary>
    /// Returns an empty string when no player is logged in, so error reports sent before login
    /// carry no account.
    /// </summary>
    public static string account
    {
        get
        {
            if (null != Player.Me)
                return Player.Me.baseInfo.account;
            return string.Empty;
        }
    }

    /// <summary>
    /// Limits error and exception reports to the server to 10 per process; only sends that return
    /// true use up the budget.
    /// </summary>
    private static int maxSendErrorCount = 10;

    /// <summary>
    /// Errors and exceptions are also queued to the server through ClientNetMgr when it exists,
    /// prefixed with the account; plain logs go to the file without a stack trace, and warnings and
    /// asserts go to it with their stack trace.
    /// </summary>
    private static void _Log(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Log)
            MyLog._log.Log(condition);
        else if (type == LogType.Error)
        {
            MyLog._log.LogError(condition);
            if (ClientNetMgr.singleton != null && maxSendErrorCount > 0)
            {
                string log = string.Format("Account:{0},log:{1};\nstack:{2}", account, condition, stackTrace);
                if (ClientNetMgr.singleton.SendClientLog(LogLevel.Error, log))
                {
                    maxSendErrorCount--;
                }
            }
        }
        else if (type == LogType.Exception)
        {
            string log = string.Format("msg:{0}.stackTrace:{1}", condition, stackTrace);
            if (ClientNetMgr.singleton != null && maxSendErrorCount > 0)
            {
                string log1 = string.Format("Account:{0},log:{1};\nstack:{2}", account, condition, stackTrace);
                if (ClientNetMgr.singleton.SendClientLog(LogLevel.Error, log1))
                {
                    maxSendErrorCount--;
                }
            }
            MyLog._log.LogError(log);
        }
        else
            MyLog._log.LogWarning("{0};\nstack:{1}", condition, stackTrace);
    }

    /// <summary>
    /// Generates and stores a new GUID only when none is stored yet; it returns an empty string if
    /// the key already exists, which is why it is reached only through GetEquipmentId.
    /// </summary>
    string SetEquipmentId()
    {
        string Id = string.Empty;
        if (!PlayerPrefs.HasKey(EQUIPMENT_ID))
        {
            Id = System.Guid.NewGuid().ToString();
            PlayerPrefs.SetString(EQUIPMENT_ID, Id);
        }
        return Id;
    }

    public void AddChangeVolumeEvent(ChangeVolumeFun fun)
    {
        mOnChangeVolumeEvent += fun;
    }

    /// <summary>
    /// The first call on a device creates the GUID and later calls return the same stored value, so
    /// the ID lasts until PlayerPrefs is cleared.
    /// </summary>
    public string GetEquipmentId()
    {
        if (!PlayerPrefs.HasKey(EQUIPMENT_ID))
            return SetEquipmentId();
        else
            return PlayerPrefs.GetString(EQUIPMENT_ID);
    }

    /// <summary>
    /// Pairs Unity's own device identifier with the game's stored GUID; both go into the login log
    /// entries.
    /// </summary>
    public DevicesData GetDevice()
    {
        return new DevicesData
        {
            devices = SystemInfo.deviceUniqueIdentifier,
            cusdevices = singleton.GetEquipmentId()
        };
    }

    static string serverFilePath
    {
        get { return Application.persistentDataPath + "/PersonalData.txt"; }
    }

    /// <summary>
    /// Any read or parse failure, including a missing file on first run, replaces the data with a
    /// new PersonalInfo, deletes the file, and writes a fresh one through SavePersonalFile.
    /// </summary>
    public void LoadPersonalFile()
    {
        FileStream fs = null;
        try
        {
            fs = new FileStream(serverFilePath, FileMode.Open, FileAccess.Read);
            XmlSerializer serializer = new XmlSerializer(typeof(PersonalInfo));
            personalData = serializer.Deserialize(fs) as PersonalInfo;
        }
        catch (System.Exception ex)
        {
            MyLog.LogError("read LoadPersonalFile error!path[{0}],msg:{1}", serverFilePath, ex.Message);
            try
            {
                personalData = new PersonalInfo();
                System.IO.File.Delete(serverFilePath);
                MyLog.Log("remove and will create {0}", serverFilePath);

                SavePersonalFile();
            }
            catch (System.Exception e)
            {
                MyLog.LogError("write LoadPersonalFile error!path[{0}],msg:{1}", serverFilePath, e.Message);
            }
        }
        finally
        {
            if (fs != null)
                fs.Close();
        }
    }

    /// <summary>
    /// Always stamps the current config BigVersionName before writing, and FileMode.Create
    /// truncates any existing file; write errors are only logged.
    /// </summary>
    public void SavePersonalFile()
    {
        try
        {
            personalData.BigVersionName = GameConfig.singleton.config.BigVersionName;
            using (FileStream fs = new FileStream(serverFilePath, FileMode.Create, FileAccess.ReadWrite))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(PersonalInfo));
                serializer.Serialize(fs, personalData);
                fs.Close();
            }
        }
        catch (System.Exception ex)
        {
            MyLog.LogError("write LoadPersonalFile error!path[{0}],msg:{1}", serverFilePath, ex.Message);
        }
    }

    /// <summary>
    /// Turning sound on restarts background track 101 except during a battle; turning it off stops
    /// background music, and audio effects are stopped too. Only audioOpen is persisted, as 1 or 0.
    /// </summary>
    public void AudioToggle()
    {
        soundOpen = !soundOpen;
        audioOpen = !audioOpen;
        if (soundOpen)
        {
            if (!(SceneMgr.singleton.curScene is BattleScene))
                BackgroundAudioManager.singleton.PlaySound(101);
        }
        else
        {
            BackgroundAudioManager.singleton.StopSound();
        }
        if (!audioOpen)
        {
            AudioManager.singleton.StopAudio();
        }

        PlayerPrefs.SetInt(AUDIO__ON_OFF, this.audioOpen ? 1 : 0);
    }

    public void PushToggle()
    {
        this.pushOpen = !this.pushOpen;
        PlayerPrefs.SetInt(PUSH__ON_OFF, this.pushOpen ? 1 : 0);
    }

    /// <summary>
    /// Decides whether downloaded bundles or the packaged resources are used. Bundles are used only
    /// when a stored resource version exists, its file list exists and parses, and that version is
    /// not older than the config MinResourceVersion.
    /// </summary>
    void LoadBundleFileList()
    {
        Config config = GameConfig.singleton.config;

        //如果大版本号变化，则删除所有下载文件
        // bundleRootPath is still the saved (old) big version's folder here: _ResourceMgr was built with it.
        if (!string.IsNullOrEmpty(personalData.BigVersionName) && personalData.BigVersionName != config.BigVersionName)
        {
            try
            {
                Directory.Delete(_ResourceMgr.singleton.bundleRootPath, true);
            }
            catch (Exception ex)
            {
                MyLog.Log("delete Directory {0} error!{1}", _ResourceMgr.singleton.bundleRootPath, ex);
            }
            personalData.BigVersionName = config.BigVersionName;
            SavePersonalFile();
            // Deleting the bundles invalidates what is already loaded, so the whole client is
            // restarted through ReLogin instead of continuing.
            this.ReLogin();
            return;
        }
        _ResourceMgr.singleton.SetBigVersionName(config.BigVersionName);
        PersonalInfo data = personalData;
        string ver = data.mVersion;
        // An empty mVersion means no download has been applied, so the resources packaged with the
        // app are used.
        if (string.IsNullOrEmpty(ver))
        {
            MyLog.Log("Use resources in exe pakage");
            return;
        }
        string strFileName = _ResourceMgr.singleton.ProductBundlePathByVersion(ver) + AssetBundleDatas.cAllFileListName;
        try
        {
            // A missing file list clears mVersion and saves it, so later starts go straight to the
            // packaged resources.
            if (!System.IO.File.Exists(strFileName))
            {
                MyLog.LogError("Use resources not find:{0}", strFileName);
                personalData.mVersion = string.Empty;
                SavePersonalFile();
                return;
            }
            using (FileStream stream = System.IO.File.OpenRead(strFileName))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(AssetBundleDatas));
                AssetBundleDatas datas = serializer.Deserialize(stream) as AssetBundleDatas;
                // Indexes come from the version list in the file list. With ver at index 5 and the
                // minimum at 3, the bundles are used; with ver at index 2, or with the minimum not
                // in the list (index -1), mVersion is cleared in memory and the packaged resources
                // are used.
                int verIndex = datas.GetVertionIndex(ver);
                int resVerIndex = datas.GetVertionIndex(GameConfig.singleton.config.MinResourceVersion);
                if (resVerIndex < 0 || verIndex < resVerIndex)
                {//可用资源过老
                    personalData.mVersion = string.Empty;
                    MyLog.LogError("CurResVersion too lower ,will use exe res init , curVertion:{0},minVersion:{1}", ver, GameConfig.singleton.config.MinResourceVersion);
                    return;
                }
                _ResourceMgr.singleton.Init(datas);
                MyLog.Log("Use Resource in download Path :{0}", strFileName);
            }
        }
        catch (Exception ex)
        {
            // A parse or IO error is handled like a missing file list: the version is cleared and
            // saved.
            MyLog.LogError("LoadBundleFileList error!path:{0}:error:{1}", strFileName, ex);
            personalData.mVersion = string.Empty;
            SavePersonalFile();
        }

    }

    /// <summary>
    /// Writes the device, GPU, CPU and feature-support properties as one multi-line "name:value"
    /// entry in the log.
    /// </summary>
    void ShowSysInfo()
    {
        StringBuilder builder = new StringBuilder();
        builder.AppendFormat("deviceModel:{0}", SystemInfo.deviceModel);
        builder.AppendLine();
        builder.AppendFormat("deviceName:{0}", SystemInfo.deviceName);
        builder.AppendLine();
        builder.AppendFormat("deviceType:{0}", SystemInfo.deviceType);
        builder.AppendLine();
        builder.AppendFormat("deviceUniqueIdentifier:{0}", SystemInfo.deviceUniqueIdentifier);
        builder.AppendLine();
        builder.AppendFormat("systemMemorySize:{0}", SystemInfo.systemMemorySize);
        builder.AppendLine();
        builder.AppendFormat("graphicsMemorySize:{0}", SystemInfo.graphicsMemorySize);
        builder.AppendLine();
        builder.AppendFormat("graphicsDeviceID:{0}", SystemInfo.graphicsDeviceID);
        builder.AppendLine();
        builder.AppendFormat("graphicsDeviceName:{0}", SystemInfo.graphicsDeviceName);
        builder.AppendLine();
        builder.AppendFormat("graphicsDeviceVendor:{0}", SystemInfo.graphicsDeviceVendor);
        builder.AppendLine();
        builder.AppendFormat("graphicsDeviceVendorID:{0}", SystemInfo.graphicsDeviceVendorID);
        builder.AppendLine();
        builder.AppendFormat("graphicsDeviceVersion:{0}", SystemInfo.graphicsDeviceVersion);
        builder.AppendLine();
        builder.AppendFormat("graphicsMultiThreaded:{0}", SystemInfo.graphicsMultiThreaded);
        builder.AppendLine();
        builder.AppendFormat("graphicsShaderLevel:{0}", SystemInfo.graphicsShaderLevel);
        builder.AppendLine();
        builder.AppendFormat("maxTextureSize:{0}", SystemInfo.maxTextureSize);
        builder.AppendLine();
        builder.AppendFormat("npotSupport:{0}", SystemInfo.npotSupport);
        builder.AppendLine();
        builder.AppendFormat("operatingSystem:{0}", SystemInfo.operatingSystem);
        builder.AppendLine();
        builder.AppendFormat("processorFrequency:{0}", SystemInfo.processorFrequency);
        builder.AppendLine();
        builder.AppendFormat("processorCount:{0}", SystemInfo.processorCount);
        builder.AppendLine();
        builder.AppendFormat("processorType:{0}", SystemInfo.processorType);
        builder.AppendLine();
        builder.AppendFormat("supportedRenderTargetCount:{0}", SystemInfo.supportedRenderTargetCount);
        builder.AppendLine();
        builder.AppendFormat("supports3DTextures:{0}", SystemInfo.supports3DTextures);
        builder.AppendLine();
        builder.AppendFormat("supportsAccelerometer:{0}", SystemInfo.supportsAccelerometer);
        builder.AppendLine();
        builder.AppendFormat("supportsComputeShaders:{0}", SystemInfo.supportsComputeShaders);
        builder.AppendLine();
        builder.AppendFormat("supportsGyroscope:{0}", SystemInfo.supportsGyroscope);
        builder.AppendLine();
        builder.AppendFormat("supportsImageEffects:{0}", SystemInfo.supportsImageEffects);
        builder.AppendLine();
        builder.AppendFormat("supportsInstancing:{0}", SystemInfo.supportsInstancing);
        builder.AppendLine();
        builder.AppendFormat("supportsLocationService:{0}", SystemInfo.supportsLocationService);
        builder.AppendLine();
        builder.AppendFormat("supportsRenderTextures:{0}", SystemInfo.supportsRenderTextures);
        builder.AppendLine();
        builder.AppendFormat("supportsRenderToCubemap:{0}", SystemInfo.supportsRenderToCubemap);
        builder.AppendLine();
        builder.AppendFormat("supportsShadows:{0}", SystemInfo.supportsShadows);
        builder.AppendLine();
        builder.AppendFormat("supportsSparseTextures:{0}", SystemInfo.supportsSparseTextures);
        builder.AppendLine();
        builder.AppendFormat("supportsStencil:{0}", SystemInfo.supportsStencil);
        builder.AppendLine();
        builder.AppendFormat("supportsVibration:{0}", SystemInfo.supportsVibration);
        builder.AppendLine();
        MyLog.Log(builder.ToString());
    }

    /// <summary>
    /// Looks up the sound table entry, loads its clip and plays it once on the UI AudioSource; an
    /// unknown id or a clip that does not load returns silently.
    /// </summary>
    public void PlaySound(int id)
    {
        SoundItem data = TableMgr.singleton._Sound.GetItemByID(id);
        if (null == data)
            return;
        float volume;
        AudioClip clip = AudioManager.singleton.GetClip(id, out volume);
        if (clip == null)
            return;
        uiAudioSource.PlayOneShot(clip);
    }

    public int drabevia_sms_send_time = 0;
    /// <summary>
    /// Starts the countdown at the table's drabevia_sms_login_time and adds a TimeMgr event with
    /// interval 1 that broadcasts the value and then decrements it; the returned handle is kept
    /// only in a local variable.
    /// </summary>
    public void SendDrabeViaSms()
    {
        drabevia_sms_send_time = TableMgr.singleton.values.drabevia_sms_login_time;
        TimeMgr.IEventHandle handle = TimeMgr.singleton.AddEvent(1, (TimeInfo t) =>
        {
            UIMgr.singleton.BoradCast("DrabeViaSmsLogin", drabevia_sms_send_time--);
        });
    }

    LoadHandel openLoadFlg;
    [NonSerialized]
    public LoginData_V1 loginData;
    /// <summary>
    /// LoginUI is opened before any check, so it appears even when the callback then fails. Either
    /// an account or a token is enough to go on; the whole SDK parameter set, the platform id,
    /// system, exe and resource versions are sent as JSON in the query string.
    /// </summary>
    public void CurSDK_onLoginCallback(IPlatformSDK obj)
    {
        MyLog.Log("sdk login callback CurSDK_onLoginCallback");
        UIMgr.singleton.Open("LoginUI", null);
        if (obj == null)
        {
            MyLog.LogError("CurSDK_onLoginCallback obj");
            return;
        }

        string account;
        obj.loginParams.TryGetValue("account", out account);
        string token;
        obj.loginParams.TryGetValue("token", out token);
        if (string.IsNullOrEmpty(account) && string.IsNullOrEmpty(token))
        {
            MyLog.LogError("LoginCallBack account={0},token={1}", account, token);
            return;
        }

        GameToLoginDataV2 loginData = new GameToLoginDataV2();
        loginData.config = new List<KVInfo>();
        foreach (KeyValuePair<string, string> pair in PlatformMgr.singleton.curSDK.loginParams)
        {
            loginData.config.Add(new KVInfo { key = pair.Key, v = pair.Value });
        }
        loginData.platformid = PlatformMgr.singleton.curSDK.platform.id;
        loginData.systemType = _ResourceMgr.GetPlatformName();
        loginData.exeVersion = GameConfig.singleton.config.ExeVersion;
        loginData.resVersion = singleton.personalData.mVersion;
        string arg = JsonUtility.ToJson(loginData);
        // The loading UI is opened only once; CloseLoading clears the handle when the server
        // replies.
        if (openLoadFlg == null)
            openLoadFlg = LoadingUIMgr.singleton.Open();
        string url = string.Format(GameConfig.singleton.config.LoginUrl + "api/Login_V2?arg={0}", Uri.EscapeDataString(arg));
#region UnityLog
        MyLog.Log("Login:{0}", GameConfig.singleton.config.LoginUrl + "api/Login_V2");
        Dictionary<string, object> logInfo = new Dictionary<string, object>();
        logInfo.Add("platformid", PlatformMgr.singleton.curSDK.platform.id);
        logInfo.Add("loginStr", arg);
        logInfo.Add("cusdevices", singleton.GetDevice().cusdevices);
        logInfo.Add("devices", singleton.GetDevice().devices);
        UnityLogMgr.singleton.WriteLog("requestLogin", logInfo);
#endregion
        ConnectLogin(url);

        // The tip uses string table entry 31026 and is skipped when that entry is missing.
        String_TableItem item = TableMgr.singleton._String.GetItemByID(31026);
        if (item != null)
            TipMgr.singleton.ShowItem(item.m_value);
    }

    void CloseLoading()
    {
        if (openLoadFlg != null)
        {
            openLoadFlg.Close();
            openLoadFlg = null;
        }
    }

    TimeMgr.IEventHandle timeHandle;
    bool loginReturn = false;
    MessgeBoxRequest netMsg = null;
    /// <summary>
    /// Arms a one-shot event with argument 5; if no login reply has come by then, message box 8
    /// opens, and its OK arms a new wait. The handle is set to null after firing, so ConnectLogin
    /// can arm it again.
    /// </summary>
    void AddMsgEvent()
    {
        timeHandle = TimeMgr.singleton.AddOnceEvent(5, (TimeInfo t) =>
        {
            if (!loginReturn)
            {
                netMsg = new MessgeBoxRequest(8, false);
                netMsg.MessageBoxEvent += delegate (MessgeBoxRequest.eEvent _event)
                {
                    if (_event == MessgeBoxRequest.eEvent.eEventOK)
                    {
                        AddMsgEvent();
                    }
                };
                MessageBoxMgr.singleton.Open(netMsg);
            }
            timeHandle = null;
        });
    }

    /// <summary>
    /// The reply callback sets loginReturn, cancels the pending timeout and closes its message box
    /// and the loading UI, even when data is null. On success it stores loginData and tells the SDK
    /// about the game login.
    /// </summary>
    void ConnectLogin(string url)
    {
        if (timeHandle == null)
        {
            AddMsgEvent();
        }
        HttpTool.RequestGetHttp<LoginData_V1>(url, (data) =>
        {
            loginReturn = true;
            if (timeHandle != null)
            {
                timeHandle.Cancle();
            }
            if (netMsg != null)
            {
                netMsg.Close();
            }
            CloseLoading();
            if (data == null)
            {
                MyLog.Log("login RequestHttp return data = null");
                return;
            }
            MyLog.Log("login RequestHttp return addr={0}:{1}", data.public_ip, data.port);
            this.loginData = data;
            Dictionary<string, object> logInfo = new Dictionary<string, object>();
            logInfo.Add("platformid", PlatformMgr.singleton.curSDK.platform.id);
            logInfo.Add("account", loginData.account);
            logInfo.Add("cusdevices", GetDevice().cusdevices);
            logInfo.Add("devices", GetDevice().devices);
            UnityLogMgr.singleton.WriteLog("loginSucReturn", logInfo);
            PlatformMgr.singleton.curSDK.OnGameLogin(this.loginData);
            Window wd = UIMgr.singleton.Find("LoginUI");
            if (wd != null && wd.view)
            {
                LoginUI view = wd.view as LoginUI;
                if (view)
                {
                    // The download check runs before auto-login, so the LoginUI state is set up
                    // first when OnEnterGameClick is called.
                    view.clickDown = view.CheckDoowload(data.downloadData);
                    if (CanAutoLogin)
                    {
                        // The saved platform is cleared before entering, so auto-login happens at
                        // most once per process.
                        ClearLastLoginPlat();
                        view.OnEnterGameClick();
                    }
                }
            }
        });
    }

    /// <summary>
    /// Saved elsewhere after a successful choice, so that LastLoginPlat returns this platform id at
    /// the next start and CanAutoLogin can become true.
    /// </summary>
    public void SaveLastLoginPlat()
    {
        PlayerPrefs.SetInt(LAST_LOGIN_PLATFORM, PlatformMgr.singleton.curSDK.platform.id);
    }

    public void ClearLastLoginPlat()
    {
        autoLogin = false;
        PlayerPrefs.DeleteKey(LAST_LOGIN_PLATFORM);
    }
    /// <summary>
    /// Static, so it starts true only once per process; after ClearLastLoginPlat it stays false,
    /// even across ReLogin.
    /// </summary>
    static bool autoLogin = true;
    public bool CanAutoLogin
    {
        get { return autoLogin && LastLoginPlat >= 0; }
    }
    /// <summary>
    /// Returns -1 when no platform is saved; a stored id of 0 still counts as valid for
    /// CanAutoLogin.
    /// </summary>
    public int LastLoginPlat
    {
        get
        {
            if (PlayerPrefs.HasKey(LAST_LOGIN_PLATFORM))
                return PlayerPrefs.GetInt(LAST_LOGIN_PLATFORM);
            return -1;
        }
    }
}
}
