/*
 * Gift rows hold an id, a price, a charm value, a type and three resource paths, read from columns
 * of the same names. CheckRes hands one of those paths to the resource check.
 */
namespace Game
{
    public class Gift_TableItem : _TableItem
    {
        public int id;
        public int price;
        public int charm;
        public int type;
        public string path;
        public string animpath;
        public string spritepath;

        public Gift_TableItem() 
        { 
        }
        
        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "price", "price");
            fields.addField(this, "charm", "charm");
            fields.addField(this, "type", "type");
            fields.addField(this, "path", "path");
            fields.addField(this, "animpath", "animpath");
            fields.addField(this, "spritepath", "spritepath");
        }

        /// <summary>
        /// Labels the check entry with the gift id and submits path alone; animpath and spritepath
        /// are not added.
        /// </summary>
        public override void CheckRes(_TableCheckRes data)
        {
            base.CheckRes(data);
            data.itemMsg = "Gift ID:" + id;
            data.urls.Add(path);
        }
    }
}
