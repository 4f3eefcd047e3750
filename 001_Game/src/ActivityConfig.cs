/*
 * Row of the activity table, which TableBaseMgr fills from the Table/ad file. Each row holds an
 * id, an image, a type and a link, each registered to the column of the same name, and the row
 * adds its image to the resource check.
 */
namespace Game
{
    public class ActivityConfig : _TableItem
    {
        public int id;
        public string image;
        public int type;
        public string link;

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "image", "image");
            fields.addField(this, "type", "type");
            fields.addField(this, "link", "link");
        }

        /// <summary>
        /// Tags check messages with the row id and queues only image for resource verification;
        /// link and type are not checked.
        /// </summary>
        public override void CheckRes(_TableCheckRes data)
        {
            base.CheckRes(data);
            data.itemMsg = "ActivityConfig ID:" + id;
            data.urls.Add(image);
        }
    }
}
