/*
 * Refresh rows give a date and time split into year, month, day, hour, minute and second, plus a
 * loop_time interval.
 */
namespace Game
{
    public class Refresh_TableItem : _TableItem
    {
        public int ID;
        public int year;
        public int month;
        public int day;
        public int hour;
        public int minute;
        public int second;
        public int loop_time;

        public Refresh_TableItem() 
        {

        }

        public override void CollectFields(FieldPairTable fields)
        {
            // Apart from ID, the headers are short forms: y, m, d, h, mn and s for the date parts,
            // and cycle for loop_time.
            fields.addField(this, "ID", "ID");
            fields.addField(this, "year", "y");
            fields.addField(this, "month", "m");
            fields.addField(this, "day", "d");
            fields.addField(this, "hour", "h");
            fields.addField(this, "minute", "mn");
            fields.addField(this, "second", "s");
            fields.addField(this, "loop_time", "cycle");

            
        }
    }
}
