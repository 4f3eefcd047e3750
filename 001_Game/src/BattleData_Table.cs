/*
 * Loads per-player battle rows and groups them as data_dic[playerid][order], so a player's rows
 * can be fetched by order number. Only rows with a positive order enter this grouping.
 */
using System.Collections.Generic;


namespace Game
{
    /// <summary>
    /// 战斗数据表
    /// </summary>
    public class BattleData_TableItem : _TableItem
    {
        public int id;
        public int playerid;
        public int ranking;
        public int order;
        public int textid;

        public BattleData_TableItem() 
        { 
        }
        
        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "playerid", "playerid");
            fields.addField(this, "ranking", "ranking");
            fields.addField(this, "order", "order");
            fields.addField(this, "textid", "textid");
            
        }
    }


    /// <summary>
    /// 战斗数据表格
    /// </summary>
    public class BattleData_Table : _Table<BattleData_TableItem>
    {
        //一级key玩家id
        public Dictionary<int, Dictionary<int, BattleData_TableItem>> data_dic = new Dictionary<int, Dictionary<int, BattleData_TableItem>>();

        public BattleData_Table() : base(new Dictionary<int, BattleData_TableItem>())
        {
        
        }

        protected override bool FillData()
        {
            if (!base.FillData())
            {
                return false;
            }
            foreach (BattleData_TableItem each in getEnumeratorT())
            {
                // Rows with order zero or below stay in the base table but never reach data_dic.
                if (each.order <= 0)
                {
                    continue;
                }
                Dictionary<int, BattleData_TableItem> tempItems;
                if(data_dic.TryGetValue(each.playerid,out tempItems))
                {
                    // Dictionary.Add throws out of FillData when one player has two rows with the
                    // same order.
                    tempItems.Add(each.order, each);
                }
                else
                {
                    // The inner dictionary is created on a player's first qualifying row. For
                    // example, rows (player 7, order 1) and (player 7, order 2) yield data_dic[7]
                    // with keys 1 and 2.
                    tempItems = new Dictionary<int, BattleData_TableItem>();
                    tempItems.Add(each.order, each);
                    data_dic.Add(each.playerid, tempItems);
                }
            }
            return true;
        }
    }


}
