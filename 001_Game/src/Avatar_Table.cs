/*
 * Avatar items carry a type, a rarity, a draw weight and two resource paths. On fill the table
 * finds a default item id. It then builds and caches weighted candidate lists per rarity for
 * random draws, and also offers an uncached filter by type and a mapping from rarity to image
 * path.
 */
using System.Collections.Generic;

namespace Game
{
    public class Avatar_TableItem : _TableItem
    {
        public int id;
        public int type;
        public int rare;
        public int weight;
        public int red_money;
        public int price;
        public string path;
        public string icon;

        public Avatar_TableItem() 
        { 
        }

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "type", "type");
            fields.addField(this, "rare", "rare");
            fields.addField(this, "weight", "weight");
            fields.addField(this, "red_money", "red_money");
            fields.addField(this, "price", "price");

            fields.addField(this, "path", "path");
            fields.addField(this, "icon", "icon");
        }
        /// <summary>
        /// Submits both path and icon for the resource check, under a label carrying the avatar id.
        /// </summary>
        public override void CheckRes(_TableCheckRes data)
        {
            base.CheckRes(data);
            data.itemMsg = "Avatar ID:" + id;
            data.urls.Add(path);
            data.urls.Add(icon);
        }
    }

    public class Avatar_Table : _Table<Avatar_TableItem>
    {
        /// <summary>
        /// Stays 0 when no row has rare 0 and type 5.
        /// </summary>
        public int default_id = 0;

        /// <summary>
        /// 为了给游戏中抽取道具提供有效的统计功能,所以游戏抽取道具走此表
        /// </summary>
        private class GoodsInfo
        {
            /// <summary>
            /// Sum of the weights of the items in m_item_list, used as the total for a weighted
            /// pick.
            /// </summary>
            public int m_all_right;
            public List<Avatar_TableItem> m_item_list;
        }

        /// <summary>
        /// Cache from the qlty argument of GetItemList to its list and weight total; each entry is
        /// built once and never rebuilt.
        /// </summary>
        private Dictionary<int, GoodsInfo> m_items = new Dictionary<int, GoodsInfo>();

        public Avatar_Table() : base(new Dictionary<int, Avatar_TableItem>())
        {

        }

        /// <summary>
        /// 从表格数据中的type字段中找到默认道具ID
        /// </summary>
        /// <returns></returns>
        protected override bool FillData()
        {
            // A failed base fill returns false before any default id is looked for.
            if (!base.FillData())
            {
                return false;
            }
            //这里填充默认道具id
            foreach (var item in items)
            {
                if (item.rare == 0 && item.type == 5)
                {
                    default_id = item.id;
                    // The first row in enumeration order with rare 0 and type 5 sets default_id.
                    break;
                }
            }
            return true;
        }

        public List<Avatar_TableItem> GetItemList(int qlty,out int all_right)
        {
            // A repeated qlty returns the cached list object itself, so changes a caller makes to
            // it show up on later calls.
            if (m_items.ContainsKey(qlty))
            {
                all_right = m_items[qlty].m_all_right;
                return m_items[qlty].m_item_list;
            }

            all_right = 0;

            List<Avatar_TableItem> item_list = new List<Avatar_TableItem>();
            foreach (Avatar_TableItem item in getEnumeratorT())
            {
                // Rows with weight zero or less are left out, and a qlty of zero or less takes
                // every rarity. Example: weights 3, 0 and 5 on rows of the requested rarity give a
                // two-item list with all_right 8.
                if (item.weight <= 0 || (qlty > 0 && item.rare != qlty)) continue;

                all_right += item.weight;
                item_list.Add(item);
            }

            GoodsInfo goods_info = new GoodsInfo();
            goods_info.m_all_right = all_right;
            goods_info.m_item_list = item_list;

            m_items.Add(qlty,goods_info);

            return item_list;
        }
        /// <summary>
        /// 通过类型返回对应的数据列表
        /// </summary>
        public List<Avatar_TableItem> GetItemsList(int type)
        {
            // Builds a fresh list on every call by exact type match; nothing is cached.
            List<Avatar_TableItem> typeList = new List<Avatar_TableItem>();
            foreach (var Item in getEnumeratorT())
            {
                if (Item.type == type)
                    typeList.Add(Item);
            }
            return typeList;
        }
        /// <summary>
        /// 通过装备品质获取品阶图片路径
        /// </summary>
        public string GetPinJiePathByRare(int rare)
        {
            // Rare 1 and 2 get their own images, while 3 and any other value return the Equal_a
            // path.
            string path = "Image/Equal/Equal_a";
            switch (rare)
            {
                case 1:
                    path = "Image/Equal/Equal_ss";
                    break;
                case 2:
                    path = "Image/Equal/Equal_s";
                    break;
                case 3:
                    path = "Image/Equal/Equal_a";
                    break;
                default:
                    break;
            }
            return path;
        }
    }
}
