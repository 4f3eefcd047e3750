/*
 * Turns rows of the refresh table into time rules and answers how many refresh points lie between
 * two moments. Each row becomes a LoopItem wrapping an ITimeItem: a yearly point on a fixed month
 * and day, a monthly point on a fixed day, or a fixed-length cycle counted in seconds from a start
 * time. Times are passed around as TimeInfo, which carries both a DateTime and its offset in
 * seconds from TimeBaseMgr.cStartTime. A caller finds a rule with LoopItemMap after FillData has
 * run, then compares the cycle counts of the last and current times to decide whether a refresh is
 * due.
 */
using System;
using System.Collections.Generic;

namespace Game
{
	public class Refresh_Table : _Table<Refresh_TableItem>
	{
		/// <summary>
		/// Every constructor keeps begin_second and now describing the same instant; the
		/// Game.TimeInfo overload copies both instead of recomputing one from the other.
		/// </summary>
		public class TimeInfo
		{
			public long begin_second;// 相对 TimeBaseMgr.cStartTime 的偏移，单位是秒
			public DateTime now;
			public TimeInfo( DateTime _now )
			{
				begin_second = (long)(_now - TimeBaseMgr.cStartTime).TotalSeconds;
				now = _now;
			}
			public TimeInfo( long second )
			{
				begin_second = second;
				now = TimeBaseMgr.cStartTime + TimeSpan.FromSeconds( second );
			}
			public TimeInfo( Game.TimeInfo gInfo )
			{
				now = gInfo.Now;
				begin_second = gInfo.secondL;
			}
		}
		// 指定每年的时间刷新，一直刷新
		public class MonthItem : ITimeItem
		{
			/// <summary>
			/// After construction only the month, day and time of day are used, while the year is
			/// that of cStartTime and serves as the origin for counting.
			/// </summary>
			public DateTime mStartTime;

            public MonthItem(int month , int day , int hour , int minute , int second)
            {
                mStartTime = new DateTime(TimeBaseMgr.cStartTime.Year , month , day , hour , minute , second );
            }
            public MonthItem(DateTime startTime)
            {
                mStartTime = startTime;
            }
			public DateTime GetResStartTime()
			{
				return mStartTime;
			}
            public long GetCycleCount(TimeInfo _tNow, TimeInfo _tLast)
			{
				return GetCycleCount( _tNow ) - GetCycleCount( _tLast );
			}

			/// <summary>
			/// Counts refresh points up to now: whole years since the start year, plus one once
			/// this year's point has passed. With the point in month 3 and now in month 5 two years
			/// after the start year, m is 2 and the result is 3; in month 2 the result stays 2.
			/// </summary>
			public long GetCycleCount( TimeInfo _tNow )
			{
				int m = _tNow.now.Year - mStartTime.Year;
				DateTime t = new DateTime( _tNow.now.Year , mStartTime.Month , mStartTime.Day , mStartTime.Hour , mStartTime.Minute , mStartTime.Second );
				if ( _tNow.now >= t )
				{
					return m + 1;
				}
				return m;
			}
			/// <summary>
			/// Returns the point iNexCycleCount years after the latest point at or before now, so 0
			/// gives the last refresh and 1 the next. The year is stepped back when this year's
			/// point is still ahead.
			/// </summary>
			public TimeInfo GetStartTime( TimeInfo _tNow , int iNexCycleCount )
			{
				int year = _tNow.now.Year;
				year += iNexCycleCount;

				DateTime t = new DateTime( _tNow.now.Year , mStartTime.Month , mStartTime.Day , mStartTime.Hour , mStartTime.Minute , mStartTime.Second );
				if ( _tNow.now < t )
				{
					year--;
				}

				return new TimeInfo( new DateTime( year , mStartTime.Month , mStartTime.Day , mStartTime.Hour , mStartTime.Minute , mStartTime.Second ) );
			}
		}
		// 指定每个月的时间刷新，一直刷新
		public class DayItem : ITimeItem
		{
			public DateTime mStartTime;
            public DayItem(int day , int hour , int minute , int second)
            {
                // day must exist in cStartTime's month or DateTime throws; later counts clamp it
                // to each month's length.
                mStartTime = new DateTime(TimeBaseMgr.cStartTime.Year , TimeBaseMgr.cStartTime.Month , day , hour , minute , second);
            }
			public DateTime GetResStartTime()
			{
				return mStartTime;
			}
            public long GetCycleCount(TimeInfo _tNow, TimeInfo _tLast)
			{
				return GetCycleCount( _tNow ) - GetCycleCount( _tLast );
			}

