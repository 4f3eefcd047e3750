/*
 * Row describing a timed event: a type, a loop interval, a duration, a dependency id and eight
 * generic integer parameters. GetRunDatetime turns the parameters into a run time for type 0 rows
 * and returns the current time for every other type.
 */
using System;

namespace Game
{
    public class Period_TableItem : _TableItem
    {
        public int id = 0;
        public int type = 0;     // O.固定时间，1.间隔触发 2.充值   
        public int _LoopEventInterval = 0;
        public int _KeepTime = 0;  //持续时间
        public int depend_id;

        /// <summary>
        /// Eight-slot parameter array bound to the columns p1 through p8; GetRunDatetime reads only
        /// the first six slots.
        /// </summary>
        public int[] _v = new int[8];

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "type", "type");
            fields.addField(this, "_LoopEventInterval", "loop");
            fields.addField(this, "_KeepTime", "time");
            // The dependency id is read from the column yilaiid.
            fields.addField(this, "depend_id", "yilaiid");
            fields.addArrayFileds(this, "_v", "p1", "p2", "p3", "p4", "p5", "p6", "p7", "p8");
        }

        /// <summary>
        /// For type 0, _v[0..2] hold year, month and day, where -1 means take that part from today,
        /// and _v[3..5] hold hour, minutes and me, which are used as they stand. For example {-1,
        /// -1, -1, 20, 30, 0} gives today at 20:30:00. The DateTime constructor throws if the
        /// combined values are out of range, such as -1 in an hour slot, or day -1 on the 31st
        /// combined with a fixed 30-day month.
        /// </summary>
        public DateTime GetRunDatetime()
        {
            if (type == 0)
            {
                int year = _v[0];
                int month = _v[1];
                int day = _v[2];
                int hour = _v[3];
                int minutes = _v[4];
                int me = _v[5];
                DateTime neddtime = DateTime.Now;
                return new DateTime(year == -1 ? neddtime.Year : year,
                                    month == -1 ? neddtime.Month : month,
                                    day == -1 ? neddtime.Day : day,
                                    hour,
                                    minutes,
                                    me);
            }
            // Every type other than 0 gets the moment of the call.
            return DateTime.Now;
        }
    }
}
