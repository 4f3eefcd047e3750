/*
 * Describes areas by a level threshold, an isprison limit and a room id, and decides which area a
 * player may enter. Init copies rows into mDic by consecutive id from zero, which GetSafetyArea
 * and SafetyCount read, while the two legality checks use the base rows.
 */
using System.Collections.Generic;

namespace Game
{
    public class AreaItem : _TableItem
    {
        public int id;
        public int needlevel;
        public int isprison;
        public int roomid;
        public int defaultlevel;

        public AreaItem()
        { 
        }
        
        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "needlevel", "needlevel");
            fields.addField(this, "isprison", "isprison");
            fields.addField(this, "roomid", "roomid");
            fields.addField(this, "defaultlevel", "defaultlevel");
        }
    }

    public class Area_Table : _Table<AreaItem>
    {
        public Dictionary<int,AreaItem> mDic = new Dictionary<int,AreaItem>();

        public int SafetyCount { get { return mDic.Count; } }


        public AreaItem GetSafetyArea(int id)
        {
            AreaItem result;
            if (mDic.TryGetValue(id, out result))
            {
                return result;
            }
            return null;
        }

        public Area_Table() : base(new Dictionary<int,AreaItem>())
        {
            
        }


        //取得最合适的一个
        public int GetLegalAreaId(int nLevel, int ncomplain)
        {
            // A row is skipped when its isprison is not -1 and ncomplain has reached it. Among the
            // remaining rows, the one with the highest defaultlevel not above nLevel wins, and the
            // <= lets a later row with an equal defaultlevel replace an earlier one. Example:
            // defaultlevels 0, 5 and 10 with nLevel 7 give the id of the 5 row. When nothing
            // qualifies, -1 comes back.
            int nResultId = -1;
            int maxsection = -1;
            foreach (AreaItem t in items)
            {
                if (t.isprison != -1 && ncomplain >= t.isprison)//入狱次数不能大于监狱牢房的入狱条件
                    continue;//牢房无法进入
                if (maxsection <= t.defaultlevel && nLevel >= t.defaultlevel)
                {
                    maxsection = t.defaultlevel;
                    nResultId = t.id;
                }
            }
            return nResultId;
        }


        // 是否合法进入该房间
        public bool isLegalAreaId(int areaid, int nLevel, int ncomplain)
        {
            AreaItem t = GetItemByID(areaid);
            if (t == null)
                return false;

            // Entry is accepted only when isprison is -1 or ncomplain is no greater than isprison,
            // and nLevel is no greater than needlevel.
            if (t.isprison != -1 && t.isprison < ncomplain)
                return false;
            
            if (t.needlevel < nLevel)
                return false;
            return true;
        }

        public override void Init(TableInitType type)
        {
            base.Init(type);

            // Ids are read from 0 upward, and the loop stops at the first missing id after logging
            // it. So with ids 0, 1, 2 and 4 and itemCount 4, mDic holds only 0 to 2.
            for (int i = 0; i < itemCount; ++i)
            {
                AreaItem cur = GetItemByID(i);
                if (cur == null)
                {
                    MyLog.LogError("area not find id={0} ",i);
                    break;
                }
                mDic[i] = cur;
            }
        }
    }

}
