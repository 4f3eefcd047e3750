/*
 * Messages the client receives for its player outside battle: room and quick-match outcomes,
 * handoff to a battle scene, friend lists and requests, achievements, purchases and currency,
 * profile customization, and punishment timers. MsgMethod binds each method to a GamePlayerMsg
 * value cast to ushort. RemotingGuidAttribute binds the interface to
 * eRemotingObjectType.ClientPlayer. Every method returns void, so no value goes back to the
 * sender. Several messages have the same shape as requests in IPlayer: WorldResult and
 * WorldFriendResult take the same (Guid, SysBuffer) pair as SendToWorld and SendToWorldFriend, and
 * the Synchronize methods carry the values that IPlayer's SetCustomization calls change.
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
	[RemotingGuidAttribute(eRemotingObjectType.ClientPlayer)]
	public interface IClientPlayer
	{
		[Game.Messages.MsgMethod((ushort)GamePlayerMsg.WorldResult)]
	void WorldResult(System.Guid guid,Game.SysBuffer buff);
	
		/// <summary>
		/// Gives an endpoint as ip and port, plus the Guid of the battle scene and a check_flag
		/// integer. IClientBattleScene.DestroyScene later takes a Guid of the same kind.
		/// </summary>
		[Game.Messages.MsgMethod((ushort)GamePlayerMsg.EnterBattleScene)]
	void EnterBattleScene(string ip, int port, System.Guid sceneGuid, int check_flag);
	
		[Game.Messages.MsgMethod((ushort)GamePlayerMsg.QuicklySearchNotFind)]
	void QuicklySearchNotFind();
	
		[Game.Messages.MsgMethod((ushort)GamePlayerMsg.RefreshComplain)]
	void RefreshComplain(int count);
	
		[Game.Messages.MsgMethod((ushort)GamePlayerMsg.JoinRoomError)]
	void JoinRoomError(Game.EnterRoomResult resu);
	
		[Game.Messages.MsgMethod((ushort)GamePlayerMsg.BattleEndRecord)]
	void BattleEndRecord(Game.Data.BattleRecords record);

		[Game.Messages.MsgMethod((ushort)GamePlayerMsg.QuicklyToCDTime)]
	void QuicklyToCDTime();
	
		[Game.Messages.MsgMethod((ushort)GamePlayerMsg.QuicklyCount)]
	void QuicklyCount(int count);
	
		[Game.Messages.MsgMethod((ushort)GamePlayerMsg.PlayerExpLv)]
	void PlayerExpLv(int exp, int lv);
	
		[Game.Messages.MsgMethod((ushort)GamePlayerMsg.PlayerNameChange)]
	void PlayerNameChange(bool suc, string name);

        //好友相关
        [Game.Messages.MsgMethod((ushort)GamePlayerMsg.WorldFriendResult)]
    void WorldFriendResult(System.Guid guid, Game.SysBuffer buff);

        //生涯部分
        [Game.Messages.MsgMethod((ushort)GamePlayerMsg.SynchroAchieveGlobalData)]
    void SynchroAchieveGlobalData(Dictionary<int, int> values);                             //服务器向客户端发送成就数据刷新

        /// <summary>
        /// SynchroAchieveGlobalData sends a whole int-to-int map, while this message names a single
        /// achievement id. IPlayer.ReceiveAchieve takes ids of the same kind.
        /// </summary>
        [Game.Messages.MsgMethod((ushort)GamePlayerMsg.UpdateAchieve)]
    void UpdateAchieve(int id);                             //服务器向客户端发送成就更新

		[Game.Messages.MsgMethod((ushort)GamePlayerMsg.ReturnRemoveFriend)]
	void ReturnRemoveFriend(System.Guid guid);

        /// <summary>
        /// AddApplyFriend and DeleteApplyFriend keep one request list, and AddReceiveApplyFriend
        /// and DeleteReceiveApplyFriend keep a second one. Adds carry a full FriendInfo but deletes
        /// carry only a Guid, so the client can match entries on nothing but that Guid.
        /// </summary>
        [Game.Messages.MsgMethod((ushort)GamePlayerMsg.AddApplyFriend)]
    void AddApplyFriend(FriendInfo friend);

        [Game.Messages.MsgMethod((ushort)GamePlayerMsg.AddReceiveApplyFriend)]
    void AddReceiveApplyFriend(FriendInfo friend);

        [Game.Messages.MsgMethod((ushort)GamePlayerMsg.DeleteApplyFriend)]
    void DeleteApplyFriend(Guid guid);

        [Game.Messages.MsgMethod((ushort)GamePlayerMsg.DeleteReceiveApplyFriend)]
    void DeleteReceiveApplyFriend(Guid guid);

        [Game.Messages.MsgMethod((ushort)GamePlayerMsg.AddPlayerToFriend)]
    void AddPlayerToFriend(Game.Data.FriendInfo info);

        [Game.Messages.MsgMethod((ushort)GamePlayerMsg.FriendMaxLimit)]
    void FriendMaxLimit();


        [Game.Messages.MsgMethod((ushort)GamePlayerMsg.InvitePlayerJoinRoom)]
    void InvitePlayerJoinRoom(System.Guid guid, string name);

        /// <summary>
        /// ReturnAllFriend, ReturnApplyFriend and ReturnRefreshFriend each deliver a whole map
        /// keyed by Guid. The refresh map holds FriendAsyncData rather than FriendInfo.
        /// </summary>
        [Game.Messages.MsgMethod((ushort)GamePlayerMsg.ReturnAllFriend)]
    void ReturnAllFriend(Dictionary<Guid, Game.Data.FriendInfo> dic);

        [Game.Messages.MsgMethod((ushort)GamePlayerMsg.ReturnRefreshFriend)]
    void ReturnRefreshFriend(Dictionary<Guid, Game.Data.FriendAsyncData> AsyncData);

        [Game.Messages.MsgMethod((ushort)GamePlayerMsg.ReturnFindFriend)]
    void ReturnFindFriend(Game.Data.FriendPlayerInfo info);

        [Game.Messages.MsgMethod((ushort)GamePlayerMsg.ReturnApplyFriend)]
    void ReturnApplyFriend(Dictionary<Guid, FriendInfo> dic);

        [Game.Messages.MsgMethod((ushort)GamePlayerMsg.RefreshRongTokenR)]
    void RefreshRongTokenR(string token);

        [Game.Messages.MsgMethod((ushort)GamePlayerMsg.SendChatPlayerInfo)]
    void SendChatPlayerInfo(ChatPlayerInfo info);

        [Game.Messages.MsgMethod((ushort)GamePlayerMsg.RefreshGiftPack)]
    void RefreshGiftPack(GiftPackData data);

        [Game.Messages.MsgMethod((ushort)GamePlayerMsg.UpdatePlayerRmb)]
    void UpdatePlayerRmb(int rmb);

        /// <summary>
        /// Carries the room id and room password together with the requester's Guid, PlayerInfo and
        /// a msgId.
        /// </summary>
        [Game.Messages.MsgMethod((ushort)GamePlayerMsg.ReceiveApplyFriendEnterRoom)]
    void ReceiveApplyFriendEnterRoom(Guid guid, PlayerInfo info, int msgId, int roomId, string roomPw);

        /// <summary>
        /// UpdatePlayerRmb sends the same updated amount on its own, with no purchase attached.
        /// </summary>
        [Game.Messages.MsgMethod((ushort)GamePlayerMsg.BuyResult)]
    void BuyResult(bool suc, int rmb, int id, int tims, string orderStr);       //rmb为更新的元宝数量

        [Game.Messages.MsgMethod((ushort)GamePlayerMsg.ReceiveClientOrder)]
    void ReceiveClientOrder(string orderRecepit);

    //帐户
    [Game.Messages.MsgMethod((ushort)GamePlayerMsg.UpdatePlayerRedMoney)]
    void UpdatePlayerRedMoney(int money);                           //更新玩家红牌

    //VIP
    [Game.Messages.MsgMethod((ushort)GamePlayerMsg.SyncVipEndTime)]
    void SyncVipEndTime(int vip_end_time);                          //同步玩家资料修改页VIP的时间

    //剩余免处罚时间
    [Game.Messages.MsgMethod((ushort)GamePlayerMsg.SetRemain_Clear_Punish_Time)]
    void SetRemain_Clear_Punish_Time(int time);                     //设置玩家剩余免处罚时间

    /// <summary>
    /// SynchronizeCustomDataSex, Age, Address and Declaration pair one for one with
    /// IPlayer.SetCustomizationSex, Age, Address and mDeclaration. Each carries only the single
    /// changed value.
    /// </summary>
    [Game.Messages.MsgMethod((ushort)GamePlayerMsg.SynchronizeCustomDataSex)]
    void SynchronizeCustomDataSex(int nSex);

    [Game.Messages.MsgMethod((ushort)GamePlayerMsg.SynchronizeCustomDataAge)]
    void SynchronizeCustomDataAge(int nAge);

    [Game.Messages.MsgMethod((ushort)GamePlayerMsg.SynchronizeCustomDataAddress)]
    void SynchronizeCustomDataAddress(string sAddress);

    [Game.Messages.MsgMethod((ushort)GamePlayerMsg.SynchronizeCustomDataDeclaration)]
    void SynchronizeCustomDataDeclaration(string sDeclaration);

		/// <summary>
		/// Pairs with IPlayer.SetCustomizationData and takes the same GameItemType and id.
		/// </summary>
		[Game.Messages.MsgMethod((ushort)GamePlayerMsg.SynchronizeCustomData)]
	void SynchronizeCustomData(Game.GameItemType type, int id);



    //战斗场景部分
    [Game.Messages.MsgMethod((ushort)GamePlayerMsg.SendBattlePlayerInfo)]
    void SendBattlePlayerInfo(Game.Data.ChatPlayerInfo info);               //发送玩家本人的信息到战斗场景

    //玩家从GS-》MLS-》BattlePlayer
    [Game.Messages.MsgMethod((ushort)GamePlayerMsg.ReceivePunish)]
    void ReceivePunish(int ntime);

    //玩家被惩罚时间到服务器刷新该时间
    [Game.Messages.MsgMethod((ushort)GamePlayerMsg.SynchronizePunishState)]
    void SynchronizePunishState(int nTime);     

    };
}
