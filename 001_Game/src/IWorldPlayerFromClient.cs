/*
 * The team calls the client's player relays to its player object on the world side through
 * SendToWorld (Player.SendToWorldPlayer, from MatchingUI): ready, start, leave, and removing a
 * member from a team.
 */
namespace Game
{
    [RemotingGuidAttribute(eRemotingObjectType.WorldPlayerFromClient)]
    public interface IWorldPlayerFromClient
    {
        [Game.Messages.MsgMethod((ushort)0)]
        void TeamReady(System.Guid guid, bool ready);
        [Game.Messages.MsgMethod((ushort)1)]
        void TeamStart(System.Guid guid);
        [Game.Messages.MsgMethod((ushort)2)]
        void TeamExit(System.Guid guid);
        [Game.Messages.MsgMethod((ushort)3)]
        void FormTeamRemovePlayer(int team_id, System.Guid guid);
    }
}