			public long GetCycleCount( TimeInfo _tNow )
			{
				// m counts whole months since the start month. The clamp makes a day-31 rule fire
				// on the last day of shorter months, such as the 30th.
				int m = (_tNow.now.Year - mStartTime.Year) * 12 + (_tNow.now.Month - mStartTime.Month);
				DateTime t = new DateTime( _tNow.now.Year , _tNow.now.Month , Math.Min( mStartTime.Day , DateTime.DaysInMonth( _tNow.now.Year , _tNow.now.Month ) ) , mStartTime.Hour , mStartTime.Minute , mStartTime.Second );
				if ( _tNow.now >= t )
				{
					return m + 1;
				}
				return m;
			}
			public TimeInfo GetStartTime( TimeInfo _tNow , int iNexCycleCount )
			{
				int year = _tNow.now.Year;
				int month = _tNow.now.Month;
				month--;
				// Works in a zero-based month index (year*12 + month-1) so that adding cycles
				// carries across years. Take now in month 12 with the point passed and
				// iNexCycleCount 1: the index becomes (year+1)*12, which splits back into year+1,
				// month 1.
				int allt = year * 12 + month;
				allt += iNexCycleCount;

				DateTime t = new DateTime( _tNow.now.Year , _tNow.now.Month , Math.Min( mStartTime.Day , DateTime.DaysInMonth( _tNow.now.Year , _tNow.now.Month ) ) , mStartTime.Hour , mStartTime.Minute , mStartTime.Second );
				if ( _tNow.now < t )
				{
					allt--;
				}
				year = allt / 12;
				month = allt - year * 12;
				month++;
				return new TimeInfo( new DateTime( year , month , Math.Min( mStartTime.Day , DateTime.DaysInMonth( year , month ) ) , mStartTime.Hour , mStartTime.Minute , mStartTime.Second ) );
			}
		}
		// 指定相对时间刷新
		public class CycleItem : ITimeItem
		{
			/// <summary>
			/// Offsets are in seconds from cStartTime: m_BeginTime is where the first cycle starts,
			/// and m_LoopTime is the length of one cycle.
			/// </summary>
			public long		m_BeginTime;
			public long		m_LoopTime;// 模式下为秒
            public DateTime m_TStartTime;

			public CycleItem( int year , int month , int day , int hour , int minute , int second , int loop_time )
			{
				DateTime tTmp = new DateTime( year , month , day , hour , minute , second );
				// A start before cStartTime is logged, but the item is still built with a negative
				// m_BeginTime.
				if ( tTmp < TimeBaseMgr.cStartTime )
				{
					MyLog.LogError( "Refresh Data Error id {0}! min DateTime is {1} , loop_time:{2} " , tTmp , TimeBaseMgr.cStartTime ,loop_time);
				}
				long s = (long)(tTmp - TimeBaseMgr.cStartTime).TotalSeconds;

				m_TStartTime = tTmp;
				m_BeginTime = s;
				m_LoopTime = loop_time;
			}
			public DateTime GetResStartTime()
			{
				return m_TStartTime;
			}
            public long GetCycleCount(TimeInfo _tNow, TimeInfo _tLast)
			{
				return Refresh_Table.ann_time_span_cycle_count( _tNow.begin_second , _tLast.begin_second , m_BeginTime , m_LoopTime );
			}

			public TimeInfo ComputeStartTimeByCycleCount(long cycle_count)
			{
				return new TimeInfo(Refresh_Table.ann_get_start_time_by_cycle_count(cycle_count, m_BeginTime, m_LoopTime));
			}

			public long GetCycleCount( TimeInfo _tNow )
			{
				return Refresh_Table.ann_time_cycle_count( _tNow.begin_second , m_BeginTime , m_LoopTime );
			}
			public TimeInfo GetStartTime( TimeInfo _tNow , int iNexCycleCount )
			{
				long t = Refresh_Table.ann_time_cycle_count( _tNow.begin_second , m_BeginTime , m_LoopTime );
				t += iNexCycleCount;
				return new TimeInfo( Refresh_Table.ann_get_start_time_by_cycle_count( t , m_BeginTime , m_LoopTime ) );
			}
		}

		public class LoopItem
		{
			public int		m_ID;
			ITimeItem		mTimeItem;
			public LoopItem( int id , ITimeItem item )
			{
				m_ID = id;
				mTimeItem = item;
			}
			public ITimeItem timeItem
			{
				get { return mTimeItem; }
			}
			public int id
			{
				get{return m_ID;}
			}
            public bool IsSameCycle(TimeInfo _tNow, TimeInfo _tLast)
			{
				// True when no refresh point of the item lies between the two times, that is, when
				// their cycle counts match.
				return mTimeItem.GetCycleCount( _tNow , _tLast ) == 0;
			}
            public long GetCycleCount(TimeInfo _tNow, TimeInfo _tLast)
			{
				return mTimeItem.GetCycleCount( _tNow , _tLast );
			}

