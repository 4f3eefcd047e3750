/*
 * Remoting contract tagged ServerBattlePlayerNet (21): a battle connection verifies itself,
 * reports entering the scene and sends video log text.
 */
namespace Game
{
    [RemotingGuidAttribute(eRemotingObjectType.ServerBattlePlayerNet)]
    public interface IServerBattlePlayerNet
    {
        /// <summary>
        /// The only call here that returns a value; method id 2 is unused.
        /// </summary>
        [Game.Messages.MsgMethod((ushort)0)]
        bool Verify(System.Guid scene_id, System.Guid guid, int check_id, bool isFirstLogin, uint nextReciveID);
        [Game.Messages.MsgMethod((ushort)1)]
        void EnterSceneSuccess();
        [Game.Messages.MsgMethod((ushort)3)]
        void VideoLog(string msg);
    }

}
