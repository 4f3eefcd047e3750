/*
 * Remoting interface; message 0 calls Start with arguments and a process id.
 */
using Game.Messages;

namespace Game
{
    [RemotingGuid(eRemotingObjectType.DeployServerObject)]
    public interface IDeployServerObject
    {
        [MsgMethod(0)]
        bool Start(string[] args, int processId);
    }
}
