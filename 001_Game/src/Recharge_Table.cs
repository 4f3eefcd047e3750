/*
 * Recharge products carry a price, a value, a type, first_double and recommend values, an image
 * path and an iosid string. The table also indexes rows by iosid in iosDic, so GetItemByIosId can
 * turn that string into a row.
 */
using System.Collections.Generic;

namespace Game
{
    public class Recharge_TableItem : _TableItem
    {
        public int id;
        public int price;
        public int value;
        public int type;
        public int first_double;
        public int recommend;
        public string path;
        public string iosid;

        public Recharge_TableItem() 
        {
     
        }

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "price", "price");
            fields.addField(this, "value", "value");
            fields.addField(this, "type", "type");
            fields.addField(this, "first_double", "first_double");
            fields.addField(this, "recommend", "recommend");
            fields.addField(this, "path", "path");
            fields.addField(this, "iosid", "iosid");
        }

        public override void CheckRes(_TableCheckRes data)
        {
            base.CheckRes(data);
            data.itemMsg = "Recharge ID:" + id;
            // Only path goes to the resource check.
            data.urls.Add(path);
        }

    }

    public class Recharge_Table : _Table<Recharge_TableItem>
    {
        public Dictionary<string, Recharge_TableItem> iosDic = new Dictionary<string,Recharge_TableItem>();

        public Recharge_Table() : base(new Dictionary<int, Recharge_TableItem>())
        {
            
        }

        public Recharge_TableItem GetItemByIosId(string iosid)
        {
            Recharge_TableItem result;
            // A missing iosid returns null, while a null argument throws from TryGetValue.
            iosDic.TryGetValue(iosid, out result);
            return result;
        }

        protected override bool FillData()
        {
            base.FillData();

            foreach (var each in items)
            {
                // Indexer assignment lets a later row with the same iosid replace an earlier one
                // without throwing, but a row with a null iosid throws here.
                iosDic[each.iosid] = each;
            }

            return true;
        }


    }
}
