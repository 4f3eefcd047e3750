/*
 * Copies gift pack rows into data_arr, indexed by id, so GetPacks can fetch a pack by position.
 */
using System.Collections.Generic;

namespace Game
{
    public class GiftPacks_Table : _Table<GiftPacks_TableItem>
    {
        public GiftPacks_TableItem[] data_arr = null;
        public GiftPacks_Table() : base(new Dictionary<int, GiftPacks_TableItem>())
        {
            
        }

        public GiftPacks_TableItem GetPacks(int index)
        {
            // Out-of-range indexes return null. data_arr is created only by FillData, so a call
            // made before it throws.
            if (0 > index || index >= data_arr.Length) return null;

            return data_arr[index];
        }

        protected override bool FillData()
        {
            base.FillData();
            data_arr = new GiftPacks_TableItem[itemCount];
            // Ids are read from 0 upward, and the loop stops at the first missing id, leaving the
            // later slots null.
            for (int i = 0; i < itemCount; ++i)
            {
                GiftPacks_TableItem item = GetItemByID(i);
                if (item == null)
                {
                    break;
                }
                data_arr[i] = item;
            }
            return true;
        }
    }
}
