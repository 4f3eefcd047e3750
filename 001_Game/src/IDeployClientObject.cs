/*
 * Remoting interface for the deploy client object; message 0 calls CloseServer.
 */
using Game.Messages;

namespace Game
{
    [RemotingGuid(eRemotingObjectType.DeployClientObject)]
    public interface IDeployClientObject
    {
        [MsgMethod(0)]
        void CloseServer();
    }
}
