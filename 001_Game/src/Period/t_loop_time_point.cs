/*
 * Describes calendar points field by field, from year to second, and turns them into comparable
 * counts. t_time_point holds plain fields with lookups by eTimeType, a field-by-field Compare, and
 * CalculateCycleCountByType. That method folds the fields up to a given type into one mixed-radix
 * number, using GetTypeMaxValue as each type's radix. t_loop_time_point treats a negative field as
 * unset. MackPointTimeUseTM fills unset fields from a TimeInfo to get the current period's
 * occurrence, and IsMiddleOfTM compares the cycle counts of two ticks to detect an occurrence
 * between them.
 */
using System;

namespace Game.Period
{
    public class t_time_point
    {
        public int year;
        public int month;
        public int day;
        public int hour;
        public int min;
        public int second;



        public t_time_point()
        {

        }

        /// <summary>
        /// 根据类型，获取相应的值
        /// </summary>
        /// <param name="t"></param>
        /// <param name="_type"></param>
        /// <returns></returns>
        public static int Get(t_time_point t, eTimeType _type)
        {
            switch (_type)
            {
                case eTimeType.eSecond:
                    {
                        return t.second;
                    }
                case eTimeType.eMin:
                    {
                        return t.min;
                    }
                case eTimeType.eHour:
                    {
                        return t.hour;
                    }
                case eTimeType.eDay:
                    {
                        return t.day;
                    }
                case eTimeType.eMonth:
                    {
                        return t.month;
                    }
                case eTimeType.eYear:
                    {
                        return t.year;
                    }
                default:
                    break;
            }
            return -1;
        }
        /// <summary>
        /// 根据类型，获取相应的值
        /// </summary>
        /// <param name="t"></param>
        /// <param name="_type"></param>
        /// <returns></returns>
        public static int Get(TimeInfo t, eTimeType _type)
        {
            switch (_type)
            {
                case eTimeType.eSecond:
                    {
                        return t.second;
                    }
                case eTimeType.eMin:
                    {
                        return t.Now.Minute;
                    }
                case eTimeType.eHour:
                    {
                        return t.Now.Hour;
                    }
                case eTimeType.eDay:
                    {
                        return t.Now.Day;
                    }
                case eTimeType.eMonth:
                    {
                        return t.Now.Month;
                    }
                case eTimeType.eYear:
                    {
                        return t.Now.Year;
                    }
                default:
                    break;
            }
            return -1;
        }

        /// <summary>
        /// 比较，根据年月日时分秒依次比较 
        /// 注：两个的年都是大于0
        ///     此方法只ini文件中的参数配置使用
        /// </summary>
        /// <param name="other">另外一个</param>
        /// <returns>0：相等、-1：小于、1：大于</returns>
        public int Compare(t_time_point other)
        {
            return this.Compare(other, eTimeType.eYear);
        }

