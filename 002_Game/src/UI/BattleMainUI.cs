/*
 * Runs the battle screen of a werewolf-style room. CreateImp lays out one seat icon per room slot,
 * registers each player in mPlayerDic keyed by seat position, then replays the stage and saved
 * states the scene already holds. After that, public methods such as BattleStage, PlayerTalk,
 * StartSkill, VoteResult and DeadList act as per-event entry points that update icons, panels,
 * timers, video and the record log. Update drives the countdown text and the queued night sounds.
 * Most methods share mMyInfo, mCurStage, mTalkPos and mCurUI. The local player must be registered
 * before any stage is applied, because BattleStage returns while mMyInfo is null.
 */
using Game;
using Game.Battles.Datas;
using Game.Data;
using Game.Platform;
using Game.Platform.Video;
using Game.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI {

/// <summary>
/// 狼人杀战斗场景
/// </summary>
public class BattleMainUI : View {

	/// <summary>
	/// Local player object, taken from the current scene in CreateImp; the talk, interjection and
	/// remove-player requests are sent through it.
	/// </summary>
	public Game.Battles.Objects.PlayerObj curPlayer;

	/// <summary>
	/// Scene passed to CreateImp. It supplies the room data, the player list, the create and
	/// destroy events, and the video commands and audio pulls.
	/// </summary>
	public Game.Battles.Scenes.BattleScene scene;

	public Text time_txt; //技能和阶段倒计时

	public Text day_txt; //天数

	public ChooseUI choose_ui; //选择界面

	public VoteResultUI vote_rst_ui; //投票结果界面

	public enum RoomType
	{
		Six,
		Nine,
		Twelve
	}

	/// <summary>
	/// Room size option. Nothing in this class reads it; the seat layout comes from
	/// mRoomRes.player_count.
	/// </summary>
	public RoomType roomType;

	public PlayerResultUI player_rst_ui; //角色死亡结果界面

	public PoliceResultUI police_rst_ui; //警长结果界面

	public DayNightUI daynight_ui; //天黑天亮界面

	public RawImage video_big_ui; //发言人视频

	public Image my_video_big_ui; //本地玩家视频

	public Image my_video_small_ui; //本地玩家小视频

	public GameObject video_loading_ui;

	public GameObject choose_bg; //按钮下面的半透明背景

	public GameObject dead_text; //死亡信息

	public GameObject kill_self_btn; //自杀按钮

	public Animator anim;

	public NightOptUI night_opt_ui; //夜晚界面

	public RecordUI record_ui; //记录界面

	public Button exit_btn; //退出按钮

	public Button shipiao_btn; //投票结果发动选票按钮

	public TalkUI talk_ui; //发言界面

	public Animator down_anim;

	public GameObject safe_night; //平安夜提示		

	public GameObject no_video_ui; //没有视频提示

	public GameObject video_tips_ui; //视频中间的提示文字

	public GameObject no_video_small_ui; //没有视频小图标提示

	public Text stage_txt; //状态描述

	public GameObject giveup_btn; //放弃警长按钮

	public GameObject talk_end_btn; //遗言结束按钮

	public GameObject invite_btn; //分享创建房按钮 

	public GameObject daojishi_ui;

	public Text room_id; //创建房的ID

	public Text password; //创建房的密码

	public GameObject room_pwd_data; //创建房密码显示的数据

	public GameObject room_message; //房间5个ID信息

	public Text room_role; //房间角色信息

	public GameObject chahua_ui; //插话界面

	public GameObject chahua_btn; //插话按钮

	public GameObject chahua_open_btn; //互动麦克风打开按钮

	public GameObject chahua_close_btn; //互动麦克风关闭按钮

	public GameObject chahua_night_btn; //夜晚互动按钮

	public GameObject chahua_btns_ui; //互动按钮界面

	public Text jiashi_num; //加时按钮的数量

	public Text jiashi_rmb; //加时按钮的价格

	public GameObject jiashi_num_ui; //加时数量显示的数据

	public GameObject jiashi_rmb_ui; //加时价格显示数据

	private StartVedioUI mStartVedioUI; //开局视频界面

	public GameObject down_ui; //这个ui物体下其实就是 8个表情和录音 换视频 等等

	/// <summary>
	/// Players keyed by seat position, the same number shown on their icon. Entries are added in
	/// AddBattlePlayer and removed in PlayerRemove and RemovePlayer.
	/// </summary>
	public Dictionary<int, BattlePlayerInfo> mPlayerDic = new Dictionary<int, BattlePlayerInfo>();

	public BattleIcons mBattleIcons;

	/// <summary>
	/// Entry in mPlayerDic for the local player, set in AddBattlePlayer when the guid matches. Many
	/// methods read it without a null check, so they rely on CreateImp having found the local
	/// player.
	/// </summary>
	public BattlePlayerInfo mMyInfo;

	/// <summary>
	/// Room table row for this battle. It gives the seat count, the role counts, the timings and
	/// flags such as show_role and can_talk.
	/// </summary>
	private ServerListSysData mRoomRes;

	public GameObject m_parent;

	private int mTalkOrder = 1;

	/// <summary>
	/// Seat of the current speaker, or -1 when nobody is speaking. BattleStage and TurnStopVideo
	/// reset it to -1.
	/// </summary>
	public int mTalkPos = -1;

	/// <summary>
	/// Seat of the next speaker, used to show the local preview to whoever speaks next. -1 when
	/// unknown.
	/// </summary>
	private int mNextPos = -1;

	/// <summary>
	/// Seat of the police position. -1 until one is set; SetPolice compares against it to choose
	/// which record line to write.
	/// </summary>
	private int mPolicePos = -1;

	/// <summary>
	/// Seat of the room owner, stored by SetOwner. The owner UI is only refreshed during the ready
	/// stage.
	/// </summary>
	private int mOwnerPos = -1;

	private int mRoomID = -1;

	private int mPassword = -1;

	private LangRenSha_Stage mCurStage;

    /// <summary>
    /// Countdowns in whole seconds, ticked by Update. A positive skill time is displayed in place
    /// of the stage time.
    /// </summary>
    private int mStageTime;
    private int mSkillTime;
    /// <summary>
    /// Fraction of a second carried over between Update ticks, so the countdowns stay aligned to
    /// real time.
    /// </summary>
    private float mTimePass;
    private int mDay;
    /// <summary>
    /// Popup view currently opened from this screen. It is closed before another one opens and on
    /// every stage change.
    /// </summary>
    private View mCurUI;
    private bool mIsApplyPolice;
    /// <summary>
    /// One-shot flag set by the talk stages, so the first PlayerTalk of those stages plays the
    /// opening video UI.
    /// </summary>
    private bool mStartVedio;
    private bool mIsNight;
    private bool mIsCreate;
    /// <summary>
    /// Whether role icons are shown on the seats. OnCloseRoleClick toggles it.
    /// </summary>
    private bool mShowRole = true;
    /// <summary>
    /// Set by ForbidPlayerTalk and checked by OnTalkPressDown. BattleStage and PlayerTalk clear it.
    /// </summary>
    private bool mForbidTalk;

    /// <summary>
    /// Item counts from the GetPlayerItem reply, keyed by item id. Id 2 is the add-time item priced
    /// by jiashi_res.
    /// </summary>
    private Dictionary<int, int> mItems;
    private Item_TableItem jiashi_res;

    /// <summary>
    /// Night sound queue: an index into the table row's sound array, the seconds left until the
    /// next play, and the id to play (-1 means nothing is queued).
    /// </summary>
    private int mNightSoundIndex = -1;
    private Night_TableItem mNightSound;
    private float mNightSoundTime;
    private int mNightSoundId = -1;

    /// <summary>
    /// True once talk time has been added in the current turn. PlayerTalk clears it when the
    /// speaker changes.
    /// </summary>
    private bool mIsAddTime;
    private bool mWorldMatch;

    /// <summary>
    /// Number of lanes that entry-effect objects are spread over by InsertObj.
    /// </summary>
    private int nMaxLocus = 12;

    /// <summary>
    /// Three-point path reused by FaceIE: start, bend point, end.
    /// </summary>
    public Vector3[] paths = new Vector3[3];


    public Button faceU;


    /// <summary>
    /// Entry-effect objects grouped by lane index. Destroyed objects stay in the lists, but
    /// GetSingleCount no longer counts them.
    /// </summary>
    private Dictionary<int, List<GameObject>> TextsList = new Dictionary<int, List<GameObject>>();



    public Button m_btnExpression;

    /// <summary>
    /// Cached BattleMainUI found through the window manager in SendExpression.
    /// </summary>
    BattleMainUI m_BattleMainUI;

    /// <summary>
    /// Cached yield instructions, so FaceIE does not allocate a new one on each run.
    /// </summary>
    WaitForSeconds ws05 = new WaitForSeconds(0.5f);
    WaitForSeconds ws10 = new WaitForSeconds(1f);
    WaitForEndOfFrame waitFrame = new WaitForEndOfFrame();

    public bool ShowRole {
	get { return mShowRole; }
    }

    public bool IsAddTime {
	get { return mIsAddTime; }
    }

    /// <summary>
    /// Passes through to the scene's video room flag.
    /// </summary>
    public bool inVideoRoom
    {
        get {
            return scene.inVideoRoom;
        }
    }



    void Start ()
    {
	// The expression button is wired in code; the other buttons call the public On... handlers.
	m_btnExpression.onClick.AddListener (ExpressionOnClick);

    }


    void Update ()
    {
	// Both counters tick together once per whole second. The skill counter is shown while it is at
	// or above zero; below zero, the display falls back to the stage counter. Example:
	// SetSkillTime(3) while the stage has 20 shows 2s, 1s, then blank, and the next tick shows
	// 16s. Once both are zero or less, time stops accumulating.
	if (mSkillTime > 0 || mStageTime > 0) {
	    mTimePass += Time.deltaTime;
	    if (mTimePass >= 1.0f) {
		// Subtract one second instead of resetting to zero, so the leftover fraction carries into
		// the next second.
		mTimePass--;
		mSkillTime--;
		mStageTime--;
		if (mSkillTime >= 0) {
		    if (mSkillTime <= 0) {
			time_txt.text = string.Empty;
		    } else {
			time_txt.text = mSkillTime.ToString () + "s";
		    }
		} else if (mStageTime >= 0) {
		    // During speaking stages, the last ten seconds turn red, and the speaker also hears
		    // audio 82 on each of those ticks.
		    if (mCurStage == LangRenSha_Stage.Stage_Player_Talk || mCurStage == LangRenSha_Stage.Stage_Dead_Talk) {
			if (mStageTime < 10) {
			    if (mTalkPos == mMyInfo.pos) {
				Singleton<AudioManager>.singleton.PlayAudio (82);
			    }
			    time_txt.color = Color.red;
			} else {
			    time_txt.color = Color.white;
			}
		    } else {
			time_txt.color = Color.white;
		    }
		    if (mStageTime <= 0) {
			time_txt.text = string.Empty;
		    } else {
			time_txt.text = mStageTime.ToString () + "s";
		    }
		}
	    }
	}
	// During the two night stages, the night panel and the choose panel take turns: the night
	// panel hides while a choice is shown, and returns once neither is up and no popup is open.
	if (mCurStage == LangRenSha_Stage.Stage_Night_Before || mCurStage == LangRenSha_Stage.Stage_Night_After) {
	    if (choose_ui.gameObject.activeSelf && night_opt_ui.gameObject.activeSelf) {
		night_opt_ui.gameObject.SetActive (false);
	    } else if (!choose_ui.gameObject.activeSelf && !night_opt_ui.gameObject.activeSelf && mCurUI == null) {
		night_opt_ui.gameObject.SetActive (true);
	    }

	    // Night sound queue. When the timer expires, it plays the queued id and then loads the
	    // next entry of the array for the current half of the night (soundID_1 before, soundID_2
	    // after). Past the end of the array the id becomes -1, which stops the queue. Each later
	    // sound waits night_sound_time.
	    if (mNightSound != null && mNightSoundId > 0) {
		mNightSoundTime -= Time.deltaTime;

		if (mNightSoundTime <= 0) {
		    Singleton<AudioManager>.singleton.PlayAudio (mNightSoundId);
		    mNightSoundIndex++;
		    if (mCurStage == LangRenSha_Stage.Stage_Night_Before) {
			if (mNightSoundIndex < mNightSound.soundID_1.Length) {
			    mNightSoundId = mNightSound.soundID_1 [mNightSoundIndex];
			} else {
			    mNightSoundId = -1;
			}
		    } else if (mCurStage == LangRenSha_Stage.Stage_Night_After) {
			if (mNightSoundIndex < mNightSound.soundID_2.Length) {
			    mNightSoundId = mNightSound.soundID_2 [mNightSoundIndex];
			} else {
			    mNightSoundId = -1;
			}
		    }
		    mNightSoundTime = TableMgr.singleton.values.night_sound_time;
		}
	    }
	}

	// Checked every frame: while the local player is speaking, the talk choose panel and the end
	// button are reopened whenever something closes them.
	if (mMyInfo != null && mTalkPos == mMyInfo.pos && !choose_ui.gameObject.activeSelf) {
	    OpenChooseUI (21);
	    talk_end_btn.SetActive (true);
	}
    }

    protected override void CreateImp (object val)
    {
	// Without a battle scene nothing is built, and the screen stays empty.
	scene = val as Game.Battles.Scenes.BattleScene;
	if (scene == null) {
	    return;
	}

	var data = scene.data;

	// Stores the room number and password from the scene data through LocalRoom.
	LocalRoom.SetRoonNumber (data.number , data.password);

	RectTransform video_big_rect = video_big_ui.GetComponent<RectTransform> ();

	RectTransform my_video_big_rect = my_video_big_ui.GetComponent<RectTransform> ();

	RectTransform my_video_small_rect = my_video_small_ui.GetComponent<RectTransform> ();

	// The remote speaker image uses the default rotation. The local camera images use the
	// beauty-capable rotation, or a plain rotation with width and height swapped so the rotated
	// frame keeps its aspect.
	video_big_rect.rotation = VideoDefine.DEFAULT_ROTTATION;//旋转

	if (scene.video.deviceIsSupportBeauty ()) {
	    my_video_big_rect.rotation = VideoDefine.ANDROID_FACEU_ROTATION;
	    my_video_small_rect.rotation = VideoDefine.ANDROID_FACEU_ROTATION;
	} else {
	    my_video_big_rect.rotation = VideoDefine.ANDROID_ROTATION;
	    {
		//宽高反转
		Vector2 temp;
		temp = my_video_big_rect.sizeDelta;
		my_video_big_rect.sizeDelta = new Vector2 (temp.y , temp.x);
	    }
	    my_video_small_rect.rotation = VideoDefine.ANDROID_ROTATION;
	    {
		//宽高反转
		Vector2 temp;
		temp = my_video_small_rect.sizeDelta;
		my_video_small_rect.sizeDelta = new Vector2 (temp.y , temp.x);
	    }
	}
       
	curPlayer = Game.Battles.Scenes.SceneMgr.singleton.curScene.player;

	mRoomRes = Player.Me.GetRoomById (data.room_id);
	if (mRoomRes == null) {
	    return;
	}

	if (mBattleIcons == null) {
	    return;
	}
	if (mBattleIcons) {
	    mBattleIcons.choose_ui = choose_ui;

	    // One icon per room slot. The first player_count/2 go to the left grid and the rest to the
	    // right; for 9 slots, seats 1–4 are left and 5–9 right. Seat i+1 is stored at icon_list
	    // index i, which AddBattlePlayer relies on when it reads icon_list[pos - 1].
	    for (int i = 0;i < mRoomRes.player_count;i++) {
		
		GameObject icon = null;
		if (i < mRoomRes.player_count/2) {
		    icon = resources.AddGameInstanceAsSubObject ("UI/zhandou/BattlePlayerLeftIcon" , mBattleIcons.left_grid);
		} else {
		    icon = resources.AddGameInstanceAsSubObject ("UI/zhandou/BattlePlayerRightIcon" , mBattleIcons.right_grid);
		}

		if (icon == null) {
		    continue;
		}
		
		BattlePlayerIcon icon_script = icon.GetComponent<BattlePlayerIcon> ();
		if (icon_script == null) {
		    continue;
		}
		
		icon_script.OnIconClick += mBattleIcons.OnClick;
		icon_script.OnOwnerIconClick += mBattleIcons.OnOwnerClick;
		icon_script.OnRemoveIconClick += OnRemovePlayerClick;
		icon_script.OnTipoffPlayerClickIconClick += OnTipoffPlayerClickIconClick;
		icon_script.SetPos (i+1 , null , null);
		
		mBattleIcons.icon_list.Add (icon_script);
	    }
	}

	foreach (var v in scene.players) {

	    AddBattlePlayer (v);
	}


	double enterTime = 0;

	// Finds the local player's room-entry time. Players who entered at or after it get their entry
	// effect played, and only during the ready stage.
	foreach (KeyValuePair<int , BattlePlayerInfo> kvp in mPlayerDic) {
	    if (kvp.Value.data.info.guid == Player.Me.guid) {	
		enterTime = kvp.Value.enterRoomTime;
		break;
	    }
	}

	foreach (var kp in mPlayerDic) {
	    if (kp.Value.enterRoomTime >= enterTime && scene.data.stage == (int)LangRenSha_Stage.Stage_Begin_Ready) {
		CreateItem (kp.Value.data);
	    }
	}




	if (data.police > 0) {

	    SetPolice (data.police);
	}
	SetOwner (data.OwnerPos);

	// If the local player is not among the scene players, the battle net singleton is cleared and
	// the home scene is created in place of this screen.
	if (mMyInfo == null) {

	    if (Game.Battles.Objects.ClientBattleNet.singleton != null) {
		Game.Battles.Objects.ClientBattleNet.singleton.ClearSingleton ();
	    }
	    Game.Battles.Scenes.SceneMgr.singleton.CreateHomland (false);

	    return;
	}



	// A non-empty video room id means the local player is rejoining a room that already has one,
	// so the video connection is restarted and logged.
	if (!string.IsNullOrEmpty (data.video_room_id)) {

	    scene.StartJoinVideoRoom (data.video_room_id);
	    Game.Battles.Objects.ClientBattleNet.singleton.VideoLogAndSend (string.Format ("player name:{0} , guid:{1} rejoin video room {2} " , Player.Me.baseInfo.name , Player.Me.baseInfo.guid.ToString () , data.video_room_id));
	}

	Singleton<BackgroundAudioManager>.singleton.StopSound ();


	if (choose_ui) {
	    // Closing the choose panel clears any seat selection through CloseChooseUI.
	    choose_ui.OnClose += CloseChooseUI;
	}
	if (video_loading_ui) {
	    video_loading_ui.SetActive (false);
	}
	if (no_video_ui.activeSelf) {
	    no_video_ui.SetActive (false);
	}
	if (video_tips_ui.activeSelf) {
	    video_tips_ui.SetActive (false);
	}
		
	mDay = data.day;
	mRoomID = data.number;
	mPassword = data.password;
	mIsCreate = data.is_create;
	mWorldMatch = data.world_match;



	night_opt_ui.Init (mRoomRes);
	time_txt.text = string.Empty;

	vote_rst_ui.gameObject.SetActive (false);
	// Replays the current stage first, then the saved states. The states rely on values the stage
	// sets, such as mCurStage.
	if (data.stage >= 0) {
	    BattleStage (data.stage , mDay);
	}
	foreach (var v in data.states) {
	    RecoverStates (v);
	}
	if (mCurStage == LangRenSha_Stage.Stage_Begin_Ready) {
	    talk_ui.SetRecord (data.record);
	}

	if (mCurStage != LangRenSha_Stage.Stage_Night_Before && mCurStage != LangRenSha_Stage.Stage_Night_After) {
	    Singleton<AudioManager>.singleton.StopAudio ();
	}

	room_role.text = string.Empty;
	// Builds the role summary text: each role the room uses (count above zero) is written as its
	// count followed by the short name of player table row i+1.
	for (int i = 0;i < mRoomRes.players.Length;i++) {
	    if (mRoomRes.players [i] <= 0) {
		continue;
	    }
	    Player_TableItem p_res = TableMgr.singleton._Player_Table.GetItemByID (i+1);
	    if (p_res == null) {
		return;
	    }

	    room_role.text += mRoomRes.players [i].ToString () + Singleton<ClientString>.singleton.GetClientString (p_res.simple_name);
	    room_role.text += " ";
	}

	// Players who join later go through the same registration as the initial ones, and also get
	// their entry effect played.
	scene.onCreateObject += (Game.Battles.Objects.BaseObject _char)=> {

	    if (_char is Game.Battles.Objects.BasePlayer) {
		var ply = _char as Game.Battles.Objects.BasePlayer;
		var battleData = ply.data as Game.Battles.Datas.PlayerBattleAsyncData;
		AddBattlePlayer (ply);
		CreateItem (battleData);
	    }
	};

	// On leave, the player's audio pull is stopped before their seat is cleared.
	scene.onDestroyObject += (Game.Battles.Objects.BaseObject _char)=> {
	    if (_char is Game.Battles.Objects.BasePlayer) {
		var ply = _char as Game.Battles.Objects.BasePlayer;
		if (ply != null) {
		    scene.StopPullByPlayer (ply);
		}

		RemovePlayer (ply);
	    }
	};

	// Loads the item counts. If the player owns the add-time item (id 2), the button shows "X"
	// plus the count; otherwise it shows the item price.
	Player.Me.SendR ("GetPlayerItem").OnResult = obj => {
	    mItems = obj as Dictionary<int, int>;
	    if (mItems == null || !mItems.TryGetValue (2 , out var _num)) {
		_num = 0;
	    }
	    jiashi_res = TableMgr.singleton.item_table.GetItemByID (2);
	    if (jiashi_res == null) {
		return;
	    }
	    if (_num > 0) {
		jiashi_num.text = "X" + _num.ToString ();
		jiashi_num_ui.SetActive (true);
		jiashi_rmb_ui.SetActive (false);
	    } else {
		jiashi_rmb.text = jiashi_res.price.ToString ();
		jiashi_num_ui.SetActive (false);
		jiashi_rmb_ui.SetActive (true);
	    }
	};
    }

    private void RecoverStates (BattleStateData state)
    {
	// A talk state replays PlayerTalk first. PlayerTalk resets the add-time and forbid flags to
	// false, so the saved values are restored after it.
	if (state is TalkData) {
	    var data = state as TalkData;
	    PlayerTalk (data.talking_pos , data.talkTime , data.next_talk_pos);
	    mIsAddTime = data.is_add_time;
	    mForbidTalk = data.forbid_talk;
	} else if (state is SeerData) {
	    // Checked seats are revealed only when the local role id is 3. Each listed seat shows the
	    // group of its role from the player table.
	    if (mMyInfo.ply_id == 3) {
		var data = state as SeerData;
		for (int i = 0;i < data.seer_list.Count;i++) {
		    if (mPlayerDic.TryGetValue (data.seer_list [i] , out var info)) {
			Player_TableItem p_res = TableMgr.singleton._Player_Table.GetItemByID (info.ply_id);
			if (p_res != null) {
			    info.icon.SetGroup (p_res.group);
			}
		    }
		}
	    }
	} else {
	    MyLog.LogError.Invoke ("not find RecoverStates:{0}" , state.GetType ().FullName);
	}
    }

    protected override void DestroyImp ()
    {
	// The base view teardown runs first, then the local camera preview image is released.
	base.DestroyImp ();

	if (scene != null && scene.showLocalPreviewVideoCmd != null) {
	    scene.showLocalPreviewVideoCmd.DestryImg ();//关闭麦克风
	}
    }

    public void BattleStage (int stage , int day)
    {
	// Stage changes are ignored until the local player is registered, and for stage ids missing
	// from the process table.
	if (mMyInfo == null) {
	    return;
	}
	var item = TableMgr.singleton._Process_Table.GetItemByID (stage);
	if (item == null) {
	    return;
	}
	mDay = day;
	if (day_txt) {
	    // Day 0 or less uses its own label string. Later days format the day number into string
	    // 10022.
	    if (mDay <= 0) {
		day_txt.text = Singleton<ClientString>.singleton.GetClientString (10021);
	    } else {
		string str = Singleton<ClientString>.singleton.GetClientString (10022 , mDay);
		day_txt.text = day_txt.text = str;
	    }
	}
	Singleton<AudioManager>.singleton.PlayAudio (item.soundid);

	// Entering any stage resets the speaker and the talk ban, restores the seat icons, and hides
	// every transient panel. The switch below then shows only what this stage needs.
	mCurStage = (LangRenSha_Stage)stage;
	mTalkPos = -1;
	mForbidTalk = false;
	if (item.title > 0) {
	    stage_txt.text = Singleton<ClientString>.singleton.GetClientString (item.title);
	} else {
	    stage_txt.text = string.Empty;
	}

	if (mBattleIcons) {
	    mBattleIcons.ResetIcon ();
	}

	if (mCurUI != null) {
	    Singleton<UIMgr>.singleton.Close (mCurUI.window);
	}
	if (choose_ui) {
	    choose_ui.Close ();
	}
	if (choose_bg) {
	    choose_bg.SetActive (false);
	}
	if (player_rst_ui) {
	    player_rst_ui.gameObject.SetActive (false);
	}
	if (police_rst_ui) {
	    police_rst_ui.gameObject.SetActive (false);
	}
	if (safe_night) {
	    safe_night.gameObject.SetActive (false);
	}
	if (vote_rst_ui) {
	    vote_rst_ui.gameObject.SetActive (false);
	}
	if (no_video_ui) {
	    no_video_ui.SetActive (false);
	}
	if (video_tips_ui) {
	    video_tips_ui.SetActive (false);
	}
	if (no_video_small_ui) {
	    no_video_small_ui.SetActive (false);
	}
	if (giveup_btn) {
	    giveup_btn.SetActive (false);
	}
	if (talk_end_btn) {
	    talk_end_btn.SetActive (false);
	}
	if (room_message) {
	    room_message.SetActive (false);
	}
	if (invite_btn) {
	    invite_btn.SetActive (false);
	}
	if (chahua_ui) {
	    chahua_ui.SetActive (false);
	}
	ToDayOrToNight ();

	// Role id 2 gets the self-kill button, but only while alive in the police-candidate and
	// player-talk stages.
	if (mMyInfo.ply_id == 2) {
	    if (mCurStage == LangRenSha_Stage.Stage_Police_Player || mCurStage == LangRenSha_Stage.Stage_Player_Talk) {
		if (!mMyInfo.dead) {
		    kill_self_btn.SetActive (true);
		} else {
		    kill_self_btn.SetActive (false);
		}
	    } else {
		kill_self_btn.SetActive (false);
	    }
	}
	switch (mCurStage) {
	// Buy-role starts a new round. The playback window closes, the entry-effect objects are
	// destroyed, and every seat is reset to alive, not ready and not owner.
	case LangRenSha_Stage.Stage_Buy_Role: {
		Window win = Singleton<UIMgr>.singleton.Find ("BattlePlayBack");
		if (win != null) {
		    win.Close ();
		}
		mCurUI = Singleton<UIMgr>.singleton.Open ("BuyRoleUI" , mRoomRes);
		ClearTextsList ();
		foreach (var v in mPlayerDic) {
		    v.Value.data.dead = false;
		    v.Value.icon.SetReady (false);
		    v.Value.icon.SetOwner (false);
		}
		StopTalkAudio ();
	    }
	    break;
	case LangRenSha_Stage.Stage_Char_Random: {
		record_ui.AddRecord (item.text);
		talk_ui.start_btn.SetActive (false);
		talk_ui.cancel_start_btn.SetActive (false);
		invite_btn.SetActive (false);
		daojishi_ui.SetActive (true);
		Singleton<UIMgr>.singleton.Close (Singleton<UIMgr>.singleton.Find ("mengyan"));
	    }
	    break;
	case LangRenSha_Stage.Stage_Day_To_Night: {
		record_ui.AddRecord (item.text);
		daynight_ui.Show (DayNight_Type.DayNight_ToNight);
		Singleton<UIMgr>.singleton.Close (Singleton<UIMgr>.singleton.Find ("mengyan"));
		down_ui.SetActive (false);
	    }
	    break;
	// Local players with role id 2 who are still alive get the night interjection button. Everyone
	// else hears background sound 102, and all remote audio pulls stop. The night sound queue
	// restarts from soundID_1[0] after start_time.
	case LangRenSha_Stage.Stage_Night_Before: {
		daynight_ui.Close ();
		night_opt_ui.gameObject.SetActive (true);
		SetStageTime (mRoomRes.night_time);
		Singleton<UIMgr>.singleton.Close (Singleton<UIMgr>.singleton.Find ("mengyan"));
		if (mMyInfo.ply_id == 2 && !mMyInfo.dead) {
		    chahua_ui.SetActive (true);
		    chahua_night_btn.SetActive (true);
		    chahua_btn.SetActive (false);
		    chahua_close_btn.SetActive (false);
		    chahua_open_btn.SetActive (false);
		} else {
		    Singleton<BackgroundAudioManager>.singleton.PlaySound (102);
		    scene.StopAllPulls ();
		    MyLog.Log.Invoke ("StopAllPulls pos:{0}, ply_id:{1} name:{2}" , mMyInfo.pos , mMyInfo.ply_id , mMyInfo.data.info.name);
		}

		if (mNightSound != null) {
		    mNightSoundIndex = 0;
		    mNightSoundTime = mNightSound.start_time;
		    mNightSoundId = mNightSound.soundID_1 [mNightSoundIndex];
		}
	    }
	    break;
	// The second half of the night restarts the audio pulls for those it was stopped for. It
	// begins soundID_2 at once, because the timer is 0.
	case LangRenSha_Stage.Stage_Night_After: {
		mBattleIcons.ClearKill ();
		if (mMyInfo.ply_id == 2 && !mMyInfo.dead) {
		} else {
		    scene.StartAllPulls ();
		    MyLog.Log.Invoke ("StartAllPulls pos:{0}, ply_id:{1} name:{2}" , mMyInfo.pos , mMyInfo.ply_id , mMyInfo.data.info.name);
		}
		if (mNightSound != null) {
		    mNightSoundIndex = 0;
		    mNightSoundTime = 0;
		    mNightSoundId = mNightSound.soundID_2 [mNightSoundIndex];
		}
	    }
	    break;
	case LangRenSha_Stage.Stage_Night_To_Day: {
		SetStageTime (0);
		Singleton<BackgroundAudioManager>.singleton.StopSound ();
		daynight_ui.Show (DayNight_Type.DayNight_ToDay);
		night_opt_ui.gameObject.SetActive (false);
		record_ui.AddRecord (item.text);
		record_ui.AddRecord (day_txt.text);
		down_ui.SetActive (true);
	    }
	    break;
	// The police-apply prompt is opened before the handler is added, so the right button of this
	// prompt sends the application.
	case LangRenSha_Stage.Stage_Police_Apply: {
		OpenChooseUI (9);
		daynight_ui.Close ();
		SetStageTime ((int)item.time);
		choose_ui.OnRightBtnClick += PoliceApply;
	    }
	    break;
	case LangRenSha_Stage.Stage_Police_Player: {
		mStartVedio = true;
		record_ui.AddRecord (item.text);
	    }
	    break;
	case LangRenSha_Stage.Stage_Police_Vote: {
		TurnStopVideo ();
		StopTalkAudio ();
		record_ui.AddRecord (item.text);
		SetStageTime ((int)item.time);
	    }
	    break;
	case LangRenSha_Stage.Stage_Police_Change: {
		SetStageTime ((int)item.time);
	    }
	    break;
	case LangRenSha_Stage.Stage_Police_Vote_Result: {
		mBattleIcons.ClearApplyPolice (mPolicePos);
		SetStageTime ((int)item.time);
	    }
	    break;
	case LangRenSha_Stage.Stage_Kill_Result: {
		mBattleIcons.ClearApplyPolice (mPolicePos);
		daynight_ui.Close ();
		night_opt_ui.gameObject.SetActive (false);
		SetStageTime ((int)item.time);
	    }
	    break;
	case LangRenSha_Stage.Stage_Dead_Talk: {
		mStartVedio = true;
		record_ui.AddRecord (item.text);
	    }
	    break;
	case LangRenSha_Stage.Stage_Dead_Skill: {
		TurnStopVideo ();
		StopTalkAudio ();
	    }
	    break;
	// Only a living police player chooses the talk direction. The prompt text names the living
	// neighbour on each side, found by GetTalkPos.
	case LangRenSha_Stage.Stage_Talk_Order: {
		if (mMyInfo.police && !mMyInfo.dead) {
		    OpenChooseUI (16);
		    choose_ui.OnLeftBtnClick += TalkOrderLeft;
		    choose_ui.OnRightBtnClick += TalkOrderRight;
		    choose_ui.no_target_text.text = Singleton<ClientString>.singleton.GetClientString (12021 , GetTalkPos (-1) , GetTalkPos (1));
		}
		if (mPolicePos > 0) {
		    record_ui.AddRecord (item.text);
		}
		SetStageTime ((int)item.time);
	    }
	    break;
	case LangRenSha_Stage.Stage_Player_Talk: {
		mStartVedio = true;
		record_ui.AddRecord (item.text);
	    }
	    break;
	case LangRenSha_Stage.Stage_Player_Vote: {
		TurnStopVideo ();
		StopTalkAudio ();

		SetStageTime ((int)item.time);
		record_ui.AddRecord (item.text);
		Singleton<UIMgr>.singleton.Close (Singleton<UIMgr>.singleton.Find ("mengyan"));
	    }
	    break;
	case LangRenSha_Stage.Stage_Vote_Result: {
		SetStageTime ((int)item.time);
		mBattleIcons.ClearApplyPolice (mPolicePos);
	    }
	    break;
	case LangRenSha_Stage.Stage_Vote_Out: {
		mBattleIcons.ClearApplyPolice (mPolicePos);
		SetStageTime ((int)item.time);
		Singleton<UIMgr>.singleton.Close (Singleton<UIMgr>.singleton.Find ("mengyan"));
	    }
	    break;
	case LangRenSha_Stage.Stage_End_Talk: {
		TurnStopVideo ();
		StopTalkAudio ();
		mBattleIcons.ClearApplyPolice (mPolicePos);
	    }
	    break;
	case LangRenSha_Stage.Stage_End_Talk_Over: {
		TurnStopVideo ();
		StopTalkAudio ();
		record_ui.AddRecord (item.text);
	    }
	    break;
	case LangRenSha_Stage.Stage_Battle_End: {
		record_ui.AddRecord (item.text);
		Singleton<UIMgr>.singleton.Close (Singleton<UIMgr>.singleton.Find ("mengyan"));
	    }
	    break;
	// Returning to ready copies the seat map into the result model. If the win/lose window is
	// still open, the battle data is fetched and that window is replaced with the result UI.
	// Seats, buttons, room info and records are then reset for the next round.
	case LangRenSha_Stage.Stage_Begin_Ready: {
		global::CSingleton<GameresultModel>.Instance.mPlayerDic.Clear ();
		foreach (var v in mPlayerDic)
		global::CSingleton<GameresultModel>.Instance.mPlayerDic.Add (v.Key , v.Value);
		Window win = Singleton<UIMgr>.singleton.Find ("winlose");
		if (win != null) {
		    Player.Me.SendR ("GetBattleDatas").OnResult = obj => {
			Dictionary<int , int> _obj = obj as Dictionary<int , int>;
			if (_obj == null) {
			    return;
			}
			global::CSingleton<GameresultModel>.Instance.m_dic = _obj;
			win.Close ();
			Singleton<UIMgr>.singleton.Open ("GameresultUI" , null);
		    };
		}
		foreach (var v in mPlayerDic) {
		    v.Value.icon.ResetIcon (false);
		}
		Player.Me.invite_List.Clear ();
		talk_ui.gameObject.SetActive (true);
		dead_text.gameObject.SetActive (false);
		shipiao_btn.interactable = false;
		talk_ui.ready_btn.SetActive (true);
		talk_ui.cancel_ready_btn.SetActive (false);
		invite_btn.SetActive (true);
		daojishi_ui.SetActive (false);
		talk_ui.start_btn.SetActive (false);
		talk_ui.cancel_start_btn.SetActive (false);
		down_anim.Play ("talkuiup");
		talk_ui.SetPlayer (this.curPlayer);
		talk_ui.SetRoomData (mRoomID , mPassword , mRoomRes.player_count);
		SetRoomData ();
		day_txt.text = Singleton<ClientString>.singleton.GetClientString (30045);
		mDay = 0;
		SetOwner (mOwnerPos);
		FaceUCore.config = null;

		record_ui.Clear ();
	    }
	    break;
	// The exit stage clears the battle net singleton and creates the home scene.
	case LangRenSha_Stage.Stage_Exit: {

		if (Game.Battles.Objects.ClientBattleNet.singleton != null) {
		    Game.Battles.Objects.ClientBattleNet.singleton.ClearSingleton ();
		}
		Game.Battles.Scenes.SceneMgr.singleton.CreateHomland (false);
	    }
	    break;
	}
    }

    public void SetRoomData ()
    {
	// The password row is shown only for rooms created by a player.
	room_id.text = mRoomID.ToString ();
	password.text = mPassword.ToString ();
	room_pwd_data.SetActive (mIsCreate);

	room_message.SetActive (true);
    }

    /// <summary>
    /// Stops the speaker video and forgets the current and next speakers. Role icon visibility then
    /// follows the player's toggle again.
    /// </summary>
    public void TurnStopVideo ()
    {
	scene.TurnStopVideo ();
	mTalkPos = -1;
	mNextPos = -1;
	mBattleIcons.RoleIcon (mShowRole);
    }

    /// <summary>
    /// Starting a stage countdown clears any skill countdown, so the stage value is displayed at
    /// once.
    /// </summary>
    private void SetStageTime (int time)
    {
	mSkillTime = 0;
	mStageTime = time;
	mTimePass = 0;
	time_txt.color = Color.white;
	if (mStageTime <= 0) {
	    time_txt.text = string.Empty;
	} else {
	    time_txt.text = mStageTime.ToString () + "s";
	}
    }

    /// <summary>
    /// The skill countdown runs on top of the stage countdown, which keeps ticking unseen
    /// underneath.
    /// </summary>
    private void SetSkillTime (int time)
    {
	mSkillTime = time;
	mTimePass = 0;
	time_txt.color = Color.white;
	if (mSkillTime <= 0) {
	    time_txt.text = string.Empty;
	} else {
	    time_txt.text = mSkillTime.ToString () + "s";
	}
    }


    private void PoliceApply ()
    {
	// The candidate icon is set locally before the request goes out; PlayerPoliceGiveUp and
	// PoliceList keep other seats in step.
	mIsApplyPolice = true;
	mMyInfo.icon.SetApplyPolice (true);
	if (Game.Battles.Scenes.SceneMgr.singleton.curScene != null) {
	    Game.Battles.Scenes.SceneMgr.singleton.curScene.player.SendR ("PoliceApply");
	}
    }

    public void OnPoliceGiveUp ()
    {
	mIsApplyPolice = false;
	mMyInfo.icon.SetApplyPolice (false);
	if (Game.Battles.Scenes.SceneMgr.singleton.curScene != null) {
	    Game.Battles.Scenes.SceneMgr.singleton.curScene.player.SendR ("PoliceGiveUp");
	}

	giveup_btn.SetActive (false);
    }

    public void OnTalkEnd ()
    {
	if (Game.Battles.Scenes.SceneMgr.singleton.curScene != null) {
	    Game.Battles.Scenes.SceneMgr.singleton.curScene.player.SendR ("TalkEnd");
	}

	talk_end_btn.SetActive (false);
    }

    public void DeadList (List<int> list)
    {
	// Deaths are sorted by seat so the record lists them in order. Each dead seat is marked dead,
	// and its role is revealed when the room's show_role is 1.
	list.Sort ();
	StringBuilder str = new StringBuilder ();
	foreach (var v in list) {
	    BattlePlayerInfo info = GetPlayerInfo (v);
	    if (info == null) {
		continue;
	    }
	    info.data.dead = true;
	    info.icon.SetDead (true);
	    if (mRoomRes.show_role == 1) {
		info.icon.SetRole (info.ply_id);
	    }
	    if (str.Length > 0) {
		str.Append ("," + Singleton<ClientString>.singleton.GetClientString (10052 , v));
	    } else {
		str.Append (Singleton<ClientString>.singleton.GetClientString (10052 , v));
	    }
	}
	// Deaths are written to the record under 10213 in the kill-result stage and 10214 in the
	// vote-out stage; other stages write nothing here.
	if (list.Count > 0) {
	    if (mCurStage == LangRenSha_Stage.Stage_Kill_Result) {
		record_ui.AddRecord (10213 , str);
	    } else if (mCurStage == LangRenSha_Stage.Stage_Vote_Out) {
		record_ui.AddRecord (10214 , str);
	    }
	}

	// Only counts of zero, one and two change the result panel. Zero gives the safe-night tip with
	// audio 17 after a kill result, or the nobody-out panel after a vote.
	if (list.Count == 1) {
	    var info = GetPlayerInfo (list [0]);
	    if (info != null) {
		player_rst_ui.AddMiddleIcon (list [0] , info.icon.Icon.texture , 10017);
	    }
	    player_rst_ui.gameObject.SetActive (true);
	} else if (list.Count == 2) {
	    var left_info = GetPlayerInfo (list [0]);
	    var right_info = GetPlayerInfo (list [1]);
	    if (left_info != null && right_info != null) {
		player_rst_ui.AddTwoIcon (list [0] , left_info.icon.Icon.texture ,
		    list [1] , right_info.icon.Icon.texture , 10017);
	    }
	    player_rst_ui.gameObject.SetActive (true);
	} else if (list.Count == 0) {
	    if (mCurStage == LangRenSha_Stage.Stage_Kill_Result) {
		safe_night.gameObject.SetActive (true);
		Singleton<AudioManager>.singleton.PlayAudio (17);
	    } else if (mCurStage == LangRenSha_Stage.Stage_Vote_Out) {
		player_rst_ui.NoIcon (10018);
		player_rst_ui.gameObject.SetActive (true);
	    }
	}

	vote_rst_ui.gameObject.SetActive (false);

	if (mMyInfo.dead) {
	    OnMeDead ();
	}
    }

    public void ToDayOrToNight ()
    {
	// Uses the enum order: stages from Day_To_Night up to, but not including, Night_To_Day count
	// as night. mIsNight makes the animation play only when the state flips.
	if (mCurStage >= LangRenSha_Stage.Stage_Day_To_Night && mCurStage < LangRenSha_Stage.Stage_Night_To_Day) {
	    if (!mIsNight) {
		mIsNight = true;
		anim.Play ("day");
	    }
	} else {
	    if (mIsNight) {
		mIsNight = false;
		anim.Play ("night");
	    }
	}
    }

    public void KillSelf ()
    {
	if (mMyInfo.dead) {
	    return;
	}
	if (Game.Battles.Scenes.SceneMgr.singleton.curScene != null) {
	    Game.Battles.Scenes.SceneMgr.singleton.curScene.player.SendR ("KillSelf");
	}
    }

    public void CloseChooseUI ()
    {
	// -1, -1 clears the skill and target selection on the seat icons.
	mBattleIcons.SetChoose (-1 , -1);
    }

    public void TalkOrderLeft ()
    {
	if (Game.Battles.Scenes.SceneMgr.singleton.curScene != null) {
	    // -1 and 1 are the two talk directions, matching the GetTalkPos(-1) and GetTalkPos(1)
	    // seats named in the prompt.
	    Game.Battles.Scenes.SceneMgr.singleton.curScene.player.SendR ("TalkOrder" , -1);
	}
    }

    public void TalkOrderRight ()
    {
	if (Game.Battles.Scenes.SceneMgr.singleton.curScene != null) {
	    Game.Battles.Scenes.SceneMgr.singleton.curScene.player.SendR ("TalkOrder" , 1);
	}
    }

    public void OpenChooseUI (int id , int skill_id = -1 , int opt_pos = -1)
    {
	// id selects a row of the fight UI table. A dead player without a skill only gets the panel's
	// text, with no buttons wired.
	var item = TableMgr.singleton._FightUI.GetItemByID (id);
	if (item == null) {
	    return;
	}
	choose_ui.Init (item , mMyInfo.dead);
	choose_ui.gameObject.SetActive (true);
	choose_bg.SetActive (true);
	if (daynight_ui.gameObject.activeSelf) {
	    daynight_ui.Close ();
	    night_opt_ui.gameObject.SetActive (false);
	}

	if (mMyInfo.dead && skill_id == -1) {
	    return;
	}

	var info = GetPlayerInfo (opt_pos);
	if (info != null) {
	    choose_ui.SetIcon (info.info , opt_pos);
	}

	bool enableRight = false; //是否启用右按钮

	// Skill 3 comes with a preset target. Right confirms it and left sends -1 (no target); both
	// reset the seat icons, and the target seat gets a highlight effect.
	if (skill_id == 3) {
	    choose_ui.OnRightBtnClick += () => {
		if (skill_id >= 0 && Game.Battles.Scenes.SceneMgr.singleton.curScene != null) {
		    Game.Battles.Scenes.SceneMgr.singleton.curScene.player.SendR ("UseSkill" , skill_id , opt_pos);
		}
		mBattleIcons.ResetIcon ();
	    };
	    choose_ui.OnLeftBtnClick += () => {
		if (skill_id >= 0 && Game.Battles.Scenes.SceneMgr.singleton.curScene != null) {
		    Game.Battles.Scenes.SceneMgr.singleton.curScene.player.SendR ("UseSkill" , skill_id , -1);
		}
		mBattleIcons.ResetIcon ();
	    };
	    enableRight = true;
	    BattlePlayerInfo target = GetPlayerInfo (opt_pos);
	    if (target != null) {
		target.icon.SetChoose (true , "Effects/Prefabs/head_effects_07");
	    }
	}

	// For any other skill the right button is disabled. Middle and left both send the skill with
	// target -1, and the target is picked on the seat icons instead.
	if (skill_id >= 0) {
	    choose_ui.EnableRightButton (enableRight);
	    choose_ui.OnMiddleBtnClick += () => {
		if (skill_id >= 0 && Game.Battles.Scenes.SceneMgr.singleton.curScene != null) {
		    Game.Battles.Scenes.SceneMgr.singleton.curScene.player.SendR ("UseSkill" , skill_id , -1);
		}
		mBattleIcons.ResetIcon ();
	    };
	    // skill 3 has its own left button above
	    if (skill_id != 3) {
		choose_ui.OnLeftBtnClick += () => {
		    if (skill_id >= 0 && Game.Battles.Scenes.SceneMgr.singleton.curScene != null) {
			Game.Battles.Scenes.SceneMgr.singleton.curScene.player.SendR ("UseSkill" , skill_id , -1);
		    }
		    mBattleIcons.ResetIcon ();
		};
	    }
	}

	// Panels that need a target make the seat icons selectable for this skill. Panels that do not
	// close on OK clear that selection when right is pressed.
	if (choose_ui.NeedTarget ()) {
	    mBattleIcons.SetChoose (skill_id , opt_pos);
	}
	if (!choose_ui.OkClose ()) {
	    choose_ui.OnRightBtnClick += () => {
		mBattleIcons.SetChoose (false);
	    };
	}
    }

    public void PlayerPoliceGiveUp (int pos)
    {
	if (!mPlayerDic.TryGetValue (pos , out var info)) {
	    return;
	}
	info.icon.SetApplyPolice (false);
	// A give-up from the local seat also clears the local candidate flag, so the next police
	// speech shows no give-up button.
	if (pos == mMyInfo.pos) {
	    mIsApplyPolice = false;
	}

	record_ui.AddRecord (10219 , pos);
    }

    public void PoliceList (List<int> list)
    {
	// Marks every listed candidate and writes one comma-separated record line. Seats not in
	// mPlayerDic are skipped.
	StringBuilder str = new StringBuilder ();
	foreach (var p in list) {
	    if (!mPlayerDic.TryGetValue (p , out var info)) {
		continue;
	    }
	    info.icon.SetApplyPolice (true);
	    if (str.Length > 0) {
		str.Append ("," + Singleton<ClientString>.singleton.GetClientString (10052 , p));
	    } else {
		str.Append (Singleton<ClientString>.singleton.GetClientString (10052 , p));
	    }
	}

	record_ui.AddRecord (10211 , str);
    }

    public void PlayerGroup (int pos , int group)
    {
	if (!mPlayerDic.TryGetValue (pos , out var info)) {
	    return;
	}
	info.icon.SetGroup (group);
	// Shows the checked seat's group on its icon and opens the check popup as the current UI.
	mCurUI = Singleton<UIMgr>.singleton.Open ("checkUI" , group);
	choose_ui.Close ();
    }

    public void PlayerKillSelf (int pos)
    {
	if (!mPlayerDic.TryGetValue (pos , out var info)) {
	    return;
	}
	// Unlike DeadList, a self-kill always reveals the role, whatever show_role is. It also ends
	// the stage countdown and the speaker video.
	info.data.dead = true;
	info.icon.SetDead (true);
	info.icon.SetRole (info.ply_id);

	player_rst_ui.AddMiddleIcon (pos , info.icon.Icon.texture , 10036);
	vote_rst_ui.gameObject.SetActive (false);
	player_rst_ui.gameObject.SetActive (true);
	chahua_ui.SetActive (false);

	SetStageTime (0);
	TurnStopVideo ();
	if (curPlayer == null) {
	    return;
	}
	// Stops the local microphone stream, because the speaking turn ends with the self-kill.
	curPlayer.SendR ("StopAudio");

	if (mMyInfo.dead) {
	    OnMeDead ();
	}

	record_ui.AddRecord (10215 , pos);
    }

    private void OnMeDead ()
    {
	dead_text.SetActive (true);
    }

    public void StartSkill (int skill_id , int opt_pos , int opt_time = -1)
    {
	if (mCurUI != null) {
	    Singleton<UIMgr>.singleton.Close (mCurUI.window);
	}
	var item = TableMgr.singleton._Skill_Table.GetItemByID (skill_id);
	if (item == null) {
	    return;
	}
	// Dead players only get skills whose table row allows use after death (dead_use 1).
	if (mMyInfo.dead && item.dead_use != 1) {
	    return;
	}
	// A server-given time takes precedence over the table's time_limit.
	if (opt_time > 0) {
	    SetSkillTime (opt_time);
	} else {
	    if (item.time_limit > 0) {
		SetSkillTime ((int)item.time_limit);
	    }
	}

	// Skill 3 aimed at the local player's own seat on day 1 or later uses panel 23. With no
	// target, the table's no-target panel is used when it has one.
	if (skill_id == 3 && opt_pos == mMyInfo.pos && mDay >= 1) {
	    OpenChooseUI (23 , skill_id , opt_pos);
	} else {
	    if (opt_pos <= 0 && item.no_target_ui > 0) {
		OpenChooseUI (item.no_target_ui , skill_id , opt_pos);
	    } else {
		OpenChooseUI (item.ui , skill_id , opt_pos);
	    }
	}
    }

    public void PlayerVote (int type , List<int> list)
    {
	if (mCurUI != null) {
	    Singleton<UIMgr>.singleton.Close (mCurUI.window);
	}
	var item = TableMgr.singleton._Skill_Table.GetItemByID (type);
	if (item == null) {
	    return;
	}
	if (mMyInfo.dead && item.dead_use != 1) {
	    return;
	}
	if (item.time_limit > 0) {
	    SetSkillTime ((int)item.time_limit);
	}

	// Only the seats in list can be picked as vote targets.
	mBattleIcons.SetChoosePos (list);

	OpenChooseUI (item.ui , type);
    }

    public void VoteResult (Dictionary<int , List<int>> vote_dic , List<int> rst_list , bool is_police)
    {
	// Voter lists are sorted so each row shows voters in seat order.
	foreach (var kp in vote_dic) {
	    kp.Value.Sort ();
	}
	// Old vote rows are deleted before the new result is laid out.
	var childArray = vote_rst_ui.content.GetComponentsInChildren<VoteIconsUI> (true);
	for (int i = 0;i < childArray.Length;i++) {
	    resources.DeleteInstance (childArray [i].gameObject , false);
	}
	mBattleIcons.ClearApplyPolice (mPolicePos);
	// Targets are ordered by vote count, and ties go first to the target the police seat voted
	// for.
	vote_dic = vote_dic.OrderByDescending (o => o.Value.Count).ThenByDescending (o => o.Value.Contains (mPolicePos)).ToDictionary (p => p.Key , o => o.Value);

	foreach (var kp in vote_dic) {
	    // Key 0 holds players who voted for no one; it is drawn last as a give-up row.
	    if (kp.Key <= 0) {
		continue;
	    }
	    GameObject icon = resources.AddGameInstanceAsSubObject ("UI/zhandou/VoteIconsUI" , vote_rst_ui.content);
	    if (icon == null) {
		return;
	    }
	    VoteIconsUI icon_script = icon.GetComponent<VoteIconsUI> ();

	    if (icon_script == null) {
		return;
	    }
	    var target_info = GetPlayerInfo (kp.Key);
	    if (target_info == null) {
		continue;
	    }
	    icon_script.AddTargetIcon (target_info.icon.Pos.text , target_info.icon.Icon.texture);
	    // The police vote counts as one and a half. Three voters including the police seat show as
	    // "3.5".
	    if (kp.Value.Contains (mPolicePos)) {
		icon_script.count.text = Singleton<ClientString>.singleton.GetClientString (10029 , kp.Value.Count + ".5");
	    } else {
		icon_script.count.text = Singleton<ClientString>.singleton.GetClientString (10029 , kp.Value.Count);
	    }
	    icon_script.SetImgHeight (kp.Value.Count);
	    // One winning seat gets the police or the out badge. Several share a draw badge, and
	    // during the two vote-result stages their seat icons are also marked as drawn.
	    if (rst_list.Contains (kp.Key)) {
		if (rst_list.Count == 1) {
		    if (is_police) {
			icon_script.ShowPoliceIcon ();
		    } else {
			icon_script.ShowOutIcon ();
		    }
		} else {
		    icon_script.ShowDrawIcon ();
		    if (mCurStage == LangRenSha_Stage.Stage_Police_Vote_Result || mCurStage == LangRenSha_Stage.Stage_Vote_Result) {
			target_info.icon.SetDraw (true);
		    }
		}
	    }
	    int count = 0;
	    foreach (var p in kp.Value) {
		GameObject player_icon = resources.AddGameInstanceAsSubObject ("UI/zhandou/VoteIcon" , icon_script.content);
		if (player_icon == null) {
		    continue;
		}
		VoteIcon icon_pos = player_icon.GetComponent<VoteIcon> ();
		if (icon_pos == null) {
		    continue;
		}
		var info = GetPlayerInfo (p);
		if (info == null) {
		    continue;
		}
		if (p == mPolicePos) {
		    icon_pos.Police.SetActive (true);
		}
		icon_pos.Pos.text = info.icon.Pos.text;
		count++;
	    }
	}
	List<int> ret = null;
	if (vote_dic.TryGetValue (0 , out ret)) {
	    GameObject icon = resources.AddGameInstanceAsSubObject ("UI/zhandou/VoteIconsUI" , vote_rst_ui.content);
	    if (icon == null) {
		return;
	    }
	    VoteIconsUI icon_script = icon.GetComponent<VoteIconsUI> ();
	    if (icon_script == null) {
		return;
	    }
	    icon_script.giveup_icon.gameObject.SetActive (true);
	    int count = 0;
	    foreach (var p in ret) {
		var info = GetPlayerInfo (p);
		if (info == null) {
		    continue;
		}
		GameObject player_icon = resources.AddGameInstanceAsSubObject ("UI/zhandou/VoteIcon" , icon_script.content);
		if (player_icon == null) {
		    continue;
		}
		VoteIcon icon_pos = player_icon.GetComponent<VoteIcon> ();
		if (icon_pos == null) {
		    continue;
		}
		if (p == mPolicePos) {
		    icon_pos.Police.SetActive (true);
		}
		icon_pos.Pos.text = info.icon.Pos.text;
		count++;
	    }
	    // The give-up row shows the number of voters actually drawn; unknown seats are left out.
	    icon_script.count.text = Singleton<ClientString>.singleton.GetClientString (10030 , count);
	    icon_script.SetImgHeight (count);
	}
	vote_rst_ui.ResetPos ();

	vote_rst_ui.gameObject.SetActive (true);
	// Enables the button that asks the server to show the votes again; BattleStage disables it at
	// ready.
	shipiao_btn.interactable = true;
    }

    public void PolicePlayer (int pos)
    {
	SetPolice (pos);

	var info = GetPlayerInfo (pos);
	if (info != null) {
	    police_rst_ui.AddMiddleIcon (pos , info.icon.Icon.texture , 10019);
	} else {
	    police_rst_ui.NoIcon (10020);
	}

	vote_rst_ui.gameObject.SetActive (false);
	police_rst_ui.gameObject.SetActive (true);
    }

    private void SetPolice (int pos)
    {
	// Only the given seat keeps the police flag.
	foreach (var v in mPlayerDic) {
	    if (v.Key == pos) {
		v.Value.police = true;
	    } else {
		v.Value.police = false;
	    }
	}
	mBattleIcons.PlayerPolice (pos);
	// The first police pick writes record 10212, and a handover from a seat above zero writes
	// 10216 with the old and new seats. Example: -1 then 4 logs 10212, then 4 to 7 logs 10216. A
	// pos of 0 or less writes no record.
	if (pos > 0) {
	    if (mPolicePos < 0) {
		record_ui.AddRecord (10212 , pos);
	    } else if (mPolicePos > 0) {
		record_ui.AddRecord (10216 , mPolicePos , pos);
	    }
	}
	mPolicePos = pos;
    }

    public void SetOwner (int pos)
    {
	mOwnerPos = pos;
	// The owner seat is always stored, but the owner crown and start buttons are only touched
	// during the ready stage.
	if (mCurStage != LangRenSha_Stage.Stage_Begin_Ready) {
	    return;
	}

	mBattleIcons.PlayerOwner (mOwnerPos);

	if (mOwnerPos == mMyInfo.pos) { //如果是房主
	    if (mIsCreate) {//并且是创建的房间
		// The owner of a player-created room sees start while no world match is running, and
		// cancel while one is.
		talk_ui.start_btn.SetActive (!mWorldMatch);
		talk_ui.cancel_start_btn.SetActive (mWorldMatch);
	    } else {
		talk_ui.start_btn.SetActive (false);
		talk_ui.cancel_start_btn.SetActive (false);
	    }
	} else {
	    talk_ui.start_btn.SetActive (false);
	    talk_ui.cancel_start_btn.SetActive (false);
	}
    }

    public void PlayerTalk (int pos , float time , int next_pos)
    {
	// A new speaker resets the one-per-turn add-time flag and the talk ban, and restarts the stage
	// countdown at their talk time.
	mTalkPos = pos;
	mNextPos = next_pos;
	SetStageTime ((int)time);
	mIsAddTime = false;
	mForbidTalk = false;
	mBattleIcons.PlayerTalk (pos , time);
	choose_ui.Close ();

	stage_txt.text = Singleton<ClientString>.singleton.GetClientString (10063 , pos);

	if (mCurUI != null) {
	    mCurUI.Close ();
	}

	// The panel depends on who speaks. The speaker gets panel 21 with the end button, and a police
	// candidate speaker gets panel 22 with give-up as well. A listener who applied for police gets
	// panel 10 with give-up. Role icons are hidden while the local player speaks.
	if ((mCurStage == LangRenSha_Stage.Stage_Player_Talk || mCurStage == LangRenSha_Stage.Stage_Dead_Talk) && pos == mMyInfo.pos) {
	    OpenChooseUI (21);
	    talk_end_btn.SetActive (true);
	    mBattleIcons.RoleIcon (false);
	} else if (mCurStage == LangRenSha_Stage.Stage_Police_Player) {
	    if (pos == mMyInfo.pos) {
		mBattleIcons.RoleIcon (false);
		if (mIsApplyPolice) {
		    OpenChooseUI (22);
		    giveup_btn.SetActive (true);
		    talk_end_btn.SetActive (true);
		} else {
		    OpenChooseUI (21);
		    talk_end_btn.SetActive (true);
		}
	    } else {
		if (mIsApplyPolice) {
		    OpenChooseUI (10);
		    giveup_btn.SetActive (true);
		}
		talk_end_btn.SetActive (false);
	    }
	} else {
	    mBattleIcons.RoleIcon (mShowRole);

	    talk_end_btn.SetActive (false);
	}

	// When the room allows interjections, living listeners get the interject button and the
	// speaker gets the mic close button; dead listeners get neither.
	if (mRoomRes.can_talk == 1) {
	    if (mTalkPos != mMyInfo.pos && !mMyInfo.dead) {
		chahua_ui.SetActive (true);
		chahua_btn.SetActive (true);
		chahua_night_btn.SetActive (false);
		chahua_close_btn.SetActive (false);
		chahua_open_btn.SetActive (false);
	    } else if (mTalkPos == mMyInfo.pos) {
		chahua_ui.SetActive (true);
		chahua_btn.SetActive (false);
		chahua_night_btn.SetActive (false);
		chahua_close_btn.SetActive (true);
		chahua_open_btn.SetActive (false);
	    } else {
		chahua_ui.SetActive (false);
	    }
	} else {
	    chahua_ui.SetActive (false);
	}

	if (mStartVedio) {
	    mStartVedio = false;
	    StartVedioUI ();
	}
	// Video commands are only built when the scene has a video object.
	if (scene.video != null) {
	    StartVideo (pos , next_pos);
	}

    }

    private void StartVideo (int pos , int next_pos)
    {
	// Ends the previous video and preview commands, so only one of each is running.
	if (scene.showVideoCmd != null) {
	    scene.showVideoCmd.ToEnd ();
	    scene.showVideoCmd = null;
	}

	if (scene.showLocalPreviewVideoCmd != null) {
	    scene.showLocalPreviewVideoCmd.ToEnd ();
	    scene.showLocalPreviewVideoCmd = null;
	}
	// The next speaker sees their own camera in the small preview if they are in video mode; in
	// audio mode they see the no-video icon.
	if (next_pos > 0 && next_pos == mMyInfo.pos) {
	    if (Player.Me.data.baseInfo.game_mode == (int)GameModeType.GameMode_Video) {
		scene.showLocalPreviewVideoCmd = scene.commandSet.AddCommand<ShowLocalVideoCmd> (new ShowLocalVideoCmd {
		    image = my_video_small_ui ,
			    ui = this ,
			    battlePly = mMyInfo
		});
	    } else {
		no_video_small_ui.SetActive (true);
	    }
	} else {
	    no_video_small_ui.SetActive (false);
	}

	mPlayerDic.TryGetValue (pos , out var _target);
	if (_target == null) {
	    return;
	}

	// A remote speaker is pulled from the network, and the no-video cover shows when they are in
	// audio mode. The local speaker uses the camera with conversion and face detection, plus a tip
	// when the local player is in audio mode.
	if (pos != mMyInfo.pos) {
	    //本地玩家以及发言者非本地玩家
	    scene.showVideoCmd = scene.commandSet.AddCommand<ShowVideoCmd> (new ShowVideoCmd {
		ui = this ,
		    info = _target
	    });

	    video_tips_ui.SetActive (false);

	    no_video_ui.SetActive (_target.info.game_mode == (int)GameModeType.GameMode_Audio);
	} else {
	    scene.showVideoCmd = scene.commandSet.AddCommand<ShowLocalVideoCmd> (new ShowLocalVideoCmd {
		image = my_video_big_ui ,
		    ui = this ,
		    battlePly = _target ,
		    useConvertUser = true ,
		    useDetectFace = true
	    });

	    video_tips_ui.SetActive (Player.Me.data.baseInfo.game_mode == (int)GameModeType.GameMode_Audio);
	    no_video_ui.SetActive (false);
	}
    }

    public void TalkOrder (int order)
    {
	// Only the order is stored here.
	mTalkOrder = order;
    }

    public void PlayerOfflineTalk (int pos , float time)
    {
	mBattleIcons.PlayerOfflineTalk (pos , time);
    }

    public BattlePlayerInfo GetPlayerInfo (int pos)
    {
	if (mPlayerDic.TryGetValue (pos , out var info)) {
	    return info;
	}
	return null;
    }

    public void BattleOver (int win_group , BattleRecords record)
    {
	// The win/lose window receives whether the local role's group matches the winning group.
	var p_res = TableMgr.singleton._Player_Table.GetItemByID (mMyInfo.ply_id);
	if (p_res == null) {
	    return;
	}

	var win = Singleton<UIMgr>.singleton.Open ("winlose" , p_res.group == win_group) as WinloseUI;
	// Players at or above the room's exp_level (when it is above zero) are told they earn no
	// experience.
	if (win != null && mRoomRes.exp_level > 0 && Player.Me.baseInfo.level >= mRoomRes.exp_level) {
	    win.ShowNoExp ();
	}
	// Group 1 and group 2 each set the victory type and play their own sound; any other value sets
	// neither.
	if (win_group == 1) {
	    CSingleton<GameresultModel>.Instance.victoryType = EVictory.GoodManVictory;
	    Singleton<AudioManager>.singleton.PlayAudio (15); //狼人杀 好人方获胜音效
	} else if (win_group == 2) {
	    CSingleton<GameresultModel>.Instance.victoryType = EVictory.WolfVictory;
	    Singleton<AudioManager>.singleton.PlayAudio (14); //狼人杀 狼人方获胜音效
	}
	talk_ui.SetRecord (record);
	// The scene's battleStart flag is cleared once the result is shown.
	scene.battleStart = false;
    }

    public void KillPlayer (int ply_pos , int kill_pos)
    {
	if (!mPlayerDic.TryGetValue (ply_pos , out var info)) {
	    return;
	}
	info.icon.SetKill (kill_pos);
    }

    public void PlayerOnLine (int ply_pos , bool is_online)
    {
	if (!mPlayerDic.TryGetValue (ply_pos , out var info)) {
	    return;
	}
	info.icon.SetOnline (is_online);
	// The talk UI is refreshed from curPlayer after an online change.
	talk_ui.SetPlayer (this.curPlayer);
    }

    public void SkillOptEnd ()
    {
	// A skill time of zero makes Update fall back to the stage countdown on the next tick.
	mSkillTime = 0;

	if (mCurUI != null) {
	    Singleton<UIMgr>.singleton.Close (mCurUI.window);
	}
	choose_ui.Close ();
	choose_bg.SetActive (false);
    }

    public void StopTalkAudio ()
    {
	down_anim.Play ("talkuidown");
    }

    private void StartVedioUI ()
    {
	// The intro view is opened once and reused, and replayed on each later call.
	if (mStartVedioUI == null) {
	    mStartVedioUI = Singleton<UIMgr>.singleton.Open ("StartVedioUI" , null) as StartVedioUI;
	}

	mStartVedioUI.Play ();
    }

    public bool inMeTalk ()
    {
	return mTalkPos == mMyInfo.pos;
    }

    public void ShowCurPlayerVideo ()
    {
	// Only replays video when there is a current speaker.
	if (mTalkPos >= 0) {
	    StartVideo (mTalkPos , mNextPos);
	}
    }

    public void PlayerExitBattle (int ply_pos)
    {
	if (!mPlayerDic.TryGetValue (ply_pos , out var info)) {
	    return;
	}
	info.icon.SetLeave ();
    }

    public void UpdatePlayerState (List<PlayerBattleState> state_list)
    {
	// List index i holds the state of seat i+1.
	for (int i = 0;i < state_list.Count;i++) {
	    if (!mPlayerDic.TryGetValue (i+1 , out var info)) {
		continue;
	    }
	    if (state_list [i] == PlayerBattleState.Game_State) {
		info.icon.SetOnline (true);
	    } else if (state_list [i] == PlayerBattleState.Offline_State) {
		info.icon.SetOnline (false);
	    } else if (state_list [i] == PlayerBattleState.Leave_State) {
		info.icon.SetLeave ();
	    }
	}
    }

    private int GetTalkPos (int add)
    {
	// Collects the living seats, then steps from the local seat by add and wraps at both ends.
	// With living [1,3,5,8], seat 8 and +1 gives 1, and seat 1 and -1 gives 8.
	List<int> tpos = new List<int> (mPlayerDic.Count);
	foreach (var v in mPlayerDic) {
	    if (v.Value.dead) {
		continue;
	    }
	    tpos.Add (v.Key);
	}
	int pos = tpos.IndexOf (mMyInfo.pos) + add;
	if (pos >= tpos.Count) {
	    pos = 0;
	} else if (pos < 0) {
	    pos = tpos.Count - 1;
	}
	return tpos [pos];
    }

    public void SetJoinVideoSn (int pos , string sn)
    {
	MyLog.Log.Invoke ("SetJoinVideoSn pos:{0}.sn:{1},audio start:{2}" , pos , sn , scene.startAudio);
	if (!mPlayerDic.TryGetValue (pos , out var info)) {
	    return;
	}

	var old_sn = info.data.video_sn;
	info.data.video_sn = sn;

	// A changed stream id restarts that player's audio pull. If they are the current or next
	// speaker, the video is rebuilt so it uses the new stream.
	if (old_sn != sn) {
	    scene.StartPullPlayerSound (info.player , true);

	    if (mTalkPos == pos || mNextPos == pos) {
		ShowCurPlayerVideo ();
	    }
	}
    }

    public void OnSystemClick ()
    {
	if (mCurUI != null) {
	    mCurUI.Close ();
	}
	mCurUI = Singleton<UIMgr>.singleton.Open ("BattleSystemUI" , this);
    }

    public void OnExitClick ()
    {
	if (mMyInfo == null) {
	    return;
	}
	// Leaving mid-game is allowed only for dead players or during the ready stage; anyone else
	// gets tip 50082. After confirmation the client leaves only if the server replies true.
	if (mMyInfo.dead || (mCurStage == LangRenSha_Stage.Stage_Begin_Ready)) {
	    var custom = new MessgeBoxRequest (12 , true);
	    Singleton<MessageBoxMgr>.singleton.Open (custom);
	    custom.MessageBoxEvent += (MessgeBoxRequest.eEvent _Event) => {
		if (_Event == MessgeBoxRequest.eEvent.eEventOK) {
		    if (Game.Battles.Scenes.SceneMgr.singleton.curScene != null
			&& Game.Battles.Scenes.SceneMgr.singleton.curScene.player != null) {
			Game.Battles.Scenes.SceneMgr.singleton.curScene.player.SendR ("ExitBattle").OnResult += ret => {
			    if (!(bool)ret) {
				return;
			    }

			    RecordExitEvent ();

			    if (Game.Battles.Objects.ClientBattleNet.singleton != null) {
				Game.Battles.Objects.ClientBattleNet.singleton.ClearSingleton ();
			    }
			    Game.Battles.Scenes.SceneMgr.singleton.CreateHomland (false);
			};
		    }
		}
	    };
	} else {
	    Singleton<TipMgr>.singleton.ShowItem (Singleton<ClientString>.singleton.GetClientString (50082));
	}
    }

    void RecordExitEvent ()
    {
	Dictionary<string , object> record = new Dictionary<string , object> ();
	record.Add ("account" , Player.Me.baseInfo.account);
	record.Add ("scene_id" , scene.guid.ToString ());
	// The log entry records the account, scene id, death state and platform id under
	// ClickExitBattle.
	record.Add ("is_dead" , mMyInfo.dead);
	record.Add ("platformid" , Singleton<PlatformMgr>.singleton.curSDK.platform.id);
	Singleton<UnityLogMgr>.singleton.WriteLog ("ClickExitBattle" , record);
    }

    public void OnFaceuClick ()
    {
	if (mCurUI != null) {
	    mCurUI.Close ();
	}
	// The down bar and interjection buttons are hidden while the popup is open. OnCurUIClose
	// brings them back when it closes.
	mCurUI = Singleton<UIMgr>.singleton.Open ("mengyan" , null);
	down_ui.SetActive (false);
	chahua_btns_ui.SetActive (false);
	mCurUI.OnClose += OnCurUIClose;
    }

    void OnCurUIClose (View view)
    {
	down_ui.SetActive (true);
	chahua_btns_ui.SetActive (true);
    }

    public void OnBackgroundClick ()
    {
	mBattleIcons.ResetIcon ();
    }

    public void OnClickGift ()
    {
	// Gifts go to the current speaker; the call does nothing when nobody is speaking.
	var info = GetPlayerInfo (mTalkPos);
	if (info == null) {
	    return;
	}

	if (mCurUI != null) {
	    mCurUI.Close ();
	}
	mCurUI = Singleton<UIMgr>.singleton.Open ("GiftGiveUI" , info.info);

	down_ui.SetActive (false);
	chahua_btns_ui.SetActive (false);
	mCurUI.OnClose += OnCurUIClose;
    }

    public void OnTalkExitClick ()
    {
	// This exit path asks with message 36 and has no dead or stage check.
	var custom = new MessgeBoxRequest (36 , true);
	Singleton<MessageBoxMgr>.singleton.Open (custom);
	custom.MessageBoxEvent += (MessgeBoxRequest.eEvent _Event) => {
	    if (_Event == MessgeBoxRequest.eEvent.eEventOK) {
		if (Game.Battles.Scenes.SceneMgr.singleton.curScene != null) {
		    Game.Battles.Scenes.SceneMgr.singleton.curScene.player.SendR ("ExitBattle").OnResult += ret => {
			if (!(bool)ret) {
			    return;
			}

			RecordExitEvent ();

			if (Game.Battles.Objects.ClientBattleNet.singleton != null) {
			    Game.Battles.Objects.ClientBattleNet.singleton.ClearSingleton ();
			}
			Game.Battles.Scenes.SceneMgr.singleton.CreateHomland (false);
		    };
		}
	    }
	};
    }

    public void OnShowItemClick ()
    {
	if (mCurUI != null) {
	    mCurUI.Close ();
	}
	mCurUI = Singleton<UIMgr>.singleton.Open ("PropUI" , this);
    }

    public void OnSafeNightClick ()
    {
	safe_night.gameObject.SetActive (false);
    }

    public void OnCloseRoleClick ()
    {
	mShowRole = !mShowRole;
	// The speaker's own role icons stay hidden, so the toggle only applies at once when the local
	// player is not speaking; later calls to RoleIcon(mShowRole) pick it up.
	if (mTalkPos != mMyInfo.pos) {
	    mBattleIcons.RoleIcon (mShowRole);
	}
    }

    /// <summary>
    /// Both audio events are only logged here.
    /// </summary>
    public override void OnEvent (string sevent , object obj)
    {
	base.OnEvent (sevent , obj);
	switch (sevent) {
	case "PlayerStartAudio": {
		MyLog.Log.Invoke ("PlayerStartAudio,guid:{0}" , obj);
	    }
	    break;
	case "PlayerStopAudio": {
		MyLog.Log.Invoke ("PlayerStopAudio,guid:{0}" , obj);
	    }
	    break;
	}
    }

    public void AddBattlePlayer (Game.Battles.Objects.BasePlayer ply)
    {
	var data = ply.data as Game.Battles.Datas.PlayerBattleAsyncData;

	BattlePlayerInfo info = new BattlePlayerInfo ();
	// Builds the player's entry. If it has a seat above zero, that entry is bound to the seat's
	// icon, shows its dead, ready and online state, and is stored in mPlayerDic under its seat.
	// Every player's audio pull starts, with or without a seat.
	info.player = ply;
	info.enterRoomTime = data.enterRoomTime;
	if (info.pos > 0) {
	    info.icon = mBattleIcons.icon_list [info.pos - 1];
	    info.icon.SetPos (data.pos , data.info , data.customdata);
	    if (info.dead) {
		info.icon.SetDead (true);
		if (mRoomRes.show_role == 1) {
		    info.icon.SetRole (info.ply_id);
		}
	    }

	    info.icon.SetReady (data.is_ready);
	    if (data.state == PlayerBattleState.Game_State) {
		info.icon.SetOnline (true);
	    } else if (data.state == PlayerBattleState.Offline_State) {
		info.icon.SetOnline (false);
	    } else if (data.state == PlayerBattleState.Leave_State) {
		info.icon.SetLeave ();
	    }
	    mPlayerDic [info.pos] = info;
	    Resource360StoreHelper.GetIconTexure (resources , info.icon.Icon , data.info.icon_id , data.info.customIcon);

	    double enterTime = 0;

	    MyLog.Log.Invoke ("entertest {0} " , data.enterRoomTime);
	    // For the local player: keep the entry, show their own role, center the seat layout on it
	    // and pick the night sounds. Role id 2 also sees every seat that shares the role.
	    if (info.info.guid == Player.Me.guid) {
		enterTime = data.enterRoomTime;
		mMyInfo = info;
		mMyInfo.icon.SetRole (mMyInfo.ply_id);
		mMyInfo.icon.SetMainPlayer ();

		mBattleIcons.SetPlayerPos (mMyInfo.pos);
		UpdateNightSound ();
		if (mMyInfo.ply_id == 2) {
		    foreach (var kp in mPlayerDic.Values) {
			if (kp.ply_id == mMyInfo.ply_id) {
			    kp.icon.SetRole (kp.ply_id);
			}
		    }
		}

		// The local stream id is cleared, so a later SetJoinVideoSn with a real id counts as a
		// change.
		mMyInfo.data.video_sn = string.Empty;

		if (mMyInfo.dead) {
		    OnMeDead ();
		}

	    }

	}

	scene.StartPullPlayerSound (ply , true);
    }

    private bool isLastOne (double time , Guid guid)
    {
	if (mPlayerDic.Count == 0) {
	    return true;
	}
	foreach (var kp in mPlayerDic) {
	    if (time > kp.Value.enterRoomTime) {
		return true;
	    }
	}
	return false;
    }

    public void CreateItem (PlayerBattleAsyncData info)
    {
	// Only avatar rows with rare above zero spawn an entry effect. It is placed on the
	// least-crowded lane found by InsertObj.
	var item = TableMgr.singleton._Avatar_Table.GetItemByID (info.customdata.m_nEnterRoomEffectId);
	if (item != null) {
	    if (item.rare > 0) {
		GameObject go = resources.AddGameInstanceAsSubObject (item.path , m_parent.transform);
		if (go) {
		    TextItem ht = go.GetComponent<TextItem> ();
		    int pos = InsertObj (go);
		    if (ht) {
			ht.SetPosType (pos , info);
		    }
		}
	    }
	}
    }

    public void PlayerChars (Dictionary<int , int> char_dic)
    {
	foreach (var v in char_dic) {
	    var info = GetPlayerInfo (v.Key);
	    if (info == null) {
		continue;
	    }
	    // Roles are assigned by seat. The local player's icon and night sounds are refreshed as
	    // soon as their own seat is set.
	    info.data.ply_id = v.Value;
	    if (info.info.guid == Player.Me.guid) {
		mMyInfo.icon.SetRole (mMyInfo.ply_id);
		UpdateNightSound ();
	    }
	}
	if (mMyInfo.ply_id == 2) {
	    foreach (var kp in mPlayerDic.Values) {
		if (kp.ply_id == mMyInfo.ply_id) {
		    kp.icon.SetRole (kp.ply_id);
		}
	    }
	}
	// Shows the local role popup as the current UI after the roles are assigned.
	mCurUI = Singleton<UIMgr>.singleton.Open ("PlayerRoleUI" , mMyInfo.ply_id);
    }

    void UpdateNightSound ()
    {
	if (mMyInfo == null) {
	    return;
	}
	// Picks the night table row for the local role id and this room id. If several rows match, the
	// last one wins.
	foreach (var table in TableMgr.singleton.night_table.getEnumeratorT()) {
	    if (table.profession == mMyInfo.ply_id && table.inning == mRoomRes.id) {
		mNightSound = table;
	    }
	}
    }
    public void PlayerBattleReady (int ply_pos , bool ready)
    {
	if (!mPlayerDic.TryGetValue (ply_pos , out var info)) {
	    return;
	}
	info.icon.SetReady (ready);

	// The local ready buttons swap so only the opposite action is offered.
	if (ply_pos == mMyInfo.pos) {
	    if (!ready) {
		talk_ui.ready_btn.SetActive (true);
		talk_ui.cancel_ready_btn.SetActive (false);
	    } else {
		talk_ui.ready_btn.SetActive (false);
		talk_ui.cancel_ready_btn.SetActive (true);
	    }
	}
    }

    public void PlayerRemove (int ply_pos)
    {
	// Being removed sends the local player home, and tip 50079 is shown 0.3 s later once the home
	// scene is up.
	if (ply_pos == mMyInfo.pos) {

	    if (Game.Battles.Objects.ClientBattleNet.singleton != null) {
		Game.Battles.Objects.ClientBattleNet.singleton.ClearSingleton ();
	    }
	    Game.Battles.Scenes.SceneMgr.singleton.CreateHomland (false);
	    int nowTimeSeconds = TimeMgr.singleton.second;
	    GameMain.singleton.invoker.Invoke (0.3f , () => {
		Singleton<TipMgr>.singleton.ShowItem (Singleton<ClientString>.singleton.GetClientString (50079));
	    });
	    return;
	}
	if (!mPlayerDic.TryGetValue (ply_pos , out var info)) {
	    return;
	}
	// The icon is reset as empty before the seat entry is dropped.
	info.icon.ResetIcon (true);

	mPlayerDic.Remove (ply_pos);
    }

    public void OnApplicationPause (bool isPause)
    {
	// Unity calls this on pause and resume. Going to background stops the video and all audio
	// pulls; coming back restarts the pulls and rebuilds the speaker video.
	if (isPause) {
	    scene.TurnStopVideo ();
	    scene.StopAllPulls ();
	} else {
	    scene.StartAllPulls ();
	    ShowCurPlayerVideo ();
	}
    }

    public void RemovePlayer (Game.Battles.Objects.BasePlayer obj)
    {
	int pos = obj.data.pos;

	if (pos == mMyInfo.pos) {
	    if (Game.Battles.Objects.ClientBattleNet.singleton != null) {
		Game.Battles.Objects.ClientBattleNet.singleton.ClearSingleton ();
	    }
	    Game.Battles.Scenes.SceneMgr.singleton.CreateHomland (false);

	    return;
	}

	if (!mPlayerDic.TryGetValue (pos , out var info)) {
	    return;
	}
	info.icon.ResetIcon (true);

	mPlayerDic.Remove (pos);
    }

    public void StartWorldMatch (bool start)
    {
	mWorldMatch = start;
	// Only the owner of a player-created room sees these buttons change.
	if (mOwnerPos == mMyInfo.pos) { //如果是房主
	    if (mIsCreate) {//并且是创建的房间
		talk_ui.start_btn.SetActive (!mWorldMatch);
		talk_ui.cancel_start_btn.SetActive (mWorldMatch);
	    }
	}
    }

    public void PlayerGiveGift (int from_ply , int to_ply , GameItemType type , int gift_id)
    {
	if (!mPlayerDic.TryGetValue (from_ply , out var info)) {
	    return;
	}
	info.icon.ShowGift (type , gift_id);
    }

    public void PlayerGiveItem (int from_ply , int to_ply , GameItemType type , int gift_id)
    {
	if (!mPlayerDic.TryGetValue (from_ply , out var info)) {
	    return;
	}

	// Only face items are animated, and only between two different known seats. Sending to oneself
	// shows tip 60014.
	if (type != GameItemType.Face) {
	    return;
	}

	Debug.Log ("发送表情");

	if (!mPlayerDic.TryGetValue (to_ply , out var targetInfo)) {

	    return;
	}

	if (info.pos != targetInfo.pos) {
	    SendExpression (info.pos , targetInfo.pos , gift_id);
	} else {
	    Singleton<TipMgr>.singleton.ShowItem (Singleton<ClientString>.singleton.GetClientString (60014));
	    Debug.Log ("自己不能发给自己");
	}
    }

    public void SendChangeGameMode ()
    {
	// Tells the server the local player's current game mode; PlayerChangeGameMode then updates the
	// entry that StartVideo reads.
	curPlayer.SendR ("PlayerChangeGameMode" , Player.Me.data.baseInfo.game_mode);//通知服务器改变游戏模式
    }

    public void PlayerChangeGameMode (int ply_pos , int mode)
    {
	var info = GetPlayerInfo (ply_pos);
	if (info == null) {
	    return;
	}

	info.info.game_mode = mode;
    }

    public bool IsCanAddTime ()
    {
	if (mIsAddTime) {
	    return false; //本轮加时过了
	} else {
	    return true;
	}
    }

    public void AddPlayerTalkTime (int from_ply , int to_ply , int time)
    {
	BattlePlayerInfo to_info = GetPlayerInfo (to_ply);

	if (to_info == null) {
	    return;
	}
	// Extends the running countdown directly, so the speaker keeps talking without a restart. The
	// flag blocks further additions in this turn.
	mStageTime += time;
	mIsAddTime = true;
	to_info.icon.AddTalkTime (time);
	record_ui.AddRecord (12020 , from_ply);
	if (to_ply == from_ply) {
	    Singleton<TipMgr>.singleton.ShowItem (Singleton<ClientString>.singleton.GetClientString (11037 , from_ply));
	} else {
	    Singleton<TipMgr>.singleton.ShowItem (Singleton<ClientString>.singleton.GetClientString (11038 , from_ply));
	}

    }

    void OnRemovePlayerClick (int pos)
    {
	// Only the owner may kick a seat; anyone else gets tip 50084.
	if (mMyInfo.pos != mOwnerPos) {
	    Singleton<TipMgr>.singleton.ShowItem (Singleton<ClientString>.singleton.GetClientString (50084));
	    return;
	}

	if (curPlayer != null) {
	    curPlayer.SendR ("RemovePlayer" , pos);
	}
    }

    void OnTipoffPlayerClickIconClick (int pos , PlayerInfo info)
    {
	// Opens the report popup and tells it which seat is reported.
	var view = Singleton<UIMgr>.singleton.Open ("reportUI" , info) as TipoffUI;
	if (view) {
	    view.setPlayerIndex (pos);
	}
    }

    public void ForbidPlayerTalk (int pos , bool is_forbid)
    {
	mForbidTalk = is_forbid;
    }

    public void OnTalkPressDown ()
    {
	// While the talk ban is set, pressing talk shows tip 60100 and sends nothing.
	if (mForbidTalk) {
	    Singleton<TipMgr>.singleton.ShowItem (Singleton<ClientString>.singleton.GetClientString (60100));
	    return;
	}
	if (curPlayer == null) {
	    return;
	}
	curPlayer.SendR ("PlayAudio");
    }

    public void OnTalkPressUp ()
    {
	if (curPlayer == null) {
	    return;
	}

	curPlayer.SendR ("StopAudio");
    }

    public void OnChahuaOpen ()
    {
	// Opening the mic lifts the interjection ban and closing it sets the ban. The buttons swap
	// before the request is sent.
	chahua_open_btn.SetActive (false);
	chahua_close_btn.SetActive (true);
	if (curPlayer == null) {
	    return;
	}
	curPlayer.SendR ("ForbidTalk" , false);
    }

    public void OnChahuaClose ()
    {
	chahua_open_btn.SetActive (true);
	chahua_close_btn.SetActive (false);
	if (curPlayer == null) {
	    return;
	}
	curPlayer.SendR ("ForbidTalk" , true);
    }

    //表情按钮点击
    void ExpressionOnClick ()
    {
	// The expression popup targets the current speaker through the shared expression model.
	BattlePlayerInfo mInfo = GetPlayerInfo (mTalkPos);
	if (mInfo == null) {
	    return;
	}

	CSingleton<ExpressionModel>.Instance.playerInfo = mInfo.info;
	mCurUI = Singleton<UIMgr>.singleton.Open ("ExpressionUI" , null);

	down_ui.SetActive (false);
	chahua_btns_ui.SetActive (false);
	mCurUI.OnClose += OnCurUIClose;
    }

    public void OnShipiaoClick ()
    {
	if (Game.Battles.Scenes.SceneMgr.singleton.curScene != null) {
	    Game.Battles.Scenes.SceneMgr.singleton.curScene.player.SendR ("ShowVote");
	}
    }

    public void OnAddTimeClick ()
    {
	// Uses an owned add-time item when there is one, otherwise charges the price. It relies on
	// mItems and jiashi_res having been filled by the GetPlayerItem reply. After a successful
	// CostItem the displayed count drops by one, and at zero it switches to the price label.
	// Example: 2 owned shows X1 after one use.
	if (mIsAddTime) {
	    return;
	}
	if (!mItems.TryGetValue (2 , out int num)) {
	    num = 0;
	}
	if (num <= 0 && Player.Me.baseInfo.rmb < jiashi_res.price) {
	    Singleton<TipMgr>.singleton.ShowItem (Singleton<ClientString>.singleton.GetClientString (32008));
	    return;
	}
	Player.Me.SendR ("CostItem" , 2).OnResult += ret => {
	    if (!(bool)ret) {
		return;
	    }
	    if (num > 0) {
		num -= 1;
		mItems [2] = num;
	    }
	    if (num > 0) {
		jiashi_num.text = "X" + num.ToString ();
		jiashi_num_ui.SetActive (true);
		jiashi_rmb_ui.SetActive (false);
	    } else {
		jiashi_rmb.text = jiashi_res.price.ToString ();
		jiashi_num_ui.SetActive (false);
		jiashi_rmb_ui.SetActive (true);
	    }

	    if (Game.Battles.Scenes.SceneMgr.singleton.curScene != null) {
		Game.Battles.Scenes.SceneMgr.singleton.curScene.player.SendR ("AddTalkTime");
	    }
	};
    }

    public int GetPlayerPos (Guid guid)
    {
	// Linear search by guid; -1 when the guid has no seat.
	foreach (var v in mPlayerDic) {
	    if (v.Value.info.guid == guid) {
		return v.Key;
	    }
	}
	return -1;
    }

    public int GetOwnerPos ()
    {
	return mOwnerPos;
    }

    public bool GetIsOwner (Guid guid)
    {
	if (mOwnerPos == GetPlayerPos (guid)) {
	    return true;
	}
	return false;
    }

    public void WaitHunterSkill ()
    {
	// Opens panel 24 and writes record 10217, with the countdown taken from skill 5's time_limit.
	OpenChooseUI (24);
	record_ui.AddRecord (10217);
	var item = TableMgr.singleton._Skill_Table.GetItemByID (5);
	if (item != null) {
	    SetSkillTime ((int)item.time_limit);
	}
    }

    public void UpdateTipoffVictimList (List<int> mList)
    {
	if (mMyInfo != null) {
	    // Stores the list on the local player's data and broadcasts it to open views.
	    mMyInfo.data.TipoffVictimList = mList;
	}
	UIMgr.singleton.BoradCast ("OnUpdateTipOffState" , mList);
    }

    public void SendExpression (int oriPos , int targetPos , int giftID)
    {
	// The animation runs only while a BattleMainUI window can be found through the window manager.
	if (m_BattleMainUI == null) {
	    Window win = UIMgr.singleton.Find ("BattleMainUI");
	    if (win != null) {
		m_BattleMainUI = win.view as BattleMainUI;
	    }
	    if (m_BattleMainUI == null) return;
	}
       
	StartCoroutine (FaceIE (oriPos , targetPos , giftID));
	return;
    }


    private IEnumerator FaceIE (int oriPos , int targetPos , int giftID)
    {
	// Waits one frame, so the seat transforms are laid out before their positions are read.
	yield return waitFrame;

	BattlePlayerInfo from_ply = GetPlayerInfo (oriPos);
	if (from_ply == null) {
	    yield break;
	}

	BattlePlayerInfo to_ply = GetPlayerInfo (targetPos);
	if (to_ply == null) {
	    yield break;
	}

	Transform oriTrans = from_ply.icon.transform;
	Transform targetTrans = to_ply.icon.transform;

	Vector3 p1 = oriTrans.position;

	Vector3 p3 = targetTrans.position;

	bool isOneSide = true;

	Vector3 p2;

	// The bend point of the path depends on where the two seats are. On the same side (same grid)
	// it sits at x 0, halfway up, so the face bows toward the middle. Across sides it sits at the
	// mid x, one unit above the start. Example: (-3,2) to (3,-1) bends through (0,3).
	if (oriTrans.transform.parent.gameObject == targetTrans.transform.parent.gameObject) {
	    p2 = new Vector3 (0 , (p3.y + p1.y) / 2 , p1.z);
	    Debug.Log ("在同一边");
	} else {
	    p2 = new Vector3 ((p3.x + p1.x) / 2 , p1.y + 1f , p1.z);
	    isOneSide = false;
	    Debug.Log ("在不同一边");
	}

	if (paths == null || paths.Length != 3) {
	    paths = new Vector3[3];
	}

	paths [0] = p1;
	paths [1] = p2;
	paths [2] = p3;

	Debug.Log ("p1：" + p1);
	Debug.Log ("p2：" + p2);
	Debug.Log ("p3：" + p3);

	// The avatar row's path supplies both the animation and the sprite source for the frame
	// animation singleton.
	var item = TableMgr.singleton._Avatar_Table.GetItemByID (giftID);

	if (!string.IsNullOrEmpty (item.path)) {
	    CSingleton<CFrameAnim>.Instance.animPath = item.path;
	}

	if (!string.IsNullOrEmpty (item.path)) {
	    CSingleton<CFrameAnim>.Instance.spritePath = item.path;
	}

	GameObject obj = resources.AddInstance ("UI/UIFaceItem") as GameObject;
	FrameAnim frameAnim = obj.GetComponent<FrameAnim> ();

	obj.transform.SetParent (mBattleIcons.transform);
	obj.transform.localScale = Vector3.one;
	obj.transform.position = p1;
	Debug.Log ("inti pos:" + obj.transform.position);
	obj.SetActive (true);

	// Moves along the three points in 0.5 s, waits the same 0.5 s, then plays the frames for
	// 2/speed seconds before destroying the object.
	iTween.MoveTo (obj , iTween.Hash ("path" , paths , "time" , 0.5f , "islocal" , false , "easeType" , iTween.EaseType.linear));

	yield return ws05;

	RectTransform rt = obj.GetComponent<RectTransform> ();

	frameAnim.play = true;

	

	yield return new WaitForSeconds (2 / frameAnim.speed);

	Destroy (obj);
    }

    //无序----有序
    public int InsertObj (GameObject obj)
    {
	// The object is added to the lane with the fewest live objects, and that lane index is
	// returned so TextItem can position it.
	int index = GetAvaliableObjPos ();
	if (index >= 0) {
	    if (TextsList.ContainsKey (index)) {
		TextsList [index].Add (obj);
	    } else {
		List<GameObject> list = new List<GameObject> ();
		list.Add (obj);
		TextsList.Add (index , list);
	    }
	}
	return index;
    }

    private int GetAvaliableObjPos ()
    {
	// The strict comparison sends ties to the lowest lane. With lanes 0–2 holding one object each
	// and lane 3 empty, lane 3 is chosen.
	int minCount = 1000000;
	int index = 0;
	for (int i = 0;i < nMaxLocus;i++) {
	    int count = GetSingleCount (i);
	    if (minCount > count) {
		minCount = count;
		index = i;
	    }
	}
	return index;
    }

    private int GetSingleCount (int i)
    {
	int count = 0;
	List<GameObject> objs;
	TextsList.TryGetValue (i , out objs);
	if (objs == null) {
	    count = 0;
	} else {
	    foreach (GameObject v in objs) {
		// Unity's object bool check makes destroyed entries count as empty.
		if (v) {
		    count++;
		}
	    }
	}
	return count;
    }

    private void ClearTextsList ()
    {
	// Destroys every tracked entry effect immediately; it is called when a new round starts at
	// buy-role.
	foreach (var v in TextsList) {
	    foreach (var v2 in v.Value) {
		DestroyImmediate (v2);
	    }
	}
    }
}

}
