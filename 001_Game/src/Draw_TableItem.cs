/*
 * Draw rows hold a count, a cost, a guarantee and three rates.
 */
namespace Game
{
    public class Draw_TableItem : _TableItem
    {
        public enum Define
        {
            /// <summary>
            /// Count sizes both rate_list and the header array below, so the two stay the same
            /// length.
            /// </summary>
            Count = 3,
        }
        public int id;
        public int count;
        public int cost;
        public int guarantee;
        public int[] rate_list = new int[(int)Define.Count];        

        public Draw_TableItem() 
        {

        }

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "count", "count");
            fields.addField(this, "cost", "cost");
            fields.addField(this, "guarantee", "guarantee");
            // Columns rate1 to rate3 fill rate_list[0] to rate_list[2] in order.
            fields.addArrayFileds(this, "rate_list", new string[(int)Define.Count] { "rate1", "rate2", "rate3" });
        }
    }


}
