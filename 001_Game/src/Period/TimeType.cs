/*
 * Calendar field indexes; each enum ends with eNUM, equal to the count of fields before it, 6 and
 * 4.
 */
namespace Game.Period
{
    public enum eTimeType
    {
        eYear,
        eMonth,
        eDay,
        eHour,
        eMin,
        eSecond,
        eNUM,
    }

    public enum eWeekType
    {
        eDayOfWeek,
        eHour,
        eMin,
        eSecond,
        eNUM,
    }
}
