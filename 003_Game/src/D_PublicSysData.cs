/*
 * Declares the data contracts that protobuf-net serializes: system lists, rankings, rooms,
 * anchors, server status, battle state, friends, gifts and player records, spread over the Game,
 * Game.Collections, Game.Battles.Datas and Game.Data namespaces. Most types only hold fields. Each
 * field's ProtoMember number, not its position or name, is its identity on the wire, so
 * renumbering a field breaks data already stored or sent. PlayerInfo and CustomizationData are
 * nested inside many of the other records. The only logic is in the bit-flag structs, a Queue
 * subclass that protobuf-net can fill, the ProtoInclude hierarchies for polymorphic battle data,
 * and small copy and lookup helpers.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


using Game.Collections;
using Game.Battles.Datas;
using Game.Data;

namespace Game
{
    #region SystemData

    public class SystemData
    {
        /// <summary>
        /// The explicit values fix Pc, Ios and Android at 0, 1 and 2, so integers already stored or
        /// sent keep their meaning even if the members are reordered.
        /// </summary>
        public enum SystemId
        {
            Pc      = 0,
            Ios     = 1,
            Android = 2,
        }
        //这里用于编辑器填表格使用，避免编辑错误字符串
        public const string ANDROID_NAME = "Android";
        public const string IOS_NAME = "IOS";
        public const string PC_NAME = "PC";
    }

    #endregion
    #region OtherData

    /// <summary>
    /// Holds ten independent protobuf fields of unrelated shapes, numbered 1 to 10. Any field left
    /// unset is null after construction, because none of them has an initializer.
    /// </summary>
    [ProtoContract]
    public class Other
    {
        [ProtoMember(1)]
        public Dictionary<string, string> m1;
        [ProtoMember(2)]
        public byte[] m2;
        [ProtoMember(3)]
        public Dictionary<int, List<int>> m3;
        [ProtoMember(4)]
        public Dictionary<int, BattleResult> m4;
        /// <summary>
        /// This uses Game.Collections.Queue rather than the system queue, because that subclass
        /// exposes an Add method that protobuf-net can use to fill the collection.
        /// </summary>
        [ProtoMember(5)]
        public Game.Collections.Queue<BattleRecords> m5;
        [ProtoMember(6)]
        public Dictionary<int, int> m6;
        [ProtoMember(7)]
        public Dictionary<ServerListSysDataKey, List<ServerListSysData>> m7;
        [ProtoMember(8)]
        public Dictionary<Guid, FriendInfo> m8;
        [ProtoMember(9)]
        public Dictionary<int, Dictionary<int, int>> m9;
        [ProtoMember(10)]
        public Dictionary<Guid, FriendAsyncData> m10;
    }
    #endregion
    #region SysBuffer

    /// <summary>
    /// Because this is a struct, copying a SysBuffer copies only the array reference, so both
    /// copies share and see the same bytes.
    /// </summary>
    [ProtoContract]
    public struct SysBuffer
    { 
        [ProtoMember(1)]
        public byte[] data;

        /// <summary>
        /// Returns 0 when data is null, so callers can check the size without their own null test;
        /// a 16-byte array gives 16.
        /// </summary>
        public int length { get { if (data==null) return 0;return data.Length; } }
    }
    #endregion
    #region PlayerRankData

    [ProtoContract]
    public class PlayerRankData
    {
        [ProtoMember(1)]
        public string name;
        [ProtoMember(2)]
        public int ranking;
        [ProtoMember(3)]
        public int score;

        /// <summary>
        /// The explicit parameterless constructor keeps a no-argument way to create the type for
        /// protobuf-net, even if other constructors are added later.
        /// </summary>
        public PlayerRankData() { }
    }
    #endregion
    #region PlayerRanking

    [ProtoContract]
    public class PlayerRanking
    {
        [ProtoMember(1)]
        public PlayerInfo info;
        [ProtoMember(2)]
        public int ranking;
        [ProtoMember(3)]
        public int wins;
        /// <summary>
        /// 胜率
        /// </summary>
        [ProtoMember(4)]
        public float rate;
    }
    #endregion

    #region BattlePlayerInfo 玩家信息

    /// <summary>
    /// Inside BattleSceneAsyncData, the name BattlePlayerInfo resolves to that class's nested
    /// struct and not to this class, so the two types cannot be swapped.
    /// </summary>
    [ProtoContract]
    public class BattlePlayerInfo
    {
        /// <summary>
        /// 玩家ID
        /// </summary>
        [ProtoMember(1)]
        public Guid guid;

        /// <summary>
        /// 系统icon ID
        /// </summary>
        [ProtoMember(2)]
        public int icon;

        /// <summary>
        /// 玩家 ID
        /// </summary>
        [ProtoMember(3)]
        public int ply_id;

        /// <summary>
        /// 玩家 位置
        /// </summary>
        [ProtoMember(4)]
        public int pos;

    } 
    #endregion
    #region ServerListSysData

    /// <summary>
    /// The tags run from 1 to 8 and then 10 to 21; number 9 is unused, and adding a field under it
    /// would change how older data with a 9 is read.
    /// </summary>
    [ProtoContract]
    public class ServerListSysData
    {

        /// <summary>
        /// 房间ID
        /// </summary>
        [ProtoMember(1)]
        public int id;

        /// <summary>
        /// 房间人数
        /// </summary>
        [ProtoMember(2)]
        public int player_count;

        /// <summary>
        /// 模式
        /// </summary>
        [ProtoMember(3)]
        public int game_mode;

        /// <summary>
        /// 场景名
        /// </summary>
        [ProtoMember(4)]
        public int mode_name;

        /// <summary>
        /// 警长
        /// </summary>
        [ProtoMember(5)]
        public int police;

        /// <summary>
        /// 背景图标
        /// </summary>
        [ProtoMember(6)]
        public String icon; // 图标

        /// <summary>
        /// 房间类型
        /// </summary>
        [ProtoMember(7)]
        public int roomtype; // 类型

        /// <summary>
        /// This has no initializer and protobuf-net writes an empty array as no elements, so
        /// readers can get null here and should check before indexing.
        /// </summary>
        [ProtoMember(8)]
        public int[] players;

        [ProtoMember(10)]
        public string name; // 房间名

        /// <summary>
        /// 背景图路径
        /// </summary>
        [ProtoMember(11)]
        public String imgpath; // 背景图片

        [ProtoMember(12)]
        public int can_talk;

        [ProtoMember(13)]
        public int show_role;

        [ProtoMember(14)]
        public String bgimg; // 背景图

        /// <summary> 规则描述 </summary>
        [ProtoMember(15)]
        public String des; // 描述

        [ProtoMember(16)]
        public String can_talk_res;

        [ProtoMember(17)]
        public String show_role_res;

        [ProtoMember(18)]
        public String police_res; // 警长

        [ProtoMember(19)]
        public int night_time; // 夜晚时间

        /// <summary>
        /// 是否有房间引导
        /// </summary>
        [ProtoMember(20)]
        public int roomGuide;

        /// <summary>
        /// 经验消耗等级
        /// </summary>
        [ProtoMember(21)]
        public int exp_level;
    }
    #endregion

    #region ServerListSysDataKey

    /// <summary>
    /// This is used as a Dictionary key in Other.m7, but it declares no Equals or GetHashCode, so
    /// lookups match by reference. A deserialized key with identical fields will not find an entry
    /// added under a different instance.
    /// </summary>
    [ProtoContract]
    public class ServerListSysDataKey {

        [ProtoMember(1)]
        public int id;//唯一ID
        [ProtoMember(2)]
        public string name;//类型名
        [ProtoMember(3)]
        public string tip;//类型提示
        [ProtoMember(4)]
        public string des;//类型描述
        [ProtoMember(5)]
        public int level;//类型级别
        [ProtoMember(6)]
        public string img;//类型图片

    }
    #endregion

    #region AnchorInfo 主播信息

    /// <summary>
    /// 主播信息
    /// </summary>
    [ProtoContract]
    public class AnchorInfo
    {
        /// <summary>
        /// 唯一ID
        /// </summary>
        [ProtoMember(1)]
        public int id;

        /// <summary>
        /// 是否有效
        /// </summary>
        [ProtoMember(2)]
        public bool valid;

        /// <summary>
        /// 玩家GUID
        /// </summary>
        [ProtoMember(3)]
        public Guid playerID;

        /// <summary>
        /// 主播ID
        /// </summary>
        [ProtoMember(4)]
        public string anchorID;

        /// <summary>
        /// 头像URL
        /// </summary>
        [ProtoMember(5)]
        public string anchorIcon;

        /// <summary>
        /// 姓名
        /// </summary>
        [ProtoMember(6)]
        public string anchorName;

        /// <summary>
        /// 花椒账号
        /// </summary>
        [ProtoMember(7)]
        public string drabeviaAccount;

        /// <summary>
        /// 支持人数
        /// </summary>
        [ProtoMember(8)]
        public int supportCount;

        [ProtoMember(9)]
        public int state;

        [ProtoMember(10)]
        public int roomID;

        /// <summary>
        /// 房间密码
        /// </summary>
        [ProtoMember(11)]
        public int roomKey;

        /// <summary>
        /// 正在直播的游戏
        /// </summary>
        [ProtoMember(12)]
        public string gameName;

        /// <summary>
        /// 游戏位置
        /// </summary>
        [ProtoMember(13)]
        public int pos;
        
        /// <summary>
        /// 照片墙图片URL，多个，分割
        /// </summary>
        [ProtoMember(14)]
        public string photoWall;

        /// <summary>
        /// 职业认证图片URL
        /// </summary>
        [ProtoMember(15)]
        public string jobID;

        /// <summary>
        /// 星座
        /// </summary>
        [ProtoMember(16)]
        public string xingzuo;

        /// <summary>
        /// 名族
        /// </summary>
        [ProtoMember(17)]
        public string minzu;

        /// <summary>
        /// 职业
        /// </summary>
        [ProtoMember(18)]
        public string Job;

        /// <summary>
        /// 身高
        /// </summary>
        [ProtoMember(19)]
        public string Shengao;

        /// <summary>
        /// 城市
        /// </summary>
        [ProtoMember(20)]
        public string City;

        /// <summary>
        /// 个性签名
        /// </summary>
        [ProtoMember(21)]
        public string Sign;
    }
    #endregion
    #region AnchorUIParam 主播界面参数

    [ProtoContract]
    public class AnchorUIParam
    {
        /// <summary>
        /// Neither list is initialized, so a message that omits tag 1 or tag 2 leaves that list
        /// null.
        /// </summary>
        [ProtoMember(1)]
        public List<AnchorInfo> anchorList;
        [ProtoMember(2)]
        public List<Guid> supportList;
        [ProtoMember(3)]
        public String text;
    }
    #endregion
    #region DrabeviaConfig 花椒配置

    [ProtoContract]
    public class DrabeviaConfig
    {
        [ProtoMember(1)]
        public DateTime start;
        [ProtoMember(2)]
        public DateTime end;
        [ProtoMember(3)]
        public string text;
    }
    #endregion

    #region BuyMengyanRes 购买萌眼回复
    [ProtoContract]
    public class BuyMengyanRes
    {
        [ProtoMember(1)]
        public ByItemRetResult res;

        [ProtoMember(2)]
        public Dictionary<int, int> mengyanDic;

        [ProtoMember(3)]
        public int rmb;
    }
    #endregion


    [ProtoContract]
    public class GameServerStageData
    {
        [ProtoMember(1)]
        public GameServerState[] allServer;

        [ProtoMember(2)]
        public int playerCount;
    }

    [ProtoContract]
    public class GameServerState
    {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public int OnlineAccountCount;
        [ProtoMember(3)]
        public int ClientNetCount;
        [ProtoMember(4)]
        public int curTime;
        [ProtoMember(5)]
        public int allPlayerCount;
    }

    [ProtoContract]
    public class GameServerRoom
    {
        [ProtoMember(1)]
        public int count;
    }

    /// <summary>
    /// 与Service服务器建立连接的信息结构
    /// </summary>
    [ProtoContract]
    public class ConnectInfoData
    {
        /// <summary>
        /// Together with guid and the extra parameters, this forms one connection request. Because
        /// _params is initialized at construction, it is never null unless it is replaced.
        /// </summary>
        [ProtoMember(1)]
        public string ServiceType;

        /// <summary>
        /// 玩家的ID
        /// </summary>
        [ProtoMember(2)]
        public Guid guid;

        /// <summary>
        /// 额外连接参数
        /// </summary>
        [ProtoMember(3)]
        public Dictionary<string, string> _params = new Dictionary<string, string>(); 
    }


    // 32位标识结构
    [ProtoContract]
    public struct UIntFlag
    {
        /// <summary>
        /// Bit i of mValue is flag i. For example, 5 (binary 101) means flags 0 and 2 are set.
        /// </summary>
        [ProtoMember(1)]
        public UInt32 mValue;

        /// <summary>
        /// UIntFlag is a struct, so setting a flag through a copy, such as one returned by a
        /// property, changes only that copy and not the stored value.
        /// </summary>
        public bool this[int index]
        {
            // Indexes of 32 or more return false without shifting. With mValue 5, index 2 masks
            // with 4 and returns true, while index 1 masks with 2 and returns false.
            get { return index < 32 && (mValue & (1 << index)) != 0; }
            // Indexes of 32 or more are ignored. The shift yields an int, so it is cast back to
            // UInt32. Setting index 3 on 5 gives 13, and clearing index 0 on 13 gives 12.
            set { if (index < 32) { if (value) mValue |= (UInt32)(1 << index); else mValue &= (UInt32)~(1 << index); } }
        }

        /// <summary>
        /// True only when every bit is clear: make() yields true and make(true) yields false.
        /// </summary>
        public bool empoty { get { return mValue == 0; } }

        /// <summary>
        /// This forwards to make(false), so the result starts with every flag clear.
        /// </summary>
        public static UIntFlag make(){ return make(false); }
        public static UIntFlag make(bool initValues) 
        { 
            // The local struct must have its only field assigned before it is returned, so both
            // branches write mValue.
            UIntFlag flag;
            if(initValues)
                flag.mValue = UInt32.MaxValue;
            else
                flag.mValue = 0;
            return flag; 
        }
    }

    // 64位标识结构
    [ProtoContract]
    public struct UInt64Flag
    {
        /// <summary>
        /// This is the 64-flag version of UIntFlag: bit i of mValue is flag i, for i from 0 to 63.
        /// </summary>
        [ProtoMember(1)]
        public UInt64 mValue;

        public bool this[int index]
        {
            // The shift uses 1UL, so all 64 positions are reachable. Indexes of 64 or more read as
            // false, and index 40 tests the mask 2 to the power 40.
            get { return index < 64 && (mValue & (1UL << index)) != 0; }
            // Indexes of 64 or more are ignored. No cast is needed here, because a shift of 1UL
            // already yields a UInt64.
            set { if (index < 64) { if (value) mValue |= 1UL << index; else mValue &= ~(1UL << index); } }
        }

        /// <summary>
        /// True only when all 64 bits are zero.
        /// </summary>
        public bool empoty { get { return mValue == 0; } }

        /// <summary>
        /// Calling new UInt64Flag() with no arguments still gives the language's zeroed struct
        /// rather than running this constructor; only new UInt64Flag(true) or an explicit argument
        /// runs it.
        /// </summary>
        public UInt64Flag(bool initValues = false)
        {
            if (initValues)
                mValue = UInt64.MaxValue;
            else
                mValue = 0;
        }

        /// <summary>
        /// This mutates the struct in place, so calling it on a copy, such as a property result,
        /// leaves the original unchanged. Passing true sets all 64 flags, and the default false
        /// clears them.
        /// </summary>
        public void Clear(bool initValues = false)
        {
            if (initValues)
                mValue = UInt64.MaxValue;
            else
                mValue = 0;
        }

        public static UInt64Flag make() { return make(false); }
        public static UInt64Flag make(bool initValues) 
        { 
            // The no-argument new gives the zeroed default, and Clear then applies the requested
            // state, so make(true) returns UInt64.MaxValue.
            UInt64Flag flag = new UInt64Flag();
            flag.Clear(initValues);
            return flag; 
        }
    }
}
namespace Game.Collections
{
    /// <summary>
    /// Keeps every behavior of the system queue and adds a public Add, which lets protobuf-net
    /// populate it like a list and lets collection initializers fill it.
    /// </summary>
    public class Queue<T> : System.Collections.Generic.Queue<T>
    {
        public Queue()
        {
        }

        public Queue(System.Collections.Generic.IEnumerable<T> collection)
            : base(collection)
        {
        }

        public Queue(int capacity)
            : base(capacity)
        {
        }

        /// <summary>
        /// Forwards to Enqueue, so items added during deserialization come out of Dequeue in the
        /// order they were read.
        /// </summary>
        public void Add(T v)
        {
            Enqueue(v);
        }
    }
}
namespace Game.Battles.Datas
{
    /// <summary>
    /// The ProtoInclude tags 100 and 101 record which subtype was written. A TalkData or SeerData
    /// placed in a BattleStateData slot, such as SceneAsyncData.states, therefore comes back as the
    /// same subtype, and these tags must stay unique and unchanged.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(100, typeof(TalkData))]
    [ProtoInclude(101, typeof(SeerData))]
    public class BattleStateData
    {
        public BattleStateData()
        {
        }
    }
    /// <summary>
    /// Tags 1 to 5 here belong to this subtype's own nested message, so they do not collide with
    /// any tags on BattleStateData.
    /// </summary>
    [ProtoContract]
    public class TalkData : BattleStateData
    {
        [ProtoMember(1)]
        public int talking_pos;

        [ProtoMember(2)]
        public float talkTime;

        [ProtoMember(3)]
        public int next_talk_pos;

        [ProtoMember(4)]
        public bool is_add_time;

        [ProtoMember(5)]
        public bool forbid_talk;
    }
    [ProtoContract]
    public class SeerData : BattleStateData
    {
        /// <summary>
        /// Initialized so that it is never null, even when no entries arrive for tag 1.
        /// </summary>
        [ProtoMember(1)]
        public List<int> seer_list = new List<int>();
    }
    /// <summary>
    /// Tag 100 marks PlayerBattleAsyncData data. Members of this base class use their own tag
    /// space, so id can share tag 1 with the derived info field.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(100, typeof(PlayerBattleAsyncData))]
    public class ObjectBattleAsyncData
    {
        [ProtoMember(1)]
        public int id;
    }
    [ProtoContract]
    public class PlayerBattleAsyncData : ObjectBattleAsyncData
    {
        /// <summary>
        /// 玩家信息
        /// </summary>
        [ProtoMember(1)]
        public PlayerInfo info;

        /// <summary>
        /// 位置id
        /// </summary>
        [ProtoMember(2)]
        public int pos;

        /// <summary>
        /// 玩家id
        /// </summary>
        [ProtoMember(3)]
        public int ply_id;

        /// <summary>
        /// 猜死视频的房间
        /// </summary>
        [ProtoMember(4)]
        public string video_sn;

        /// <summary>
        /// 玩家是否死亡
        /// </summary>
        [ProtoMember(5)]
        public bool dead;

        /// <summary>
        /// 猜死视频的UID
        /// </summary>
        [ProtoMember(6)]
        public string video_uid;

        /// <summary>
        /// 猜死视频的积分CODE
        /// </summary>
        [ProtoMember(7)]
        public string video_usign;

        /// <summary>
        /// 是否已经准备
        /// </summary>
        [ProtoMember(8)]
        public bool is_ready;

        /// <summary>
        /// Tags 10 and 11 are declared out of order and tag 9 sits between them. Order in the
        /// source is irrelevant on the wire; only the numbers count.
        /// </summary>
        [ProtoMember(9)]
        public PlayerBattleState state;

        /// <summary>
        /// 举报列表
        /// </summary>
        [ProtoMember(11)]
        public List<int> TipoffVictimList = new List<int>();

        /// <summary>
        /// 角色装扮
        /// </summary>
        [ProtoMember(10)]
        public CustomizationData customdata;

        [ProtoMember(12)]
        public double enterRoomTime;
    }
    [ProtoContract]
    public class SceneAsyncInfo
    {
        /// <summary>
        /// 游戏场景ID
        /// </summary>
        [ProtoMember(1)]
        public Guid guid;

        /// <summary>
        /// 房间资源ID
        /// </summary>
        [ProtoMember(2)]
        public int res_id;
    }
    /// <summary>
    /// The tags start at 2, so tag 1 is unused for this message.
    /// </summary>
    [ProtoContract]
    public class SceneAsyncData
    {
        [ProtoMember(2)]
        public bool BattleStart;

        [ProtoMember(3)]
        public int room_id;

        [ProtoMember(4)]
        public Guid guid;

        [ProtoMember(5)]
        public int police;

        [ProtoMember(6)]
        public string video_room_id;

        /// <summary>
        /// Declared as the base type, so each element keeps its TalkData or SeerData subtype
        /// through the ProtoInclude tags on BattleStateData.
        /// </summary>
        [ProtoMember(7)]
        public List<BattleStateData> states = new List<BattleStateData>();

        [ProtoMember(8)]
        public int day;

        [ProtoMember(9)]
        public int stage;

        /// <summary>
        /// Initialized to a new BattleRecords, so a message without tag 10 still leaves a usable
        /// record object rather than null.
        /// </summary>
        [ProtoMember(10)]
        public BattleRecords record = new BattleRecords();

        [ProtoMember(11)]
        public bool ShowVoted;

        [ProtoMember(12)]
        public int OwnerPos;

        [ProtoMember(13)]
        public int number;

        [ProtoMember(14)]
        public int password;

        [ProtoMember(15)]
        public bool is_create;

        [ProtoMember(16)]
        public bool world_match;
    }

    [ProtoContract]
    public class ScenePlayersData
    {
        /// <summary>
        /// Entries declared as ObjectBattleAsyncData can be PlayerBattleAsyncData instances, and
        /// they deserialize back as that subtype through tag 100.
        /// </summary>
        [ProtoMember(1)]
        public List<ObjectBattleAsyncData> PlayerDatas = new List<ObjectBattleAsyncData>();
    }
}
namespace Game.Data
{
    #region Announcement

    [ProtoContract]
    public class Announcement
    {
        [ProtoMember(1)]
        public string guid;

        [ProtoMember(2)]
        public string title;

        [ProtoMember(3)]
        public string content;

        [ProtoMember(4)]
        public bool showIcon;

        [ProtoMember(5)]
        public string imageUrl;

        [ProtoMember(6)]
        public AnnouncementType anType;

        [ProtoMember(7)]
        public DateTime startTime;

        [ProtoMember(8)]
        public DateTime endTime;

        [ProtoMember(9)]
        public int rowOrder;

        /// <summary>
        /// Copies every serialized field except guid into ann, so the target keeps its own
        /// identity. Passing null throws NullReferenceException on the first assignment.
        /// </summary>
        public void CopyTo(Announcement ann)
        {
            ann.title = title;
            ann.content = content;
            ann.showIcon = showIcon;
            ann.imageUrl = imageUrl;
            ann.anType = anType;
            ann.startTime = startTime;
            ann.endTime = endTime;
            ann.rowOrder = rowOrder;
        }
    }

    #endregion
    #region BattleSceneAsyncData

    [ProtoContract]
    public class BattleSceneAsyncData
    {
        [ProtoMember(1)]
        public Guid scene_id;
        /// <summary>
        /// The element type is the nested struct declared below, not Game.BattlePlayerInfo, so each
        /// element carries plyData, check_id, supportAnchor, isAnchor and customData.
        /// </summary>
        [ProtoMember(2)]
        public List<BattlePlayerInfo> players = new List<BattlePlayerInfo>();
        [ProtoMember(3)]
        public int res_id;
        [ProtoMember(4)]
        public int number;
        [ProtoMember(5)]
        public int password;
        [ProtoMember(6)]
        public bool isCreate;
        [ProtoMember(7)]
        public Guid creatorGuid;

        /// <summary>
        /// Scans the players list in order and returns true at the first element whose plyData.guid
        /// equals guid. An empty list returns false, and each call costs time proportional to the
        /// player count.
        /// </summary>
        public bool HasPlayer(Guid guid)
        {
            // The elements are structs, so the loop works on copies, and nothing it could change
            // would reach the list.
            foreach (BattlePlayerInfo info in players)
            {
                if (info.plyData.guid == guid)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Because this is a struct, changing a field of an element means reading it out of the
        /// list, modifying the copy and storing it back by index.
        /// </summary>
        [ProtoContract]
        public struct BattlePlayerInfo
        {
            [ProtoMember(1)]
            public PlayerInfo plyData;

            [ProtoMember(2)]
            public int check_id;

            [ProtoMember(3)]
            public Guid supportAnchor;

            [ProtoMember(4)]
            public bool isAnchor;

            [ProtoMember(5)]
            public CustomizationData customData;
        }
    }

    #endregion

    [ProtoContract]
    public class StageData
    {
        [ProtoMember(1)]
        public bool mFinish;

        /// <summary>
        /// A byte, so values above 255 cannot be held.
        /// </summary>
        [ProtoMember(2)]
        public byte mStarNumber;
    }

    #region ConstStr

    public class ConstStr
    {
    }

    #endregion

    [ProtoContract]
    public class DevicesData
    {
        [ProtoMember(1)]
        public string devices;

        [ProtoMember(2)]
        public string cusdevices;
    }

    [ProtoContract]
    public class DevicesDetailData
    {
        [ProtoMember(1)]
        public string type;

        [ProtoMember(2)]
        public string model;
    }

    #region FriendInfo

    /// <summary>
    /// The tags used are 1, 2, 3, 5, 6, 7, 9 and 10; numbers 4 and 8 are free. The declaration
    /// order differs from the tag order, which has no effect on the wire.
    /// </summary>
    [ProtoContract]
    public class FriendInfo
    {
        [ProtoMember(1)]
        public Guid dbId;
        /// <summary>
        /// An auto-property rather than a field, and protobuf-net serializes it the same way
        /// because it carries a ProtoMember tag.
        /// </summary>
        [ProtoMember(6)]
        public FriendApplyState state { get; set; }
        [ProtoMember(2)]
        public bool isOnline;

        [ProtoMember(3)]
        public DateTime createTime;

        [ProtoMember(5)]
        public PlayerInfo mFriend;

        /// <summary>
        /// Starts as an empty string rather than null, so a message without tag 7 still leaves a
        /// non-null name.
        /// </summary>
        [ProtoMember(7)]
        public string mGuildName = "";

        [ProtoMember(9)]
        public int mTeamID;


        [ProtoMember(10)]
        public CustomizationData customInfo;

        /// <summary>
        /// 用于服务器转换
        /// </summary>
        public static FriendInfo ChangeFriend(PlayerInfo ply, FriendInfo friend)
        {
            // Builds a new object instead of changing friend. It copies dbId, createTime and
            // isOnline, and sets mFriend to ply. mGuildName, mTeamID and customInfo take their
            // defaults of an empty string, 0 and null.
            FriendInfo newFri = new FriendInfo()
            {
                dbId = friend.dbId,
                createTime = friend.createTime,
                isOnline = friend.isOnline,
                mFriend = ply
            };
            // Swaps the two directional states so each side sees the request from its own point of
            // view: OtherApply becomes SelfApply and SelfApply becomes OtherApply. Every other
            // state passes through unchanged.
            FriendApplyState fap = friend.state;
            if (fap == FriendApplyState.OtherApply)
                fap = FriendApplyState.SelfApply;
            else if (fap == FriendApplyState.SelfApply)
                fap = FriendApplyState.OtherApply;
            newFri.state = fap;
            return newFri;
        }
    }

    #endregion
    #region FriendPlayerInfo

    [ProtoContract]
    public class FriendPlayerInfo
    {
        [ProtoMember(1)]
        public PlayerInfo playInfo;

        [ProtoMember(2)]
        public bool isSucceed;

        [ProtoMember(3)]
        public CustomizationData CustomInfo;
    }
    #endregion

    #region ApplyFriendDate

    [ProtoContract]
    public class ApplyFriendDate
    {
        [ProtoMember(1)]
        public Guid playerGuid;

        [ProtoMember(2)]
        public DateTime applyDateTime;

        [ProtoMember(3)]
        public PlayerInfo playInfo;

        /// <summary>
        /// Has no ProtoMember, so it is never serialized, and it stays Guid.Empty on any object
        /// created by deserialization.
        /// </summary>
        public Guid dbId;
    }

    #endregion

    #region GiveGiftDate

    [ProtoContract]
    public class GiveGiftDate
    {
        [ProtoMember(1)]
        public Guid playerGuid;

        [ProtoMember(2)]
        public DateTime giveDateTime;

        [ProtoMember(3)]
        public GiveGiftType state;
    }

    #endregion

    #region ReceiveGiveGiftDate

    [ProtoContract]
    public class ReceiveGiveGiftDate
    {
        [ProtoMember(1)]
        public PlayerInfo plyinfo;

        [ProtoMember(2)]
        public GiveGiftType state;

        [ProtoMember(3)]
        public DateTime createDateTime;
    }

    #endregion
    # region ServerReceiveGiveGiftDate

    [ProtoContract]
    public class ServerReceiveGiveGiftDate
    {

        [ProtoMember(1)]
        public GiveGiftType state;

        [ProtoMember(2)]
        public DateTime createDateTime;
    }

    #endregion
    [ProtoContract]
    public class ChatPlayerInfo
    {
        /// <summary>
        /// 玩家系统信息
        /// </summary>
        [ProtoMember(1)]
        public PlayerInfo info;

        /// <summary>
        /// 自定义形象图片
        /// </summary>
        [ProtoMember(6)]
        public CustomizationData custom_info;

        /// <summary>
        /// Both dictionaries are initialized, so they are empty rather than null when a message
        /// omits tag 4 or tag 5; tags 2 and 3 are unused.
        /// </summary>
        [ProtoMember(4)]
        public Dictionary<int, BattleResult> battle_result = new Dictionary<int, BattleResult>();

        [ProtoMember(5)]
        public Dictionary<int, int> receive_gifts = new Dictionary<int, int>();
    }

    #region PlayerCustomizationAsyncData

    [ProtoContract]
    public class PlayerCustomizationAsyncData
    {
        [ProtoMember(1)]
        public CustomizationData info;
    }
    #endregion

    #region PlatformData

    [ProtoContract]
    public class PlatformData
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public string name;

        [ProtoMember(3)]
        public string url;

        [ProtoMember(4)]
        public string version;

        /// <summary>
        /// Copies name, url and version only when data is not null and its id matches this object's
        /// id; otherwise it returns without changing anything. For example, ids 3 and 3 copy, while
        /// ids 3 and 4 do nothing. The id itself is never copied.
        /// </summary>
        public void CopyTo(PlatformData data)
        {
            if (data == null || data.id != id) return;
            data.name = name;
            data.url = url;
            data.version = version;
        }
    }

    #endregion

    #region PlayerAsyncData

    /// <summary>
    /// protobuf-net builds this through its parameterless constructor, so every initialized
    /// collection and object below is non-null even when its tag is missing from the data. The tag
    /// numbers are sparse and out of order.
    /// </summary>
    [ProtoContract]
    public class PlayerAsyncData
    {
         /// <summary>
        /// 玩家信息
        /// </summary>
        [ProtoMember(1)]
        public PlayerInfo baseInfo;

        /// <summary>
        /// 战场信息
        /// </summary>
        [ProtoMember(3)]
        public Dictionary<int, BattleResult> mBattleResult = new Dictionary<int, BattleResult>();

        [ProtoMember(21)]
        public GiftPackData giftPack = new GiftPackData();

        [ProtoMember(22)]
        public Dictionary<int, Dictionary<int, int>> itemsDic = new Dictionary<int, Dictionary<int, int>>();

        [ProtoMember(15)]
        public DateTime ServerOpenTime;

        [ProtoMember(23)]
        public bool isFirstJoinGame;

        [ProtoMember(30)]
        public Dictionary<int, int> mReceiveGift = new Dictionary<int, int>();

        [ProtoMember(31)]
        public PlayerAchieveData achieve = new PlayerAchieveData();

        [ProtoMember(32)]
        public List<int> frame_list = new List<int>();

        /// <summary>
        /// This default string stays in place whenever the data carries no value for tag 33.
        /// </summary>
        [ProtoMember(33)]
        public string shareURL = "http://203.0.113.10:9527/?roomNo=";

        [ProtoMember(34)]
        public long mLastFreeDrawTime;

        [ProtoMember(35)]
        public int nTipoffTime;

        [ProtoMember(36)]
        public CustomizationData customizationdata = new CustomizationData();

        [ProtoMember(37)]
        public int red_money;

        [ProtoMember(38)]
        public int remain_Clear_Punish_Time;

        [ProtoMember(39)]
        public Dictionary<int, int> rechargeDic = new Dictionary<int, int>();
    }
    #endregion

    #region PlayerInfo

    /// <summary>
    /// Tags 3, 4 and 7 are unused. This record is nested in many other contracts in this file, so
    /// renumbering any of its members changes all of them on the wire.
    /// </summary>
    [ProtoContract]
    public class PlayerInfo
    {
        [ProtoMember(1)]
        public string account;

        [ProtoMember(2)]
        public Guid guid;

        [ProtoMember(5)]
        public string name;

        /// <summary>
        /// mongo user_id
        /// </summary>
        [ProtoMember(6)]
        public int user_id;

        [ProtoMember(8)]
        public string customIcon;

        [ProtoMember(9)]
        public int icon_id;

        [ProtoMember(10)]
        public int complain;

        [ProtoMember(11)]
        public int level;

        [ProtoMember(12)]
        public int exp;

        [ProtoMember(13)]
        public string token;

        [ProtoMember(14)]
        public string drabeviaid;

        [ProtoMember(15)]
        public int game_mode;

        [ProtoMember(16)]
        public int rmb;

        [ProtoMember(17)]
        public int frame_id;

        [ProtoMember(18)]
        public int vip_ent_time;

        [ProtoMember(19)]
        public string m_sAddress;
    } 

    #endregion
}
