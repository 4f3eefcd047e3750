/*
 * Process rows pair an id with a time value, a sound id, and text and title ids.
 */
namespace Game
{
    public class Process_TableItem : _TableItem
    {
        public int id;
        /// <summary>
        /// This is the only float column among these tables; every other column is an int or a
        /// string.
        /// </summary>
        public float time;
        public int soundid;
        public int text;
        public int title;

        public Process_TableItem() { }

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "time", "time");
            fields.addField(this, "soundid", "soundid");
            fields.addField(this, "text", "text");
            fields.addField(this, "title", "title");
        }
    }
}
