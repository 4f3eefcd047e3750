/*
 * Builds a set of whitelisted account strings from the loaded rows, so membership can be tested
 * with one hash lookup instead of a scan over items.
 */
using System;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// 账号白名单
    /// </summary>
    public class Accountwhitelist_Table : _Table<Accountwhitelist_TableItem>
    {
        public HashSet<string> accDic = new HashSet<string>();
        public Accountwhitelist_Table() : base(new Dictionary<int, Accountwhitelist_TableItem>())
        {
            
        }

        protected override bool FillData()
        {
            base.FillData();
            foreach (var each in items)
            {
                // Duplicate accounts across rows collapse into a single set entry.
                if (!accDic.Contains(each.account))
                {
                    accDic.Add(each.account);
                }
            }
            return true;
        }
    }
}
