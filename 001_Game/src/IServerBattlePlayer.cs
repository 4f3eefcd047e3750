/*
 * Remoting contract tagged ServerBattlePlayer (22) for battle-room actions a player invokes on the
 * server: police apply or give-up, talk turns, skills, video room results, audio, votes,
 * readiness, matchmaking, game mode, talk bans, tip-offs and buying roles. Each method carries its
 * own MsgMethod id, running 0 to 23 in declaration order with no gaps.
 */
namespace Game
{
    [RemotingGuidAttribute(eRemotingObjectType.ServerBattlePlayer)]
    public interface IServerBattlePlayer
    {
        [Game.Messages.MsgMethod((ushort)0)]
        void PoliceApply();
        [Game.Messages.MsgMethod((ushort)1)]
        void PoliceGiveUp();
        [Game.Messages.MsgMethod((ushort)2)]
        void TalkOrder(int order);
        [Game.Messages.MsgMethod((ushort)3)]
        void UseSkill(int id, int target_pos);
        [Game.Messages.MsgMethod((ushort)4)]
        void CreateVideoRoomResult(string roomid);
        [Game.Messages.MsgMethod((ushort)5)]
        void CreateVideoRoomResultError(string msg);
        [Game.Messages.MsgMethod((ushort)6)]
        void JoinVideoSuccessResult(string sn);
        [Game.Messages.MsgMethod((ushort)7)]
        void TalkEnd();
        [Game.Messages.MsgMethod((ushort)8)]
        void KillSelf();
        [Game.Messages.MsgMethod((ushort)9)]
        void WolfTalk(int talk_id, int target_id, int role_id);
        /// <summary>
        /// ExitBattle, returning bool, and TipoffVictim, returning int, are the only methods here
        /// that return a value.
        /// </summary>
        [Game.Messages.MsgMethod((ushort)10)]
        bool ExitBattle();
        [Game.Messages.MsgMethod((ushort)11)]
        void PlayAudio();
        [Game.Messages.MsgMethod((ushort)12)]
        void StopAudio();
        [Game.Messages.MsgMethod((ushort)13)]
        void ShowVote();
        /// <summary>
        /// BattleReady, BattleStartMatch and ForbidTalk each take a bool, so one method id covers
        /// both setting and clearing the flag.
        /// </summary>
        [Game.Messages.MsgMethod((ushort)14)]
        void BattleReady(bool ready);
        [Game.Messages.MsgMethod((ushort)15)]
        void RemovePlayer(int pos);
        [Game.Messages.MsgMethod((ushort)16)]
        void BattleStartMatch(bool start);
        [Game.Messages.MsgMethod((ushort)17)]
        void PlayerChangeGameMode(int mode);
        [Game.Messages.MsgMethod((ushort)18)]
        void AddTalkTime();
        [Game.Messages.MsgMethod((ushort)19)]
        void PlayerOpt();
        [Game.Messages.MsgMethod((ushort)20)]
        void ForbidTalk(bool is_forbid);
        [Game.Messages.MsgMethod((ushort)21)]
        int TipoffVictim(int pos, int nReason);
        [Game.Messages.MsgMethod((ushort)22)]
        void BuyRole(int role_id);
        [Game.Messages.MsgMethod((ushort)23)]
        void Test(int i);
    }

}
