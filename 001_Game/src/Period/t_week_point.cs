/*
 * A point in the week made of weekday, hour, minute and second, with helpers that read a field by
 * eWeekType, compare two points field by field, and multiply the per-field maximums to convert
 * between units. Comparison and the conversion loops walk the eWeekType values in enum order, so
 * that order decides which field counts as larger.
 */
namespace Game.Period
{
    public class t_week_point
    { 
        public int dayofweek;// [0,6] 0 is sunday
        public int hour;// [0,24)
        public int min;//[0,60)
        public int second;//[0,60)

        public t_week_point()
        {
        }

        public int Get(eWeekType _type)
        {
            switch(_type)
            {
                case eWeekType.eDayOfWeek:
                    return dayofweek;
                case eWeekType.eHour:
                    return hour;
                case eWeekType.eMin:
                    return min;
                case eWeekType.eSecond:
                    return second;
            }
            // Returns -1 for any type without a field, including eNUM.
            return -1;
        }

        public int Compare(t_week_point other)
        {
            return Compare(other, eWeekType.eDayOfWeek);
        }

        public int GetTypeMaxValue(eWeekType _ty)
        {
            switch(_ty)
            {
                case eWeekType.eDayOfWeek:
                    return 6;
                case eWeekType.eHour:
                    return 24;
                case eWeekType.eMin:
                    return 60;
                case eWeekType.eSecond:
                    return 60;
                default:
                    // Returning 0 here makes any product that includes this type 0.
                    return 0;
            }
        }

        public long CalculateCycleMaxValue(eWeekType _From, eWeekType _ConvertTo)
        {
            // Returns 1 when both types are the same and 0 when _ConvertTo comes before _From.
            if (_From == _ConvertTo)
                return 1;
            if (_ConvertTo < _From)
                return 0;
            long mul = 1;
            for(eWeekType ty = _ConvertTo; ty > _From; ty--)
            {
                // Multiplies the maximums of every type after _From up to and including
                // _ConvertTo. For example, when those types are eMin and eSecond, the result is
                // 60*60 = 3600.
                mul = mul * GetTypeMaxValue(ty);
            }
            return mul;
        }

        /// <summary>
        /// calculate count = count(_ty-1)*maxValue(_ty)+current(_ty)
        /// </summary>
        /// <param name="_ty"></param>
        /// <returns></returns>
        public long CalculateCycleCountByType(eWeekType _ty)
        {
            // Walks down from _ty toward enum value 0. At each step mul grows by that type's
            // maximum, and the previous field, scaled by mul, is added into the total.
            if (_ty < 0)
                return 0;
            long current = Get(_ty);
            long mul = 1;
            for (eWeekType ty = _ty; ty > 0; ty--)
            {
                mul = mul * GetTypeMaxValue(ty);
                current = Get(ty - 1) * mul + current;
            }
            return current;
        }

        public int Compare(t_week_point other, eWeekType _begin)
        {
            // The first field that differs decides the sign, and 0 means every field from _begin
            // onward is equal. A null `other` throws NullReferenceException.
            for (eWeekType type = _begin; type < eWeekType.eNUM; type++)
            {
                int me = Get(type);
                int o = other.Get(type);
                if (me < o)
                    return -1;
                if (me > o)
                    return 1;
            }
            return 0;
        }
    }
}
