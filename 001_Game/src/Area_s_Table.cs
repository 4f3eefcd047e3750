/*
 * Groups rows into lists keyed by titleOrder in a SortedDictionary, so iterating sortDic visits
 * the groups in ascending titleOrder.
 */
using System.Collections.Generic;

namespace Game
{
    public class Area_s_Table : _Table<Area_s_Item>
    {
        //地区模块专用的分排序，
        public SortedDictionary<int, List<Area_s_Item>> sortDic = new SortedDictionary<int, List<Area_s_Item>>();
        public Area_s_Table() : base(new Dictionary<int, Area_s_Item>())
        {

        }


        public override void Init(TableInitType type)
        {
            base.Init(type);
            List<Area_s_Item> tempList = null;
            foreach (Area_s_Item each in items)
            {
                // Each list is created on the first row with its titleOrder, and later rows append
                // to it in table enumeration order.
                if (!sortDic.TryGetValue(each.titleOrder, out tempList))
                {
                    tempList = new List<Area_s_Item>();
                    sortDic[each.titleOrder] = tempList;
                }
                tempList.Add(each);
            }
        }
    }
}
