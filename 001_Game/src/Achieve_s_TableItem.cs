/*
 * Holds the text of one achievement row: an integer id plus title, description and state strings.
 */
namespace Game
{
    /// <summary>
    /// 成就字符串表格
    /// </summary>
    public class Achieve_s_TableItem : _TableItem
    {
        public int id;
        public string title;
        public string desc;
        public string state;

        public Achieve_s_TableItem() 
        { 
        }
        
        /// <summary>
        /// Here every column header matches its field name one to one.
        /// </summary>
        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "title", "title");
            fields.addField(this, "desc", "desc");
            fields.addField(this, "state", "state");
        }
    }
}
