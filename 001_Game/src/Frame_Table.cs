/*
 * Frame rows hold three image paths, an achievement link, a mirroring value and a VIP flag. On
 * fill, the table records in vipid the id of the frame flagged as VIP.
 */
namespace Game
{
    public class Frame_TableItem : _TableItem
    {
        public int id;
        public int achieve;
        public int mirroring;
        public string path;
        public string path2;
        public string path3;
        public int isvip;

        public Frame_TableItem() 
        { 
        }

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "achieve", "achieve");
            fields.addField(this, "mirroring", "mirroring");
            fields.addField(this, "path", "path");
            fields.addField(this, "path2", "path2");
            fields.addField(this, "path3", "path3");
            fields.addField(this, "isvip", "isvip");
        }
        public override void CheckRes(_TableCheckRes data)
        {
            base.CheckRes(data);
            data.itemMsg = "Frame ID:" + id;
            // All three paths are submitted even when empty.
            data.urls.Add(path);
            data.urls.Add(path2);
            data.urls.Add(path3);
        }
    }

    public class Frame_Table : _Table<Frame_TableItem>
    {
        public int vipid { get; set; }
        public int defaultid = 0;

        /// <summary>
        /// Unlike most tables here, this constructor calls the parameterless base constructor.
        /// </summary>
        public Frame_Table()
        {

        }

        protected override bool FillData()
        {
            base.FillData();
            foreach (var item in items)
            {
                // There is no break, so when several rows have isvip 1 the last one in enumeration
                // order sets vipid. When none has it, vipid stays 0.
                if (item.isvip == 1)
                {
                    vipid = item.id;
                }
            }
            return true;
        }
    }
}