			public TimeInfo GetStartTime( TimeInfo _tNow , int iNexCycleCount )
			{
				return mTimeItem.GetStartTime( _tNow , iNexCycleCount );
			}
		}
		public enum eRefreshType
		{
			EveryDayFourClick = 26,
			P2PResetTime = 30,// 找人PK次数刷新时间
		}

		
		public List<LoopItem> m_LoopItems = new List<LoopItem>();
		protected Dictionary<int , LoopItem> m_LoopItemMap = new Dictionary<int , LoopItem>();
		public 	Refresh_Table()
			: base( new Dictionary<int, Refresh_TableItem>() )
		{
		}
		protected override bool FillData()
		{
			base.FillData();
			m_LoopItems.Clear();
			m_LoopItemMap.Clear();
			// Both collections are rebuilt from scratch after the base load, so a reload keeps no
			// earlier rules.
			foreach ( Refresh_TableItem rt in getEnumeratorT() )
			{
				int i_id = rt.year;
				int i_month = rt.month;
				int i_day = rt.day;
				int i_hour = rt.hour;
				int i_minute = rt.minute;
				int i_second = rt.second;

                ITimeItem titem = null;
				// The first matching field picks the kind of rule. year > 0 gives a fixed cycle,
				// and such a row with loop_time 0 or less is skipped. Otherwise month >= 0 gives a
				// yearly rule, then day >= 0 a monthly one.
				if ( rt.year > 0 )
				{
					if ( rt.loop_time <= 0 )
					{
						continue;
					}
					titem = new CycleItem( i_id , i_month , i_day , i_hour , i_minute , i_second , rt.loop_time );
				}
				else if ( rt.month >= 0 )
				{
					titem = new MonthItem( i_month , i_day , i_hour , i_minute, i_second );
				}
				else if ( rt.day >= 0 )
				{
					titem = new DayItem( i_day , i_hour , i_minute , i_second );
				}
				LoopItem loopItem = new LoopItem( rt.ID , titem );

				m_LoopItems.Add( loopItem );
				// Dictionary.Add throws on a repeated ID, so row IDs must be unique.
				m_LoopItemMap.Add( rt.ID , loopItem );
			}
			return true;
		}
		/*
		cycle_count 截止当天的刷新次数
		_tNow 当天的开始时间 时间匹配时(_tNow/loop_time == _tbegin/loop_time);
		loop_time 一个周期的时间
		*/ 
		public static long ann_time_cycle_count( long _tNow, long _tbegin, long _tcycle )
        {
            // A zero cycle length would divide by zero, so it is logged and counted as no cycles.
            // Otherwise integer division counts whole cycles since _tbegin: begin 100, cycle 86400
            // and now 100 + 2*86400 + 5 give 2. A time less than one cycle before begin also gives
            // 0, because the division truncates toward zero.
            if (_tcycle == 0)
            {
                MyLog.LogError( "Error:_tcycle==0" );
                return 0;
            }
            // _tNow - _tbegin 间隔多少秒
            long d = (_tNow - _tbegin) / _tcycle;
			return d;
		}
		public static long ann_time_span_cycle_count( long _tNow, long _tLast , long _tbegin, long _tcycle )
		{
			if ( _tcycle == 0 )
			{
				MyLog.LogError( "Error:_tcycle==0" );
				return 0;
			}
			// Both times are counted from the same origin; the difference is the number of
			// boundaries crossed, with 0 meaning the same cycle.
			long n = (_tNow - _tbegin) / _tcycle;
			long l = (_tLast - _tbegin) / _tcycle;
			return n - l;
		}

		// 指定prm到时间点，由指定cycle_count求出过去时间，并用起始日期(_tbegin)求出当前的时间
        public static long ann_get_start_time_by_cycle_count(long cycle_count, long _tbegin, long _tcycle)
		{
			// Inverse of the count: gives the start offset, in seconds, of cycle number
			// cycle_count, which TimeInfo(long) turns back into a DateTime.
			return _tbegin + _tcycle * cycle_count;
		}
		public LoopItem LoopItemMap( int id )
		{
			LoopItem loopItem = null;
			// Returns null for an id with no rule, including rows that FillData skipped.
			if ( !m_LoopItemMap.TryGetValue( id , out loopItem ) )
				return null;
			return loopItem;
		}
		/// <summary>
		/// Counts are only compared within one item, so each implementation may pick its own
		/// origin. GetStartTime moves from the current cycle by iNexCycleCount cycles.
		/// </summary>
		public interface ITimeItem
		{
			DateTime GetResStartTime();
            long GetCycleCount(TimeInfo _tNow, TimeInfo _tLast);
			long GetCycleCount( TimeInfo _tNow );
			TimeInfo GetStartTime( TimeInfo _tNow , int iNexCycleCount );
		}
	}
}
