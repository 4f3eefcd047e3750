/*
 * Requests the client makes of its player object on the world side, bound to GameWorldMsg ids.
 * Many methods return values (lists, int-to-int maps, bools, int codes, UseItemResult), so those
 * calls produce a reply. The void ones can only have their outcome reported through IClientPlayer
 * messages. The requests cover relay buffers, rooms, announcements, records and rankings, profile
 * customization, achievements, gifts and items, and punishment time.
 */
using System;
using System.Collections.Generic;

using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting;
using System.Security.Permissions;


using Game.Collections;
using Game;
using Game.Data;

namespace Game
{
	[RemotingGuidAttribute(eRemotingObjectType.Player)]
	public interface IPlayer
	{
		/// <summary>
		/// SendToWorld and SendToWorldFriend carry a Guid and a raw SysBuffer, the same shape as
		/// IClientPlayer.WorldResult and WorldFriendResult.
		/// </summary>
		[Game.Messages.MsgMethod((ushort)GameWorldMsg.SendToWorld)]
	void SendToWorld(System.Guid guid, SysBuffer buff);
	
		[Game.Messages.MsgMethod((ushort)GameWorldMsg.SendToWorldFriend)]
	void SendToWorldFriend(System.Guid guid, SysBuffer buff);
	
		[Game.Messages.MsgMethod((ushort)GameWorldMsg.SetIcon)]
	void SetIcon(int icon, string customIcon);
	
		[Game.Messages.MsgMethod((ushort)GameWorldMsg.QuickJoinRoom)]
	void QuickJoinRoom(int roomid);
	
		[Game.Messages.MsgMethod((ushort)GameWorldMsg.CreateRoom)]
	void CreateRoom(int roomid);
	
		/// <summary>
		/// Only JoinRoom takes a code; QuickJoinRoom and CreateRoom take just the room id.
		/// </summary>
		[Game.Messages.MsgMethod((ushort)GameWorldMsg.JoinRoom)]
	void JoinRoom(int roomid, string code);
	
		[Game.Messages.MsgMethod((ushort)GameWorldMsg.GetAnnouncement)]
	List<Announcement> GetAnnouncement();
	
		/// <summary>
		/// Returns Game.Collections.Queue, not the System.Collections.Generic queue, so callers
		/// need that namespace.
		/// </summary>
		[Game.Messages.MsgMethod((ushort)GameWorldMsg.GetBattleRecords)]
	Game.Collections.Queue<BattleRecords> GetBattleRecords();
	
		[Game.Messages.MsgMethod((ushort)GameWorldMsg.GetPlayerInfo)]
	ChatPlayerInfo GetPlayerInfo();
	
		[Game.Messages.MsgMethod((ushort)GameWorldMsg.ExitQuicklyBattle)]
	void ExitQuicklyBattle();

        /// <summary>
        /// AskBattleDataRinking, GetPlayerRankData, AskRinking and GetPlayerRanking each take an
        /// int type. The Ask forms return lists, and the Get forms return a single entry.
        /// </summary>
        [Game.Messages.MsgMethod((ushort)GameWorldMsg.AskBattleDataRinking)]
    List<PlayerRankData> AskBattleDataRinking(int type);

        [Game.Messages.MsgMethod((ushort)GameWorldMsg.GetBattleDatas)]
    Dictionary<int, int> GetBattleDatas();

        [Game.Messages.MsgMethod((ushort)GameWorldMsg.SetArea)]
    void SetArea(int id);

        [Game.Messages.MsgMethod((ushort)GameWorldMsg.GetPlayerRankData)]
    PlayerRankData GetPlayerRankData(int type);

        //排行
        [Game.Messages.MsgMethod((ushort)GameWorldMsg.AskRinking)]
    List<PlayerRanking> AskRinking(int type);

        [Game.Messages.MsgMethod((ushort)GameWorldMsg.GetPlayerRanking)]
    PlayerRanking GetPlayerRanking(int type);

        /// <summary>
        /// IClientPlayer.PlayerNameChange is the shown message that carries the outcome of a
        /// rename.
        /// </summary>
        [Game.Messages.MsgMethod((ushort)GameWorldMsg.ChangePlayerName)]
    void ChangePlayerName(string name);

        [Game.Messages.MsgMethod((ushort)GameWorldMsg.ChangeGameMode)]
    void ChangeGameMode(int type);

        /// <summary>
        /// Sex and age return nothing, while address, data and declaration return a UseItemResult.
        /// </summary>
        [Game.Messages.MsgMethod((ushort)GameWorldMsg.SetCustomizationSex)]
    void SetCustomizationSex(int nSex);

        [Game.Messages.MsgMethod((ushort)GameWorldMsg.SetCustomizationAge)]
    void SetCustomizationAge(int nAge);

        [Game.Messages.MsgMethod((ushort)GameWorldMsg.SetCustomizationAddress)]
    UseItemResult SetCustomizationAddress(string sAddress);

    [Game.Messages.MsgMethod((ushort)GameWorldMsg.SetCustomizationData)]
    UseItemResult SetCustomizationData(GameItemType type, int nId);             //设置玩家的返回结果

      [Game.Messages.MsgMethod((ushort)GameWorldMsg.SetCustomizationmDeclaration)]
    UseItemResult SetCustomizationmDeclaration(string sDeclaration);

