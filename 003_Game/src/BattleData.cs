/*
 * Declares the data shapes and numeric codes shared by a werewolf-style party game: the roles,
 * camps, stages, statistics, platforms and result codes as enums, and protobuf-net contracts for
 * battle reports, server and account info, quests, per-player counters, customization, draws and
 * VIP state. Serialization matches each field by its ProtoMember number, not by its position, so
 * changing a number breaks the reading of data written with the old one. BattleRecords groups
 * BattleData entries with a dictionary of BattleRecordPlayer, and PlayerAchieveData combines a
 * QuestData and a PlayerGlobalData. QuestData and PlayerGlobalData are the only types with
 * methods. PlayerGlobalData uses the integer value of ePlayerGlobalData as an index into its list.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Game
{
    namespace Battles.Datas
    {
        /// <summary>
        /// Tags are matched by number, not by order, so fail is written as field 1 and win as field
        /// 2 even though win is declared first.
        /// </summary>
        [ProtoContract]
        public struct BattleResult
        {
            /// <summary>
            /// win 数0 代表失败，1 代表胜利
            /// </summary>
            [ProtoMember(2)]
            public Int32 win;
            /// <summary>
            /// fail 数
            /// </summary>
            [ProtoMember(1)]
            public Int32 fail;
        }
    }
}

namespace Game
{
    public enum SysType
    {
        PC = 0,
        Android = 1,
        IOS = 2,
    }

    /// <summary>
    /// Values 1 and 2 are unused, and an unassigned field of this type reads as 0, which is Create.
    /// </summary>
    public enum ProductOrderState
    {
        Create = 0,//创建
        Finish = 3,//完成
        Error = 4,
    }

    public enum ReceiptState
    {
        Create = 0,//创建
    }

    /// <summary>
    /// The numbering differs from PlatformId: QQ is 5 here and 4 there, and the 360 entry is 2 here
    /// and 1 there, so casting an integer from one enum to the other gives the wrong member.
    /// </summary>
    public enum PlatformType
    {
        DE = 0,//favor demo
        XiaoMi = 1,//华为小米
        WelnoDor = 2,//360
        DrabeVia = 3,//互娱
        WeiXin = 4,//微信
        QQ = 5,
    }

    public enum PlatformId
    {
        DE = 0,//favor demo
        Welnodor = 1,//360
        Hujiao = 2,//互娱
        WeChat = 3,//微信
        QQ = 4,
    }

    public enum eOperateType
    {
        Create = 0,
        Login = 1,
    }

	/// <summary>
	/// Holds the four product ids, 10 through 13, for the month cards named. Because they are
	/// const, their values are copied into any code that uses them at compile time.
	/// </summary>
	public struct Month_Car_Id
	{
		public const Int32 ONE_MONTH_PRODUCT_ID = 10;
		public const Int32 THIRD_MONTH_PRODUCT_ID = 11;
		public const Int32 SIX_MONTH_PRODUCT_ID = 12;
		public const Int32 TWELVE_MONTH_PRODUCT_ID = 13;
	}

    /// <summary>
    /// Only tags 1, 4, 5 and 9 are mapped, so fields with other numbers in incoming data are not
    /// read into any member.
    /// </summary>
    [ProtoContract]
    public struct ClientUseServerInfo
    {
        [ProtoMember(1)]
        public Int32 id;

        [ProtoMember(4)]
        public String ip;

        [ProtoMember(5)]
        public Int32 port;
        //是否处于测试服
        [ProtoMember(9)]
        public Boolean isTest;
    }
}
namespace Game.Data
{
    #region 服务器与客户端
    /// <summary>
    /// server_id keeps tag 3 even though it is the second field, and tag 2 maps to nothing.
    /// </summary>
    [ProtoContract]
    public struct AccountInfo
    {
        [ProtoMember(1)]
        public String account;

        [ProtoMember(3)]
        public Int32 server_id;
    }

    /// <summary>
    /// Casting a member to int gives its declared value, which is one less than the number in its
    /// attribute: None is 0 but carries 1.
    /// </summary>
    [ProtoContract]
    public enum AnnouncementType
    {
        [ProtoMember(1)]
        None = 0,
        [ProtoMember(2)]
        General = 1,//普通公告
        [ProtoMember(3)]
        Wonderful = 2,//精彩公告
    }

    #endregion

    #region  战报
    /// <summary>
    /// Holds one player's counters and flags for a battle. The integers start at 0 and the three
    /// lists start empty, so a newly constructed record has no null lists. Tags do not follow
    /// declaration order (skill_player_number is 10, skill_kill_number is 11, out_number is 13),
    /// and tags 1 to 15 are all taken, so a new field needs 16 or higher.
    /// </summary>
    [ProtoContract]
    public class BattleData
    {
        //杀人数
        [ProtoMember(1)]
        public Int32 kill_number = 0;
        //救人数
        [ProtoMember(2)]
        public Int32 save_number = 0;
        //下毒人数
        [ProtoMember(3)]
        public Int32 drug_number = 0;
        //守护人数
        [ProtoMember(4)]
        public Int32 guard_number = 0;
        //查验人数
        [ProtoMember(5)]
        public Int32 check_number = 0;
        //被放逐数
        [ProtoMember(13)]
        public Int32 out_number = 0;
        //自曝数
        [ProtoMember(14)]
        public Int32 kill_self_number = 0;

        //是否是好人
        [ProtoMember(6)]
        public Boolean is_good = false;
        //上警数
        [ProtoMember(7)]
        public Int32 police_number = 0;
        //上警数
        [ProtoMember(8)]
        public List<Int32> apply_numbers = new List<int>();
        //死亡数
        [ProtoMember(9)]
        public List<Int32> dead_numbers = new List<int>();
        //技能击杀数
        [ProtoMember(11)]
        public Int32 skill_kill_number = 0;
        //技能击杀自己数
        [ProtoMember(10)]
        public Int32 skill_player_number = 0;

        //切换警长次数
        [ProtoMember(12)]
        public Int32 change_police_number = 0;

        //放弃上警数
        [ProtoMember(15)]
        public List<Int32> giveup_apply_numbers = new List<int>();
    }
    #endregion

    #region 礼包数据
    [ProtoContract]
    public class GiftPackData
    {
        [ProtoMember(1)]
        public int lastGetTime;
        [ProtoMember(2)]
        public int nextGiftPack;
        [ProtoMember(3)]
        public int getDayCount;
    }
    #endregion
}

namespace Game
{
    /// <summary>
    /// The members run without gaps from 0 to 69, so each value can be used directly as an index
    /// into a 70-slot array.
    /// </summary>
    public enum BattleDataType
    {
        Join_Game_All_Times = 0,									// 参与对局总数
        Join_Game_Win_Times = 1,									// 胜利场数
        Join_Game_Lose_Times = 2,									// 失败场数
        Join_Game_Win_Rate = 3,										// 对局胜率
        Join_9_Game_Times = 4,										// 参与9人对局数
        Join_9_Game_Rate = 5,										// 9人对局胜率
        Join_12_Game_Times = 6,										// 参与12人对局数
        Join_12_Game_Rate = 7,										// 12人对局胜率
        GoodMan_Game_Win_Times = 8,									// 好人阵营胜利场数
        GoodMan_Game_Win_Rate = 9,									// 好人阵营胜率
        Wolf_Game_Win_Times = 10,									// 狼人阵营胜利场数
        Wolf_Game_Win_Rate = 11,									// 狼人阵营胜率
        Continuous_Win = 12,										// 当前连胜场数
        Continuous_Max_Win = 13,									// 历史最高连胜场数
        Inform_All_Times = 14,										// 自爆总数
        Farmer_Win_Times = 15,										// 村民胜利场数
        Farmer_Game_Times = 16,										// 参与的村民对局数
        Farmer_Win_Rate = 17,										// 参与村民对局的胜率
        Farmer_Last_One_Live = 18,									// 作为村民成功存活的场次
        Farmer_Vote_All_Times = 19,									// 披露村民身份的总次数
        Farmer_Vote_Wolf = 20,										// 村民身份成功推出场上狼人的次数
        Farmer_Vote_Wolf_Rate = 21,									// 村民身份成功推出场上狼人的概率
        Farmer_Vote_Police_All_Times = 22,							// 村民参与警长竞选的总场次
        Farmer_Vote_Police = 23,											// 村民竞选警长成功的场次
        Farmer_Vote_Police_Rate = 24,										// 村民竞选警长的成功率
        Wolf_First_Kill_God = 25,									// 狼人首刀神的次数
        Wolf_Get_Police = 26,										// 狼人竞选警长的成功次数
        Wolf_Get_Save = 27,											// 狼人自救成功次数
        Wolf_Last_One_Live = 28,									// 作为狼人成功存活的场次
        Wolf_Win_Times = 29,										// 狼人胜利场次
        Wolf_Game_Times = 30,										// 狼人对局总数
        Wolf_Win_Rate = 31,											// 狼人胜率
        Seer_Win_Times = 32,										// 预言家胜利场次
        Seer_Game_Times = 33,										// 预言家对局总数
        Seer_Win_Rate = 34,											// 预言家胜率
        Seer_Get_Police = 35,									// 预言家竞选警长次数
        Seer_Get_Police_Rate = 36,									// 预言家竞选警长的成功率
        Seer_Check_Wolf = 37,										// 验出狼人次数
        Seer_Check_All = 38,										// 验人总数
        Seer_Check_Wolf_Rate = 39,									// 验出狼人的概率
        Seer_Continuous_Check_Wolf = 40,							// 预言家验出两个狼人的次数
        Seer_Last_Live = 41,										// 作为预言家成功存活的场次
        Witch_Win_Times = 42,										// 女巫胜利场数
        Witch_Game_Times = 43,										// 女巫参与的对局数
        Witch_Win_Rate = 44,										// 女巫胜率
        Witch_Drug_Wolf = 45,										// 女巫使用毒药到狼人的次数
        Witch_Drug_All = 46,										// 女巫技能使用总次数
        Witch_Drug_Wolf_Rate = 47,									// 女巫对狼技能使用成功率
        Witch_Save_God = 48,										// 女巫对神使用解药的成功次数
        Witch_Save_All = 49,										// 女巫对神技能使用总次数
        Witch_Save_God_Rate = 50,									// 女巫对神技能使用成功率
        Witch_Last_Live = 51,										// 作为女巫成功存活的场次
        Hunter_Win_Times = 52, 										// 猎人胜利场数
        Hunter_Game_Times = 53, 										// 猎人参与对局数
        Hunter_Win_Rate = 54, 										// 猎人对局胜率
        Hunter_Kill_Wolf = 55, 										// 达成狼人被猎人枪杀的次数
        Hunter_Kill_All = 56, 										// 猎人技能击杀玩家总数
        Hunter_Kill_Wolf_Rate = 57, 								// 猎人枪杀狼人的准确率
        Hunter_Kill_God = 58, 										// 达成神职被猎人枪杀的次数
        Hunter_Kill_God_Rate = 59, 									// 达成神职被猎人枪杀的概率
        Gruad_Win_Times = 60, 										// 守护胜利场数
        Gruad_Game_Times = 61, 										// 参与守护对局数
        Gruad_Win_Rate = 62, 										// 守护对局胜率
        Gruad_Defene_Save = 63, 									// 成功守护住被刀对象的次数
        Gruad_Defene_All = 64, 										// 守护技能使用的总次数
        Gruad_Defene_Save_Rate = 65, 								// 守护成功守护住被刀对象的概率
        Gruad_Continuous_Defene_Save = 66, 							// 连续守护住被刀对象的最高连续次数
        Gruad_First_Defene_Save = 67, 								// 首夜守护住刀口的次数
        Win_9_Game_Times = 68, 										// 9人局胜场总数
        Win_12_Game_Times = 69, 									// 12人局胜场总数

        /// <summary>
        /// Its implicit value is 70, one past Win_12_Game_Times, so it equals the number of
        /// statistic members for as long as new ones are added above it with contiguous values.
        /// </summary>
        BattleDataType_Count
    }

    /// <summary>
    /// Numbering starts at 1, so 0, the value of an unassigned field, names no member.
    /// </summary>
    public enum BattleType
    {
        GodOrFarmer = 1,
        KillAll = 2,
    }

    /// <summary>
    /// Numbering starts at 1, so an unassigned field holding 0 is not Farmer or any other role.
    /// </summary>
    public enum PlayerType
    {
        Farmer = 1,//村民
        Wolf = 2,//狼人
        Seer = 3,//预言家
        Witch = 4,//女巫
        Hunter = 5,//猎人
        Guard = 6,//守卫
    }

    public enum PlayerBattleState
    {
        Game_State = 1,	//游戏中
        Offline_State = 2,	//离线
        Leave_State = 3,	//离开
    }

    /// <summary>
    /// Only 1 and 2 are named, so 0 or -1 stored in an int field can mean "no camp".
    /// </summary>
    public enum PlayerGroup
    {
        GoodMan = 1,//好人阵营
        Wolf = 2,//狼人阵营
    }

    /// <summary>
    /// Like PlayerGroup, this starts at 1, and Wolf has the value 2 in both enums.
    /// </summary>
    public enum PlayerRace
    {
        Farm = 1,//村民种族
        Wolf = 2,//狼人阵营
        God = 3,//神阵营
    }

    /// <summary>
    /// An unassigned field of this type reads as 0, which is Stage_Char_Random. Only an explicit
    /// assignment produces Stage_Null.
    /// </summary>
    public enum LangRenSha_Stage
    {
        Stage_Null = -1,							// 无阶段
        Stage_Char_Random = 0,						// 角色确定中
        Stage_Day_To_Night = 1,						// 白天转向黑夜
        Stage_Night_Before = 2,						// 黑夜(天黑发言)
        Stage_Night_After = 3,						// 黑夜(天黑发言)
        Stage_Night_To_Day = 4,						// 黑夜转向白天
        Stage_Police_Apply = 5,						// 上警
        Stage_Police_PK = 6,						// 警长PK
        Stage_Police_Vote = 7,						// 警长投票
        Stage_Police_Player = 8,					// 上警玩家发言
        Stage_Kill_Result = 9,						// 当夜死亡结果
        Stage_Dead_Talk = 10,						// 昨晚死者发言阶段
        Stage_Dead_Skill = 11,						// 昨晚死者技能阶段
        Stage_Talk_Order = 12,						// 玩家顺序发言
        Stage_Player_Talk = 13,						// 玩家对话阶段
        Stage_Player_Vote = 14,						// 玩家投票阶段
        Stage_Vote_Result = 15,						// 投票结果
        Stage_Vote_Out = 16,						// 放逐投票玩家
        Stage_Kill_Self = 17,                       // 狼人自爆
        Stage_Police_Change = 18,					// 选择警长移交
        Stage_Police_Vote_Result = 19,				// 警长投票结果
        Stage_Battle_End = 20,						// 战局结束
        Stage_End_Talk = 21,						// 最后发言
        Stage_Begin_Ready = 22,						// 开始前准备
        Stage_Buy_Role = 23,							// 发送观众购买信息
        Stage_Exit = 24,							// 所有网动画播放完成，准备退出
        Stage_End_Talk_Over = 25,					// 最后发言结束
    }

    /// <summary>
    /// Only Vote is numbered explicitly and the rest follow it by one, so Kill is 1 and Badge is 8.
    /// Inserting a member in the middle shifts every later value.
    /// </summary>
    public enum PlayerSkillType
    {
        Vote = 0,
        Kill,
        Seer,
        Save,
        Drug,
        DeadKill,
        Defene,
        PoliceVote,
        Badge,
    }

    /// <summary>
    /// Value 0 is PlatformIdNotFind, so an unassigned VerifyError reads as that error rather than
    /// as Succeed (9) or None (17).
    /// </summary>
    public enum VerifyError
    {
        PlatformIdNotFind = 0,
        PlatformIdServerNotFind = 1,
        AccountIsNull = 2,
        Exit = 3,
        CheckFail = 4,
        AreaIdIsNull = 5,
        PlayIsNull = 6,
        ReLogin = 7,
        NotFirstLogin = 8,
        Succeed = 9,
        AccountIsOnline = 10,  //账号已在线
        Disable = 11,          //账号被禁用
        EnableHigher = 12,
        EnableLower = 13,
        Enable = 14,
        ErrVer = 15,           //版本错误
        AccountReg = 16,
        None = 17,             //验证完成,没有错误
    }

    #region 游戏枚举

    //进入房间请求结果
    public enum EnterRoomResult
    {
        None = 0,
        NotFindTeam = 1,   //没有这个房间
        PassError = 2,     //密码错误
        HasStart = 3,      //该房间已开始
        HasFull = 4,       //该房间已满
        Level = 5,         //该房间级别不匹配
        Succeed = 6,       //进入房间
        MaxLv = 7,         //等级高于房间上限
        MinLv = 8,         //等级低于房间下限
    }

    public enum RechargeType
    {
        Rmb = 1,
        Gift = 2,
        MonthCard = 3,
    }

    #endregion

    public enum LogReasonType
    {
        None = 0,
        BuyRole = 1,
        GivePlayerGift = 2,
        CostItem = 3,
        UseFaceU = 4,
        GivePlayerFaceU = 5,
        DrawBoxCost = 6,
        DrawBoxGive = 7,
        BuyProduct = 8,
        BuyCustomizationItem = 9,
        Face = 10,
        AchievePrize = 11,
        OpenGiftPacks = 12,
    }

    public enum RankingType
    {
        Ranking_All_Win = 0,
        Ranking_Week_Win = 1,
        Ranking_Week_Farmer_Win = 2,
        Ranking_Week_God_Win = 3,
        Ranking_Week_Wolf_Win = 4,
        Ranking_All_MeiLi = 5,
        Ranking_Week_MeiLi = 6,
        /// <summary>
        /// It equals 7, the number of members numbered 0 to 6 above it. The three members after it,
        /// numbered 8 to 10, are not included in it.
        /// </summary>
        RankingType_Count = 7,
        Ranking_Six_Win = 8,//六人场胜场
        Ranking_Nine_Win = 9,//九人场胜场
        Ranking_Twelve_Win = 10,//十二人场胜场
    }

    #region 玩家成就
    /// <summary>
    /// Members are numbered implicitly from 0 to 12, and each value is the index PlayerGlobalData
    /// uses in its list. Reordering or inserting members therefore changes which stored counter
    /// each name reads, so new members must go at the end.
    /// </summary>
    public enum ePlayerGlobalData
    {
        Rmb,//充值额
        FaceU,//使用过的FaceU
        GiveGift,//赠送礼物数
        FaceTime,//使用过道具时间
        MeiLiRanking,
        GradeRanking,
        CustomItem,//完成条件： 设置过自定义形象  购买过自定义形象（不包含初始形象）
        AddFriend,  //添加好友
        FinishCustom,//完成自定义形象
        DrawGold,//自定义形象开启金箱子

		DrawSilver,//自定义形象开启银箱子
		DrawCopper,//自定义形象开启铜箱子
		nAge,//年龄
    }
    #endregion

    #region 成就
    public enum AchievePrizeType
    {
        /// <summary>
        /// Values run from 1 to 4, so 0 names no prize type.
        /// </summary>
        FaceU = 1, Rmb = 2, AddTime = 3, Avatar = 4
    }
    #endregion
}

namespace Game.Data
{
    #region 战报数据
    /// <summary>
    /// ply_id and icon_id start at -1, while frame_id starts at 0 and customIcon at null. Only the
    /// first two can tell an unset id apart from id 0.
    /// </summary>
    [ProtoContract]
    public class BattleRecordPlayer
    {
        /// <summary>
        /// id
        /// </summary>
        [ProtoMember(1)]
        public System.Int32 ply_id = -1;
        /// <summary>
        /// icon
        /// </summary>
        [ProtoMember(2)]
        public Int32 icon_id = -1;
        /// <summary>
        /// 名字
        /// </summary>
        [ProtoMember(3)]
        public String name = "";
        /// <summary>
        /// 是否死亡
        /// </summary>
        [ProtoMember(4)]
        public Boolean dead;
        /// <summary>
        /// 自定义头像
        /// </summary>
        [ProtoMember(5)]
        public string customIcon;
        /// <summary>
        /// 唯一ID
        /// </summary>
        [ProtoMember(6)]
        public System.Guid guid;
        /// <summary>
        /// 头像框
        /// </summary>
        [ProtoMember(7)]
        public Int32 frame_id;
    }

    /// <summary>
    /// my_number, win_group and room_id start at -1. For win_group, -1 matches no PlayerGroup
    /// value, so an unfilled report stays distinct from one won by camp 1 or 2. player_dic carries
    /// tag 3 and my_number carries tag 2, which is the reverse of their declaration order.
    /// </summary>
    [ProtoContract]
    public class BattleRecords
    {
        /// <summary>
        /// 战报数据
        /// </summary>
        [ProtoMember(1)]
        public List<BattleData> data_list = new List<BattleData>();

        /// <summary>
        /// 玩家数据
        /// </summary>
        [ProtoMember(3)]
        public Dictionary<int, BattleRecordPlayer> player_dic = new Dictionary<int, BattleRecordPlayer>();

        /// <summary>
        /// 玩家自己的编号
        /// </summary>
        [ProtoMember(2)]
        public int my_number = -1;

        /// <summary>
        /// 时间
        /// </summary>
        [ProtoMember(4)]
        public DateTime date_time;

        /// <summary>
        /// 胜利的队伍
        /// </summary>
        [ProtoMember(5)]
        public Int32 win_group = -1;

        /// <summary>
        /// 房间的编号
        /// </summary>
        [ProtoMember(6)]
        public Int32 room_id = -1;
    }
    #endregion
}

namespace Game.Data
{
    #region 任务
    /// <summary>
    /// Stores completed quest ids in a list that CompleteQuest keeps free of duplicates. Every
    /// lookup scans the list linearly.
    /// </summary>
    [ProtoContract]
    public class QuestData
    {
        [ProtoMember(1)]
        public List<Int32> mCompleteQuests = new List<int>();

        public Boolean HasCompleteQuest(Int32 quest_id)
        {
            return mCompleteQuests.Contains(quest_id);
        }

        /// <summary>
        /// Adding an id that is already present does nothing: CompleteQuest(5) on [3] gives [3, 5],
        /// and a second call leaves [3, 5].
        /// </summary>
        public void CompleteQuest(Int32 quest_id)
        {
            if (!HasCompleteQuest(quest_id))
            {
                mCompleteQuests.Add(quest_id);
            }
        }

        /// <summary>
        /// Because of the HasCompleteQuest check, an id that is absent does nothing. List.Remove
        /// drops only the first match, which removes the id fully as long as the list has no
        /// duplicates, as CompleteQuest ensures.
        /// </summary>
        public void RemoveDailyData(Int32 id)
        {
            if (HasCompleteQuest(id))
            {
                mCompleteQuests.Remove(id);
            }
        }

        /// <summary>
        /// Returns the stored list itself, not a copy. Changes made by the caller edit the saved
        /// data directly and bypass the duplicate check in CompleteQuest.
        /// </summary>
        public List<Int32> GetQuestData()
        {
            return mCompleteQuests;
        }
    }
    #endregion

    #region 玩家成就
    //管理玩家全局数据
    [ProtoContract]
    public class PlayerGlobalData
    {
        /// <summary>
        /// The list may be shorter than the enum, and a slot past its end counts as 0.
        /// </summary>
        [ProtoMember(1)]
        public List<Int32> mDatas = new List<int>();


        /// <summary>
        /// Pads the list with zeros until the index exists, then adds v. Starting from an empty
        /// list, Add(FaceU, 5) pads it to [0, 0] and leaves [0, 5]. A negative v lowers the
        /// counter.
        /// </summary>
        public void Add(ePlayerGlobalData gData, Int32 v)
        {
            while (mDatas.Count <= (Int32)gData)
            {
                mDatas.Add(0);
            }

            mDatas[(Int32)gData] += v;
        }

        /// <summary>
        /// Reads without growing the list: Get(nAge) on a two-element list returns 0 and leaves
        /// Count at 2.
        /// </summary>
        public Int32 Get(ePlayerGlobalData gData)
        {
            if (mDatas.Count > (Int32)gData)
            {
                return mDatas[(Int32)gData];
            }

            return 0;
        }

        /// <summary>
        /// Pads the list the same way as Add but overwrites the slot instead of adding to it, so
        /// Set(Rmb, 7) on an empty list gives [7].
        /// </summary>
        public void Set(ePlayerGlobalData gData, Int32 v)
        {
            while (mDatas.Count <= (Int32)gData)
            {
                mDatas.Add(0);
            }

            mDatas[(Int32)gData] = v;
        }
    }
    #endregion

    /// <summary>
    /// Both parts are created up front, so quest and mGlobalDatas are non-null on a newly
    /// constructed instance.
    /// </summary>
    [ProtoContract]
    public class PlayerAchieveData
    {
        [ProtoMember(1)]
        public QuestData quest = new QuestData();
        [ProtoMember(2)]
        public PlayerGlobalData mGlobalDatas = new PlayerGlobalData();
    }

    /// <summary>
    /// As a struct, it compares equal by value across both fields through the default
    /// ValueType.Equals.
    /// </summary>
    [ProtoContract]
    public struct FriendReceiveGiftKey
    {
        [ProtoMember(1)]
        public Guid guid;
        [ProtoMember(2)]
        public Int32 day;
    }

    #region 自定义数据
    /// <summary>
    /// Tag 3 is skipped between m_nAge and m_nEnterRoomEffectId. Serialization matches fields by
    /// these numbers, so they must stay as they are.
    /// </summary>
    [ProtoContract]
    public class CustomizationData
    {
        [ProtoMember(1)]
        public Int32 m_nSex;//性别
        [ProtoMember(2)]
        public Int32 m_nAge;//年龄
        [ProtoMember(4)]
        public Int32 m_nEnterRoomEffectId;//入场特效
        [ProtoMember(5)]
        public Int32 m_nPapawId; //脸泡
        [ProtoMember(6)]
        public Int32 m_nMicrophoneId; //麦克风
        [ProtoMember(7)]
        public Int32 m_nHomePageId; //个人信息主页
        [ProtoMember(8)]
        public String m_sDeclaration;   //一句话宣言
    }

    /// <summary>
    /// All fields take their type defaults until assigned, so m_is_new starts false and the counts
    /// start at 0.
    /// </summary>
    [ProtoContract]
    public class DrawData
    {
        [ProtoMember(1)]
        public Int32 m_type;
        [ProtoMember(2)]
        public Int32 m_id;
        [ProtoMember(3)]
        public Int32 m_num;
        [ProtoMember(4)]
        public Int32 m_red_money;
        [ProtoMember(5)]
        public bool m_is_new;
    }
    #endregion

    #region vip数据
    /// <summary>
    /// Tag 3 is unused between remain_Clear_Punish_Time and month_count, and the int fields start
    /// at 0.
    /// </summary>
    [ProtoContract]
    public class VipData
    {
        [ProtoMember(1)]
        public DateTime startTime;
        [ProtoMember(2)]
        public Int32 remain_Clear_Punish_Time;

        [ProtoMember(4)]
        public Int32 month_count;
        [ProtoMember(5)]
        public Int32 give_reset_count;
    }
    #endregion

    /// <summary>
    /// Both members are references that stay null until assigned, unlike PlayerAchieveData, which
    /// creates its parts up front.
    /// </summary>
    [ProtoContract]
    public class FriendAsyncData
    {
        [ProtoMember(1)]
        public PlayerInfo info;
        [ProtoMember(2)]
        public CustomizationData customInfo;
    }

}
namespace Game
{
    /// <summary>
    /// 车库抽奖类型
    /// </summary>
    public enum DrawBoxType
    {
        /// <summary>
        /// 金箱子
        /// </summary>
        Gold = 1,
        /// <summary>
        /// 银箱子
        /// </summary>
        Silver = 2,
        /// <summary>
        /// 铜箱子
        /// </summary>
        Copper = 3,
    }

    public enum GAME_CURRENCY
    {
        /// <summary>
        /// None is 0, so an unassigned currency field means no currency rather than RedMoney.
        /// </summary>
        None = 0,
        RedMoney = 1,//红钻
        Rmb = 2,//人民币
    }
    //获得物品的结果
    public enum ByItemRetResult
    {
        /// <summary>
        /// Success is 0, the default of the type, so a result that was never assigned reads as
        /// success.
        /// </summary>
        RetResult_Success = 0,		//获得成功
        RetResult_Error = 1,			//获得物品的时候错误
        RetResult_NotHaveItem = 2,	//商场不存在物品
        RetResult_MoneyNotEnough = 3, //金钱不够
        RetResult_AlreadyHave = 4,	//已经拥有了该物品
        MySelf = 5,                 //自己不能购买
        RetResult_BagFull = 6,      //背包已满
        RetResult_NotOwned = 7,     //未拥有该物品
    }

    //使用物品
    public enum UseItemResult
    {
        /// <summary>
        /// As in ByItemRetResult, the default value 0 is the success code.
        /// </summary>
        UseItemResult_Success = 0,		//使用成功
        UseItemResult_Error = 1,			//使用物品的时候错误
        UseItemResult_NotOwned = 2,		//未拥有该物品
    }

    public enum FaceUType
    {
        Times = 1,//次数
        Forever = 2,//永久
        Limit = 3,//限量
    }

    public enum GameModeType
    {
        GameMode_Video = 1,//视频模式
        GameMode_Audio = 2, //语音模式
    }

    public enum GameItemType
    {
        Gift = 1,//礼物
        MengYan = 2,//蒙眼
        Item = 3,//道具
        Face = 4,//表情
        HeadFrame = 5,//头像框
        JoinEff = 6,//开场特效
        Paopao = 7,//气泡
        RoleFrame = 8,//角色框
        Mic = 9,//麦克风
        BGM = 10,//BGM
        InteractEff = 11,//互动特效
        NameFrame = 12,//名字框
        /// <summary>
        /// Numbered 15, which leaves 13 and 14 unused between NameFrame and this member.
        /// </summary>
        Diamond = 15,		//银行钻
        /// <summary>
        /// Its implicit value is 16, one past Diamond. It is an exclusive upper bound on the item
        /// type values, not a count of the 13 named types above it.
        /// </summary>
        ItemTypeCount,
    }

    public enum FriendApplyState
    {
        /// <summary>
        /// Members are numbered implicitly from 0 to 3, so None is the value of an unassigned
        /// field.
        /// </summary>
        None,
        SelfApply,
        OtherApply,
        IsFriend,
    }

    public enum GiveGiftType
    {
        /// <summary>
        /// GetBackGive follows as 2, and 0 names no member.
        /// </summary>
        Give = 1,
        GetBackGive,
    }

    /// <summary>
    /// Being a struct, it is copied on assignment, so setting is_ready on a copy read from a List
    /// does not change the stored entry.
    /// </summary>
    [ProtoContract]
    public struct TeamPlayerSysData
    {
        [ProtoMember(1)]
        public Game.Data.PlayerInfo player_info;
        [ProtoMember(2)]
        public bool is_ready;
    }
}
