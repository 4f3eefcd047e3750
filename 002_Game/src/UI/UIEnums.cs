/*
 * UI enumerations: icon choice kinds, day and night phase steps, depth bounds and layer kinds,
 * room types, winning sides, a preview or fight mode, friend tabs, and player-info update events.
 */
namespace Game.UI
{
    /// <summary>
    /// Starts at 1, so a default zero value matches no member.
    /// </summary>
    public enum ChooseIconType
    {
        HeadIcon = 1,
        HeadFrame = 2,
    }

    /// <summary>
    /// Also starts at 1, so a zero default matches no member.
    /// </summary>
    public enum DayNight_Type
    {
        DayNight_ToNight = 1,
        DayNight_InNight = 2,
        DayNight_ToDay = 3,
        DayNight_StartTalk = 4,
        DayNight_Win = 5,
        DayNight_Lose = 6,
    }

    /// <summary>
    /// Fixed numeric bounds, with Top lying between Min and Max.
    /// </summary>
    public enum DepthLimit
    {
        Min = 100,
        Top = 5000,
        Max = 10000,
    }

    public enum DepthType
    {
        Fix = 0,
        Normal = 1,
        Top = 2,
    }

    public enum ERoomType
    {
        SixXinshou = 0,
        NineHuanle = 1,
        NineZhuanye = 2,
        TwelveHuanle = 3,
        TwelveZhuanye = 4,
    }

    public enum EVictory
    {
        GoodManVictory = 0,
        WolfVictory = 1,
    }

    public enum FaceUMode
    {
        PREVIEW = 0,
        FIGHT = 1,
    }

    public enum FriendUI_Type
    {
        MyFriend = 0,
        ApplyFriend = 1,
        SearchFriend = 2,
        InviteFriend = 3,
    }

    /// <summary>
    /// Also used as the event type of RMetaEventHandlerN.
    /// </summary>
    public enum UIEvent
    {
        uiEvent_UpdateAllInfo = 0,
        uiEvent_UpdateLevel = 1,
        uiEvent_UpdateName = 2,
        uiEvent_UpdateExp = 3,
        uiEvent_UpdateGold = 4,
    }
}
