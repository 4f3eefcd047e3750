/*
 * Numbered enums for an achievement's state and for achievement types.
 */
namespace Game
{
    public enum AchieveState
    {
        Finish = 1,
        Unfinish = 2,
        Over = 3,
    }

    /// <summary>
    /// Explicit values keep each member's number fixed if members are added or reordered.
    /// </summary>
    public enum AchieveType
    {
        Rmb = 1,
        FaceU = 2,
        GiveGift = 3,
        MeiLi = 4,
        MeiLiRanking = 5,
        FaceTime = 6,
        GradeRanking = 7,
        SeerWin = 8,
        WolfWin = 9,
        GuardWin = 10,
        WitchWin = 11,
        HunterWin = 12,
        FarmerWin = 13,
        Level = 14,
        Friend = 15,
        GodPlay = 16,
        WolfPlay = 17,
        FarmerPlay = 18,
        CustomItem = 19,
        FinishCustom = 20,
    }
}
