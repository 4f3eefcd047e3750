/*
 * Defines one achievement row with integer id, order, target value, type and prize columns.
 * CollectFields pairs each field, named by the first string, with its column header, the second
 * string, so the m_ prefix exists only on the code side.
 */
namespace Game
{
    public class Achieve_TableItem : _TableItem
    {
        public int m_id;
        public int m_order;
        public int m_aim_value;
        public int m_type;
        public int m_prizetype;
        public int m_prize;
        public int m_number;

        public Achieve_TableItem()
        { 
        }
        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "m_id", "id");
            fields.addField(this, "m_order", "order");
            fields.addField(this, "m_aim_value", "aim_value");
            fields.addField(this, "m_type", "type");
            fields.addField(this, "m_prizetype", "prizetype");
            fields.addField(this, "m_prize", "prize");
            fields.addField(this, "m_number", "number");
        }
        
    }

}
