namespace Game
{
    /// <summary>
    /// Battle scene object on the battle server; the client only creates a sender for it and calls
    /// no method yet.
    /// </summary>
    [RemotingGuidAttribute(eRemotingObjectType.ServerBattleScene)]
    public interface IServerBattleScene
    {
    }
}
