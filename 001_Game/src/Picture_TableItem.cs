/*
 * Maps a picture id to one image path.
 */
namespace Game
{
    public class Picture_TableItem : _TableItem
    {
        public int id;
        public string path;

        public Picture_TableItem() 
        { 
        }
        
        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "path", "path");
        }
        /// <summary>
        /// Submits that path for the resource check under a label with the picture id.
        /// </summary>
        public override void CheckRes(_TableCheckRes data)
        {
            base.CheckRes(data);
            data.itemMsg = "Picture ID:" + id;
            data.urls.Add(path);
        }
    }
}
