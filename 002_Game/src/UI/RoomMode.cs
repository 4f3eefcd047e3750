namespace Game.UI
{
    /// <summary>
    /// ServerListSysData.game_mode of a room, as MatchingUI shows it.
    /// </summary>
    public enum RoomMode
    {
        Single = 1,
        Many = 2,
    }
}
