/*
 * Shared enums for the game: group stance, results of creating a player, server load, remoting
 * object type tags, log flush levels and how a period repeats.
 */
namespace Game
{
	/// <summary>
	/// Explicit values 0 to 2, so default(eGroupState) is Friend.
	/// </summary>
	public enum eGroupState
	{
		Friend = 0,
		Neutral = 1,
		Enemy = 2,
	}

    //创建角色的返回值
    public enum eCreatePlayerResult
    {
        /// <summary>
        /// Success is 0, the implicit first value, so a default-initialised result reads as
        /// success; later members count up to ServerIDEror = 5.
        /// </summary>
        Success, //创建角色成功
        Fail, //非法名称
        SameName, //角色已经存在
        LengthError, //名字非法(两字到7字)
        HaveBlack, //名字非法(黑名单)
        ServerIDEror, //地图ID不存在
    }


    /// <summary>
    /// Numbering starts at 1, so default(eServerState), which is 0, matches no named member.
    /// </summary>
    public enum eServerState
    {
        Smooth = 1, //服务器流畅
        Hot, //服务器火爆
        Crowd, //服务器拥挤
    }

    /// <summary>
    /// Byte-backed, so tags fit in 0 to 255; values serve as RemotingGuidAttribute tags, as
    /// PlayerNetObject (8) does on IPlayerNetObject. Gaps such as 2 to 4 and 9 to 14 have no
    /// member.
    /// </summary>
    public enum eRemotingObjectType : byte
    {
        IServerService		= 0,    		                    //服务器服务

        INet				= 1,                   	            //客户端处理服务器消息的对象

        ClientPlayer		= 5,                                    //客户端主角的实现对象
        Player				= 6,									//玩家对应的实现对象
        ClientNetObject		= 7,	                                //客户端网络同步对象ClientNetPlayer
        PlayerNetObject		= 8,	                                //网络同步对象PlayerNet

        GameGM              = 15,                                   //GM工具(客户端服务器专属)

        ServerFormWorld     = 16,
        ServerFromBattleServer  = 17,

        ClientBattlePlayerNet = 20,                                    //网络同步对象ClientNetBattlePlayer

        ServerBattlePlayerNet = 21,                                    //网络同步对象ServerNetBattlePlayer
        ServerBattlePlayer = 22,                                //战斗玩家对象

        ClientBattlePlayer    = 23,
        ServerBattleScene   = 24,                               //战斗场景对象
        ClientBattleScene   = 25,

        WorldFromClient		= 29,
        WorldFromLogin		= 30,								//从登入的消息

        WarZoneServerNetObject= 31,                             //战区服务器网络同步对象

        WorldPlayerFromClient = 32,                             //客户端经世界转发给玩家对象的消息(组队)

        WorldFriendFromServer = 34,

        ServerFromWorldFriend = 35,

        ServerUnionNetFromServer = 36,

        ServerFromServerUnion = 37,

        ServerPlayerStateAsync = 38, //战场服务器 战场服务器 CrossCenter三者之间的数据格式定义

        IBattleServerToWorldServer = 40, //战场服务器主动发消息给世界服务器

        IWorldServerToBattleServer = 41, //世界服务器主动发消息给战场服务器

        ILoginFormWorld = 42, //世界服务器主动给登录服务器发消息

        WorldFromFriendServer = 45,                             //friend服务器的: 世界服务器==》朋友服务器的消息
        FriendServerFromWorld = 46,                             //friend服务器的: 朋友服务器==》世界服务器的消息

        WorldFormGM = 50, //gm服务器发到world
        GMFromWorld = 51, //world服务器发到gm

        DeployClientObject = 60, //deploy tool <- server process
        DeployServerObject = 61, //deploy tool -> server process
        Test				= 100,
    };

    /// <summary>
    /// Members count up from eNone = 0, so eError is 1 and eAll is 5; this ordering is what lets
    /// eError and the modes after it form a single range.
    /// </summary>
    public enum eLogFlushLevel
    {
        eNone = 0,  //不打印log
        eError,  //eError模式及以上模式都为强制刷新
        eWarning,
        eLog,
        eDebug,
        eAll,       //所有的Log
    }

    /// <summary>
    /// Point is 0, Week 1 and OpenServer 2, counting from the first member.
    /// </summary>
    public enum ePeriodLoopType
    {
        Point,      //时间点
        Week,       //每周
        OpenServer, //从开服时间开始依次累加的具体時間
    }
}
