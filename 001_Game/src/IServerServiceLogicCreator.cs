/*
 * Factory that names its serviceType and builds a ServerServiceLogic.
 */
namespace Game
{
    public interface IServerServiceLogicCreator
    {
        string serviceType { get; }
        ServerServiceLogic Create();
    }

}
