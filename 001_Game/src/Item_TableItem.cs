/*
 * Item rows hold an id, a price and one image path, each read from a column of the same name.
 */
namespace Game
{
    public class Item_TableItem : _TableItem
    {
        public int id;
        public int price;
        public string path;

        public Item_TableItem() 
        { 
        }

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "price", "price");
            fields.addField(this, "path", "path");
        }
        /// <summary>
        /// Submits path for the resource check under a label with the item id.
        /// </summary>
        public override void CheckRes(_TableCheckRes data)
        {
            base.CheckRes(data);
            data.itemMsg = "Item_TableItem ID:" + id;
            data.urls.Add(path);
        }
    }
}
