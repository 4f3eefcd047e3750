/*
 * Messages to one client's seat in a battle: role prompts for wolf kill, witch save and drug,
 * seer, hunter and guard, plus StartSkill and SkillOptEnd, votes, group and state updates, wolf
 * talk, and video-room setup. Players are named by int seat positions. Methods are bound to
 * BattlePlayerMsg ids, and the interface to eRemotingObjectType.ClientBattlePlayer.
 */
using System.Collections.Generic;

using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting;
using System.Security.Permissions;


using Game.Collections;

namespace Game
{
	[RemotingGuidAttribute(eRemotingObjectType.ClientBattlePlayer)]
	public interface IClientBattlePlayer
	{
		[Game.Messages.MsgMethod((ushort)BattlePlayerMsg.StartSkill)]
	void StartSkill(int skill_id, int dead_pos);
	
		[Game.Messages.MsgMethod((ushort)BattlePlayerMsg.PlayerGroup)]
	void PlayerGroup(int pos, int group);
	
		[Game.Messages.MsgMethod((ushort)BattlePlayerMsg.CreateVideoRoom)]
	void CreateVideoRoom();
	
		[Game.Messages.MsgMethod((ushort)BattlePlayerMsg.JoinVideoRoom)]
	void JoinVideoRoom(string roomID);
	
		[Game.Messages.MsgMethod((ushort)BattlePlayerMsg.StartWolfKill)]
	void StartWolfKill(int opt_time);
	
		[Game.Messages.MsgMethod((ushort)BattlePlayerMsg.KillPlayer)]
	void KillPlayer(int ply_pos, int kill_pos);
	
		[Game.Messages.MsgMethod((ushort)BattlePlayerMsg.StartWitchSave)]
	void StartWitchSave(int kill_pos);
	
		[Game.Messages.MsgMethod((ushort)BattlePlayerMsg.StartWitchDrug)]
	void StartWitchDrug();
	
		[Game.Messages.MsgMethod((ushort)BattlePlayerMsg.StartSeer)]
	void StartSeer();
	
		[Game.Messages.MsgMethod((ushort)BattlePlayerMsg.StartHunter)]
	void StartHunter();
	
		[Game.Messages.MsgMethod((ushort)BattlePlayerMsg.StartGuard)]
	void StartGuard(int guard_pos);
	
		[Game.Messages.MsgMethod((ushort)BattlePlayerMsg.PoliceChange)]
	void PoliceChange();
	
		[Game.Messages.MsgMethod((ushort)BattlePlayerMsg.SkillOptEnd)]
	void SkillOptEnd();

        /// <summary>
        /// target_list allows several targets for a single vote of the given type.
        /// </summary>
        [Game.Messages.MsgMethod((ushort)BattlePlayerMsg.PlayerVote)]
    void PlayerVote(int type, List<int> target_list);

        [Game.Messages.MsgMethod((ushort)BattlePlayerMsg.WolfTalk)]
    void WolfTalk(int ply_pos, int talk_id, int target_id, int role_id);

        /// <summary>
        /// Sends the states of several players as one list in a single message.
        /// </summary>
        [Game.Messages.MsgMethod((ushort)BattlePlayerMsg.UpdatePlayerState)]
    void UpdatePlayerState(List<PlayerBattleState> state_list);

        /// <summary>
        /// Takes the same arguments as IClientBattleScene.VoteResult: vote_dic maps an int to a
        /// list of ints, rst_list holds the result, and is_police flags the police vote.
        /// </summary>
        [Game.Messages.MsgMethod((ushort)BattlePlayerMsg.ShowVoteResult)]
    void ShowVoteResult(Dictionary<int, List<int>> vote_dic, List<int> rst_list, bool is_police);

        [Game.Messages.MsgMethod((ushort)BattlePlayerMsg.ShowBuyRole)]
    void ShowBuyRole(int role_id);

        [Game.Messages.MsgMethod((ushort)BattlePlayerMsg.NotifyTargetTipoffR)]
    void NotifyTargetTipoffR(List<int> mList);
};
}
