namespace Game
{
    /// <summary>
    /// Message ids of the methods of IClientBattlePlayerNet, one per method, named after it.
    /// </summary>
    public enum BattlePlayerNetMsg : ushort
    {
        EnterSceneStart = 0,
        EnterSceneEnd = 1,
        ReLogin = 2,
        ToLogin = 3,
    }
}
