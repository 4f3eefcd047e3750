/*
 * Row of the FaceU table loaded from Table/FaceU: price, give flag, icon, FaceU asset, a VIP flag
 * and a source value. The resource check queues only the icon.
 */
namespace Game
{
    public class FaceUConfig : _TableItem
    {
        public int id;                 //id
        public int type;              //类型
        public int price;            //出售价格
        public int is_give;
        public string icon;       //表情包图
        public string faceu;     //表情包facu

        /// <summary>
        /// Raw numeric VIP column, kept as an int so the table can store it directly; vip turns it
        /// into a bool.
        /// </summary>
        public int _vip = 0;
        /// <summary>
        /// Any positive _vip counts as VIP, so 2 gives true while 0 or a negative value gives
        /// false.
        /// </summary>
        public bool vip { get { return _vip > 0; } }

        public int source;

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "type", "type");
            fields.addField(this, "price", "price");
            fields.addField(this, "is_give", "is_give");
            fields.addField(this, "icon", "icon");
            fields.addField(this, "faceu", "faceu");
            // The vip column is bound to the backing int _vip, because the vip property has only a
            // getter.
            fields.addField(this, "_vip", "vip");
            fields.addField(this, "source", "source");
        }

        public override void CheckRes(_TableCheckRes data)
        {
            base.CheckRes(data);
            data.itemMsg = "FaceUConfig ID:" + id;
            data.urls.Add(icon);
        }
    }
}
