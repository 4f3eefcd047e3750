/*
 * Scene-level battle messages. They cover the waiting stage (ready, owner, removal, mode change,
 * match start), object creation, stage and day changes, talk order and timing, the police
 * election, votes, deaths, audio and video joins, and gifts. BattleOver closes the battle with a
 * BattleRecords entry. Players are addressed by int seat positions, except in the audio messages,
 * which use the player's Guid.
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
using Game.Battles.Datas;

namespace Game
{
	[RemotingGuidAttribute(eRemotingObjectType.ClientBattleScene)]
	public interface IClientBattleScene
	{
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.DeadList)]
	void DeadList(List<int> list);
	
		/// <summary>
		/// Takes the same arguments as IClientBattlePlayer.ShowVoteResult.
		/// </summary>
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.VoteResult)]
	void VoteResult(Dictionary<int, List<int>> vote_dic, List<int> rst_list, bool is_police);
	
		/// <summary>
		/// record has the BattleRecords type that IClientPlayer.BattleEndRecord and
		/// IPlayer.GetBattleRecords also use.
		/// </summary>
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.BattleOver)]
	void BattleOver(int win_group, BattleRecords record);
	
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.BattleStage)]
	void BattleStage(int stage, int day);
	
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.PlayerPoliceGiveUp)]
	void PlayerPoliceGiveUp(int pos);
	
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.PoliceList)]
	void PoliceList(List<int> list);
	
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.PolicePlayer)]
	void PolicePlayer(int pos);
	
		/// <summary>
		/// Gives the speaker, a float time and the position that speaks next. PlayerOfflineTalk
		/// takes the same first two arguments but no next speaker.
		/// </summary>
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.PlayerTalk)]
	void PlayerTalk(int pos, float time, int next_pos);
	
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.TalkOrder)]
	void TalkOrder(int order);
	
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.CreateObject)]
	void CreateObject(ObjectBattleAsyncData data);
	
		/// <summary>
		/// Batch form of CreateObject: one array instead of repeated messages.
		/// </summary>
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.CreateObjects)]
	void CreateObjects(ObjectBattleAsyncData[] datas);
	
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.BattleStart)]
	void BattleStart();
	
		/// <summary>
		/// Takes a Guid of the kind that IClientPlayer.EnterBattleScene supplies as sceneGuid.
		/// </summary>
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.DestroyScene)]
	void DestroyScene(Guid guid);
	
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.DestroyCharacter)]
	void DestroyCharacter(int char_id);
	
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.SetJoinVideoSn)]
	void SetJoinVideoSn(int pos, string sn);
	
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.PlayerOnLine)]
	void PlayerOnLine(int ply_pos, bool is_online);
	
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.PlayerKillSelf)]
	void PlayerKillSelf(int ply_pos);
	
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.PlayerOfflineTalk)]
	void PlayerOfflineTalk(int pos, float time);
	
		/// <summary>
		/// Audio is keyed by plyGuid, and StopAudio and JoinAudio use the same Guid.
		/// </summary>
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.PlayAudio)]
	void PlayAudio(Guid plyGuid, int end_time);
	
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.StopAudio)]
	void StopAudio(Guid plyGuid);
	
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.PlayerExitBattle)]
	void PlayerExitBattle(int ply_pos);
	
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.JoinAudio)]
	void JoinAudio(Guid plyGuid, bool is_join);
	
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.PlayerChars)]
	void PlayerChars(Dictionary<int, int> char_dic);
	
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.PlayerBattleReady)]
	void PlayerBattleReady(int ply_pos, bool ready);
	
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.PlayerRemove)]
	void PlayerRemove(int ply_pos);
	
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.OwnerPlayer)]
	void OwnerPlayer(int ply_pos);
	
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.StartWorldMatch)]
	void StartWorldMatch(bool start);
	
		/// <summary>
		/// PlayerGiveGift and GiveItemBattleScene share one signature: giver and receiver
		/// positions, a GameItemType and an item id.
		/// </summary>
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.PlayerGiveGift)]
	void PlayerGiveGift(int from_ply, int to_ply, GameItemType type, int gift_id);
	
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.PlayerChangeGameMode)]
	void PlayerChangeGameMode(int ply_pos, int mode);
	
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.AddPlayerTalkTime)]
	void AddPlayerTalkTime(int from_ply, int to_ply, int time);
	
		/// <summary>
		/// is_forbid is a flag, so this one message both applies and lifts the ban.
		/// </summary>
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.ForbidPlayerTalk)]
	void ForbidPlayerTalk(int pos, bool is_forbid);
	
		[Game.Messages.MsgMethod((ushort)BattleSceneMsg.GiveItemBattleScene)]
	void GiveItemBattleScene(int from_ply, int to_ply, GameItemType type, int gift_id);

        [Game.Messages.MsgMethod((ushort)BattleSceneMsg.WaitHunterSkill)]
    void WaitHunterSkill();
}
}
