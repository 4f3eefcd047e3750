/*
 * Remoting contract tagged PlayerNetObject (8) for calls a client makes on its player object:
 * logging, login verification, character creation and device reports.
 */
namespace Game
{
    [RemotingGuidAttribute(eRemotingObjectType.PlayerNetObject)]
    public interface IPlayerNetObject
    {
        /// <summary>
        /// Method ids here are 2, 3, 4, 9 and 12, not a contiguous run.
        /// </summary>
        [Game.Messages.MsgMethod((ushort)2)]
        void ClientLog(LogLevel logLevel, string test1);
        [Game.Messages.MsgMethod((ushort)3)]
        void Verify(bool bFirstLogin, uint _ClientReciveID, System.Collections.Generic.Dictionary<string, string> values);
        [Game.Messages.MsgMethod((ushort)4)]
        void CreatePlayer(string name, string customIcon, int iconId, bool isSdkInfo);
        [Game.Messages.MsgMethod((ushort)9)]
        void SendDevices(Game.Data.DevicesData device);
        [Game.Messages.MsgMethod((ushort)12)]
        void ClientReturnDevice(Game.Data.DevicesData detail, Game.Data.DevicesDetailData deviceDetail);
    }

}