    //成就部分
        [Game.Messages.MsgMethod((ushort)GameWorldMsg.ReceiveAchieve)]
    bool ReceiveAchieve(int achieve_id);                                            //返回是否可领取成就
        [Game.Messages.MsgMethod((ushort)GameWorldMsg.AddDetectFaceTime)]
    void AddDetectFaceTime(int time);                                           //识别时间

        [Game.Messages.MsgMethod((ushort)GameWorldMsg.OpenCustomUI)]
    void OpenCustomUI();                                           //打开自定义界面

        //好友聊天等
    [Game.Messages.MsgMethod((ushort)GameWorldMsg.RefreshRongToken)]
    void RefreshRongToken();

    [Game.Messages.MsgMethod((ushort)GameWorldMsg.GetReceiveGift)]
    Dictionary<int, int> GetReceiveGift();

    [Game.Messages.MsgMethod((ushort)GameWorldMsg.OpenGiftPacks)]
    GiftPackData OpenGiftPacks();                       //使用奖励礼包



    //背包
    [Game.Messages.MsgMethod((ushort)GameWorldMsg.GivePlayerGift)]
    bool GivePlayerGift(Guid ply_guid, int gift_id);              //赠送玩家礼物

    /// <summary>
    /// GetPlayerGift, GetItemByType, GetPlayerItem, GetPlayerFaceU, GetReceiveGift, GetBattleDatas
    /// and GetPlayerCustomData all return int-to-int maps.
    /// </summary>
    [Game.Messages.MsgMethod((ushort)GameWorldMsg.GetPlayerGift)]
    Dictionary<int, int> GetPlayerGift();                         //获得玩家自己的礼物

    [Game.Messages.MsgMethod((ushort)GameWorldMsg.GetItemByType)]
    Dictionary<int, int> GetItemByType(int type);                 //根据类型获得玩家身上物品

    /// <summary>
    /// Returns an int, unlike the bool returned by GivePlayerGift and GivePlayerFaceU.
    /// </summary>
    [Game.Messages.MsgMethod((ushort)GameWorldMsg.GiveItemC2S)]
    int GiveItemC2S(Guid ply_guid, int type, int gift_id);      //赠送礼物物品 param1赠送的玩家Guid param2赠送的物品类型 param3为物品的编号

    //华角
    [Game.Messages.MsgMethod((ushort)GameWorldMsg.GetPlayerDrabeViaInfo)]
    List<Guid> GetPlayerDrabeViaInfo();                    //获得玩家选择角色信息

    [Game.Messages.MsgMethod((ushort)GameWorldMsg.SupportAnchor)]
    int SupportAnchor(Guid id);                           //支持这个角色信息

    [Game.Messages.MsgMethod((ushort)GameWorldMsg.CostItem)]
    bool CostItem(int item_id);                           //使用礼物

    // 道具
    [Game.Messages.MsgMethod((ushort)GameWorldMsg.GetPlayerItem)]
    Dictionary<int, int> GetPlayerItem();                 //玩家物品

    //脸u
    [Game.Messages.MsgMethod((ushort)GameWorldMsg.UseFaceU)]
    bool UseFaceU(int face_id);                           //使用脸u

    [Game.Messages.MsgMethod((ushort)GameWorldMsg.GetPlayerFaceU)]
    Dictionary<int, int> GetPlayerFaceU();                //玩家脸u

    [Game.Messages.MsgMethod((ushort)GameWorldMsg.GivePlayerFaceU)]
    bool GivePlayerFaceU(Guid ply_guid, int face_id);

    //抽奖宝箱
    [Game.Messages.MsgMethod((ushort)GameWorldMsg.DrawBox)]
    List<DrawData> DrawBox(int draw_id);

    //拥有的客户个性化服装，表情
    [Game.Messages.MsgMethod((ushort)GameWorldMsg.GetPlayerCustomData)]
    Dictionary<int, int> GetPlayerCustomData(GameItemType type);         //根据类型获得玩家身上物品

    //购买客户个性化服装，表情
    [Game.Messages.MsgMethod((ushort)GameWorldMsg.BuyCustomizationItem)]
    int BuyCustomizationItem(int item_id);        //根据表ID 购买这个或这套

    //免惩罚清除
    [Game.Messages.MsgMethod((ushort)GameWorldMsg.ClearPunishTime)]
    void ClearPunishTime();                     //免处罚清除

    /// <summary>
    /// ClearPunishTime returns nothing, while CostClearPunishTime and CheckPunishtime return an
    /// int.
    /// </summary>
    [Game.Messages.MsgMethod((ushort)GameWorldMsg.CostClearPunishTime)]
    int CostClearPunishTime();                  //消费清除处罚时间

        [Game.Messages.MsgMethod((ushort)GameWorldMsg.CheckPunishtime)]
    int CheckPunishtime();                  //每一次进入大厅检查这个玩家是否还有免罚时间

    [Game.Messages.MsgMethod((ushort)GameWorldMsg.ByFaceUItem)]
    BuyMengyanRes ByFaceUItem(int item_id);

    [Game.Messages.MsgMethod((ushort)GameWorldMsg.SetFrame)]
    void SetFrame(int frame);

    [Game.Messages.MsgMethod((ushort)GameWorldMsg.TeamStart)]
    void TeamStart();

    [Game.Messages.MsgMethod((ushort)GameWorldMsg.TeamExit)]
    void TeamExit();
    };
}
