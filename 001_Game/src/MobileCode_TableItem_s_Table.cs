/*
 * Indexes mobile code rows by their name string, so the string indexer can fetch a row by name and
 * returns null when no row has it.
 */
using System.Collections.Generic;

namespace Game
{
    public class MobileCode_TableItem_s_Table : _Table<mobileCode_TableItem_s>
    {
        Dictionary<string, mobileCode_TableItem_s> mDic = new Dictionary<string,mobileCode_TableItem_s>();
        public MobileCode_TableItem_s_Table() : base(new Dictionary<int, mobileCode_TableItem_s>())
        {
            
        }

        public mobileCode_TableItem_s this[string name]
        {
            get
            {
                mobileCode_TableItem_s result;
                if (mDic.TryGetValue(name, out result))
                {
                    return result;
                }
                return null;
            }
        }



        public override void Init(TableInitType type)
        {
            base.Init(type);

            foreach (var each in items)
            {
                // Dictionary.Add throws on a repeated name or a null name, which stops Init.
                mDic.Add(each.name, each);
            }
        }
    }
}