        /// <summary>
        /// 获取某类型在上一级类型中的最大值
        /// </summary>
        /// <param name="_ty"></param>
        /// <returns></returns>
        public static int GetTypeMaxValue(eTimeType _ty)
        {
            switch (_ty)
            {
                case eTimeType.eYear:
                    return 0;
                case eTimeType.eMonth:
                    return 12;
                case eTimeType.eDay:
                    return 31;
                case eTimeType.eHour:
                    return 24;
                case eTimeType.eMin:
                    return 60;
                case eTimeType.eSecond:
                    return 60;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// 计算从一个类型换算到另一个类型的最大值
        /// </summary>
        /// <param name="_From"></param>
        /// <param name="_ConvertTo"></param>
        /// <returns></returns>
        public long CalculateCycleMaxValue(eTimeType _From, eTimeType _ConvertTo)
        {
            if (_From == _ConvertTo)
                return 1;
            if (_ConvertTo < _From)
                return 0;

            long _count = 1;
            for (eTimeType _ty = _ConvertTo; _ty > _From; --_ty)
            {
                _count *= GetTypeMaxValue(_ty);
            }
            return _count;
        }

        /// <summary>
        /// 计算到指定类型为止的时间总量
        /// </summary>
        /// <param name="t"></param>
        /// <param name="_ty"></param>
        /// <returns></returns>
        public static long CalculateCycleCountByType(TimeInfo t, eTimeType _ty)
        {
            if (_ty < 0)
                return 0;

            long _count = t_time_point.Get(t, _ty);
            long _mul = 1;
            for (eTimeType _cur = _ty; _cur > 0; --_cur)
            {
                _mul *= GetTypeMaxValue(_cur);
                _count = t_time_point.Get(t, _cur - 1) * _mul + _count;
            }
            return _count;
        }

        /// <summary>
        /// 计算到指定类型为止的时间总量
        /// </summary>
        /// <param name="t"></param>
        /// <param name="_ty"></param>
        /// <returns></returns>
        public static long CalculateCycleCountByType(t_time_point t, eTimeType _ty)
        {
            if (_ty < 0)
                return 0;

            long _count = t_time_point.Get(t, _ty);
            long _mul = 1;
            for (eTimeType _cur = _ty; _cur > 0; --_cur)
            {
                _mul *= GetTypeMaxValue(_cur);
                _count = t_time_point.Get(t, _cur - 1) * _mul + _count;
            }
            return _count;
        }

        /// <summary>
        /// 根据指定的参数进行比较
        /// </summary>
        /// <param name="other"></param>
        /// <param name="_begin"></param>
        /// <returns></returns>
        public int Compare(t_time_point other, eTimeType _begin)
        {
            for (eTimeType _ty = _begin; _ty < eTimeType.eNUM; ++_ty)
            {
                int _v = (int)_ty;
                int _left = t_time_point.Get(this, (eTimeType)_v);
                int _right = t_time_point.Get(other, (eTimeType)_v);
                if (_left < _right)
                {
                    return -1;
                }
                else if (_left > _right)
                {
                    return 1;
                }
            }
            return 0;
        }

        public void FromTM(System.DateTime _t)
        {
            this.year = _t.Year;
            this.month = _t.Month;
            this.day = _t.Day;
            this.hour = _t.Hour;
            this.min = _t.Minute;
            this.second = _t.Second;
        }

        public System.DateTime ToTM()
        {
            // DateTime's constructor throws ArgumentOutOfRangeException for out-of-range parts, so
            // a point holding -1 fields can't be converted here.
            System.DateTime _t = new DateTime(this.year, this.month, this.day, this.hour, this.min, this.second);
            return _t;
        }
    }

    /// <summary>
    /// 唯一识别当前时间的一个时间点/区段，用于循环周期计时器的计算
    /// 年：如为-1,则代表不受此影响！
    /// 月：如为-1,则代表不受此影响!
    /// 天：如果为-1，则代表不受影响！
    /// 秒：如果为-1，则代表不收此影响！
    /// </summary>
    public class t_loop_time_point : t_time_point
    {
        public t_loop_time_point()
        {

        }

        /// <summary>
        /// 算出在当前两次时间点之间，是否经过了循环时间点
        /// 即：Now != last :如果相等直接返回false，因为不会做两次以上的循环
        /// </summary>
        /// <param name="last"></param>
        /// <param name="cur"></param>
        /// <returns></returns>
        public bool IsMiddleOfTM(TimeInfo last, TimeInfo cur)
        {
            // The first set field, scanning from eYear, is the level the cycle is counted at. A
            // point with every field negative gives eNUM and never matches.
            var _conditionTy = GetFirstValidateLoop(this);  //获取有效的条件
            if (_conditionTy >= eTimeType.eNUM)
                return false;

            long last_secondL = CalculateCycleCountUsePointTime(last, _conditionTy);
            long cur_secondL = CalculateCycleCountUsePointTime(cur, _conditionTy);

            // When both ticks have the same base count, this is true only if last is before the
            // current occurrence and cur is at or after it.
            return !(last_secondL == cur_secondL);
        }

        /// <summary>
        /// 使用两个时间点来计算下一个循坏标记时间点~~
        /// </summary>
        /// <param name="_t"></param>
        /// <returns></returns>
        public System.DateTime MackPointTimeUseTM(TimeInfo _t)
        {
            // With year, month and day at -1, hour 8, min 30 and second 0, this gives 08:30:00 on
            // _t's current date. A fixed day the current month lacks, such as 31, makes the
            // DateTime constructor throw.
            DateTime _new_time = new DateTime(
                this.year >= 0 ? this.year : _t.Now.Year,
                this.month >= 0 ? this.month : _t.Now.Month,
                this.day >= 0 ? this.day : _t.Now.Day,
                this.hour >= 0 ? this.hour : _t.Now.Hour,
                this.min >= 0 ? this.min : _t.Now.Minute,
                this.second >= 0 ? this.second : _t.Now.Second);

            return _new_time;
        }

        public eTimeType GetFirstValidateLoop(t_time_point t)
        {
            for (eTimeType _ty = eTimeType.eYear; _ty < eTimeType.eNUM; ++_ty)
            {
                if (t_time_point.Get(t, _ty) >= 0)
                    return _ty;
            }
            return eTimeType.eNUM;
        }

        /// <summary>
        /// 计算在此时间状态下，计算某个时间点是以此为循环循环周期识别时间的总量
        /// 
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public long CalculateCycleCountUsePointTime(TimeInfo _tpoint, eTimeType _ty)
        {
            //得到上一个周期的统计值
            long last_ty_last_second_count = t_time_point.CalculateCycleCountByType(_tpoint, _ty - 1);

            //此时间这一天有没有过了相对应的循环时间点
            System.DateTime _msgpoint = this.MackPointTimeUseTM(_tpoint);
            // Adds one once _tpoint has reached the current occurrence. For a point of 08:30:00,
            // ticks sharing base count B at 08:29:59 and 08:30:00 get B and B + 1.
            if (_tpoint.Now >= _msgpoint)
            {
                return last_ty_last_second_count + 1;
            }
            else
            {
                return last_ty_last_second_count;
            }
        }
    }
}
