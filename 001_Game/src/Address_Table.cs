/*
 * Loads rows that pair an id with an address and a city, then indexes them in mDic by id so
 * getProvinceName can turn an id into its city string.
 */
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// 明星归属地
    /// </summary>
    public class Address_TableItem : _TableItem
    {
        public int id;
        public string address;
        public int id2;
        public string city;

        public Address_TableItem() { }

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "address", "address");
            fields.addField(this, "id2", "id2");
            fields.addField(this, "city", "city");
        }
    }

    /// <summary>
    /// 明星地区地区表
    /// </summary>
    public class Address_Table : _Table<Address_TableItem>
    {
        //地区城市信息
        public Dictionary<int, Address_TableItem> mDic = new Dictionary<int,Address_TableItem>();
        
        public Address_Table() : base(new Dictionary<int, Address_TableItem>())
        {
            
        }

        public override void Init(TableInitType type)
        {
            base.Init(type);
            foreach (var each in items)
            {
                // Dictionary.Add throws on a repeated id, so two rows sharing an id stop Init
                // here.
                mDic.Add(each.id, each);
            }
        }


        /// <summary>
        /// Despite its name it returns the row's city field, and an unknown id yields null rather
        /// than throwing.
        /// </summary>
        public string getProvinceName(int nId)
        {
            Address_TableItem t = null;
            mDic.TryGetValue(nId, out t);
            if(t!=null)
            {
                return t.city;
            }
            return null;
        }
    }
}
