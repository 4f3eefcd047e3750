namespace Network
{
    /// <summary>
    /// The room-size tabs of the leaderboard (RankingsUI), as indices into its big_btn_list and btn_list.
    /// </summary>
    public enum RankingBigType
    {
        SIX = 0,
        NINE = 1,
        TWELVE = 2,
    }
}
