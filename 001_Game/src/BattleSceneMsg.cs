namespace Game
{
    /// <summary>
    /// Message ids of the methods of IClientBattleScene, one per method, named after it.
    /// </summary>
    public enum BattleSceneMsg : ushort
    {
        DeadList = 0,
        VoteResult = 1,
        BattleOver = 2,
        BattleStage = 3,
        PlayerPoliceGiveUp = 4,
        PoliceList = 5,
        PolicePlayer = 6,
        PlayerTalk = 7,
        TalkOrder = 8,
        CreateObject = 9,
        CreateObjects = 10,
        BattleStart = 11,
        DestroyScene = 12,
        DestroyCharacter = 13,
        SetJoinVideoSn = 14,
        PlayerOnLine = 15,
        PlayerKillSelf = 16,
        PlayerOfflineTalk = 17,
        PlayAudio = 18,
        StopAudio = 19,
        PlayerExitBattle = 20,
        JoinAudio = 21,
        PlayerChars = 22,
        PlayerBattleReady = 23,
        PlayerRemove = 24,
        OwnerPlayer = 25,
        StartWorldMatch = 26,
        PlayerGiveGift = 27,
        PlayerChangeGameMode = 28,
        AddPlayerTalkTime = 29,
        ForbidPlayerTalk = 30,
        GiveItemBattleScene = 31,
        WaitHunterSkill = 32,
    }
}
