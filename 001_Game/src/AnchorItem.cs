/*
 * Row with an id, an icon, a url, a title and a time string, each read from the column of the same
 * name. Its resource check queues only the icon.
 */
namespace Game
{
    public class AnchorItem : _TableItem
    {
        public int id;
        public string icon;
        public string url;
        public string title;
        public string time;

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "icon", "icon");
            fields.addField(this, "url", "url");
            fields.addField(this, "title", "title");
            fields.addField(this, "time", "time");
        }

        /// <summary>
        /// The message carries the id so a failing icon can be traced back to its row; url is not
        /// added to data.urls even though it is a string column.
        /// </summary>
        public override void CheckRes(_TableCheckRes data)
        {
            base.CheckRes(data);
            data.itemMsg = "AnchorItem ID:" + id;
            data.urls.Add(icon);
        }
    }
}
