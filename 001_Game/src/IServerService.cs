/*
 * Single-call remoting contract, tag 0: runs a named service with a guid and string parameters.
 */
namespace Game
{
    [RemotingGuidAttribute(eRemotingObjectType.IServerService)]
    public interface IServerService
    {
        [Game.Messages.MsgMethod((ushort)0)]
        void UseService(string serviceType, System.Guid guid, System.Collections.Generic.Dictionary<string, string> _params);
    }

}
