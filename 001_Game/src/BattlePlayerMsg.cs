namespace Game
{
    /// <summary>
    /// Message ids of the methods of IClientBattlePlayer, one per method, named after it.
    /// </summary>
    public enum BattlePlayerMsg : ushort
    {
        StartSkill = 0,
        PlayerGroup = 1,
        CreateVideoRoom = 2,
        JoinVideoRoom = 3,
        StartWolfKill = 4,
        KillPlayer = 5,
        StartWitchSave = 6,
        StartWitchDrug = 7,
        StartSeer = 8,
        StartHunter = 9,
        StartGuard = 10,
        PoliceChange = 11,
        SkillOptEnd = 12,
        PlayerVote = 13,
        WolfTalk = 14,
        UpdatePlayerState = 15,
        ShowVoteResult = 16,
        ShowBuyRole = 17,
        NotifyTargetTipoffR = 18,
    }
}
