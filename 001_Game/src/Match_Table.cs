/*
 * Builds, for each room id, an ordered array of the room ids it can be matched into. FillData
 * groups rows by roomid, sorts each group by order and flattens it to matchroomid values. It then
 * requires every room's array to include that room itself, and fails the fill otherwise.
 * GetMatchDic reads the result.
 */
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// 随机匹配
    /// </summary>
    public class Match_TableItem : _TableItem
    {
        public int id;
        public int roomid;
        public int matchroomid;
        public int order;

        public Match_TableItem() 
        { 
        }


        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "roomid", "roomid");
            fields.addField(this, "matchroomid", "matchroomid");
            fields.addField(this, "order", "order");
        }
    }


    public class Match_Table : _Table<Match_TableItem>
    {
        /// <summary>
        /// Filled only by FillData; each array lists matchroomid values in ascending order.
        /// </summary>
        Dictionary<int, int[]> mDicArr = new Dictionary<int, int[]>();//房间对应的匹配roomID数组

        public Match_Table() : base(new Dictionary<int, Match_TableItem>())
        {
            
        }

        /// <summary>
        /// 获取随机匹配表
        /// </summary>
        public int[] GetMatchDic(int areaid)
        {
            // The argument is looked up as a roomid key. An unknown id returns null, and a known
            // one returns the stored array itself.
            int[] result = null;
            mDicArr.TryGetValue(areaid, out result);
            return result;
        }

        protected override bool FillData()
        {
            base.FillData();

            //key==roomid
            Dictionary<int, SortedDictionary<int, Match_TableItem>> tempDic = new Dictionary<int, SortedDictionary<int, Match_TableItem>>();
            foreach (Match_TableItem each in items)
            {
                SortedDictionary<int, Match_TableItem> tempDic2 = null;
                if (!tempDic.TryGetValue(each.roomid, out tempDic2))
                {
                    tempDic2 = new SortedDictionary<int, Match_TableItem>();

                    tempDic.Add(each.roomid, tempDic2);
                }
                // SortedDictionary.Add throws when one roomid has two rows with the same order.
                tempDic2.Add(each.order, each);

            }
            //将排序后的表转换成arr
            foreach (KeyValuePair<int, SortedDictionary<int, Match_TableItem>> eachpair in tempDic)
            {
                int[] tempArr = new int[eachpair.Value.Count];

                int index = 0;
                foreach (KeyValuePair<int, Match_TableItem> eachpair2 in eachpair.Value)
                {
                    // Example: rows (room 3, order 2, match 5) and (room 3, order 1, match 3) give
                    // mDicArr[3] = [3, 5].
                    tempArr[index] = eachpair2.Value.matchroomid;
                    ++index;
                }

                mDicArr.Add(eachpair.Key, tempArr);
            }
            foreach (KeyValuePair<int, int[]> eachpair in mDicArr)
            {
                // A room whose array lacks its own id, such as [4, 5] under key 3, logs an error
                // and makes FillData return false.
                if (!ArrContain(eachpair.Value, eachpair.Key))
                {
                    MyLog.LogError("match has roomid but not has matchroomid ,roomid={0}", eachpair.Key);
                    return false;
                }
            }
            return true;
        }
        bool ArrContain(int[] arr, int id)
        {
            // Uses a linear scan; a null array is logged and treated as not containing the id.
            if (arr == null)
            {
                MyLog.LogError("match ArrContain arr==null,id={0}",id);
                return false;
            }
            foreach (int e in arr)
            {
                if (e == id)
                {
                    return true;
                }
            }
            return false;
        }
    }

}
